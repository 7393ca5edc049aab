/*
 * Contract for spawner components that can be told to remove themselves or their children.
 */
using UnityEngine;

interface IObstacleSpawner
{
    void deleteChildren();
    void deleteSelf();

}
