/*
 * Contract for obstacles that report a name, take their settings object, and restart per phase.
 */
using UnityEngine;

interface IGameObstacle
{
    void phaseStart(bool initial = false);
    string getObstacleName();

    void setClassInfo(SpawnableObject info);
}
