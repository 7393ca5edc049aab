using System.Collections.Generic;
using UnityEngine;

// To Spawn: Add a script at the top of this code to spawn it on the level load. The script will have to parse the SpawnableObject class for data (SpawnableObject will be provided as a reference).

// All of the spawning entities will be the children of this game object

// obsSpawn prefix will indicate it is an entity that spawns together with other entities

// obsScript prefix will be put onto the prefabs themselves
public class spawnManager : MonoBehaviour 
{
    public List<SpawnableObject> spawns;

    public void pullVars()
    {
        // Rebuilds the spawner list for the current wave and can be called again on a phase
        // change.
        spawns = SettingsScript.Instance.GetWaveObjects();

        // Old spawners are removed first so their timers don't keep running alongside the new
        // ones.
        IObstacleSpawner[] oldSpawners = gameObject.GetComponents<IObstacleSpawner>();
        foreach(var spawner in oldSpawners)
        {
            spawner.deleteSelf();
        }

        foreach (SpawnableObject i in spawns)
        {
            
            // Types not listed here are silently ignored. All spawners live on this object, which
            // also holds their spawned obstacles.
            switch (i.type)
            {
                case "basicWalls":
                    obsSpawnBasicWalls bwscript = gameObject.AddComponent<obsSpawnBasicWalls>();
                    bwscript.classInfo = i;
                    bwscript.obstacleContainer = gameObject;
                    break;
                case "growBomb":
                    obsSpawnGrowBomb gbscript = gameObject.AddComponent<obsSpawnGrowBomb>();
                    gbscript.classInfo = i;
                    gbscript.obstacleContainer = gameObject;
                    break;
                case "spikeBomb":
                    obsSpawnSpikeBomb spscript = gameObject.AddComponent<obsSpawnSpikeBomb>();
                    spscript.classInfo = i;
                    spscript.obstacleContainer = gameObject;
                    break;
                case "crusher":
                    obsSpawnCrusher cscript = gameObject.AddComponent<obsSpawnCrusher>();
                    cscript.classInfo = i;
                    cscript.obstacleContainer = gameObject;
                    break;
                case "tower":
                    obsSpawnTower tscript = gameObject.AddComponent<obsSpawnTower>();
                    tscript.classInfo = i;
                    tscript.obstacleContainer = gameObject;
                    break;
            }
        }

    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        // Obstacles are placed in world space around the origin, so the container sits at the
        // origin.
        transform.position = new Vector3(0f, 0f, 0f);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
