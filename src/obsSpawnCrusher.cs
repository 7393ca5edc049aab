/*
 * Spawns crusher obstacles on a repeating timer. Start loads the prefab and world size and reads
 * the enabled flag, delayInitial and timer from classInfo once; with no phaseStart here, these
 * values stay fixed for the component's life. After delayInitial, and then every timer seconds,
 * one crusher is instantiated and handed the same classInfo.
 */
using System;
using UnityEngine;

public class obsSpawnCrusher : MonoBehaviour, IObstacleSpawner
{
    public SpawnableObject classInfo;

    public GameObject obstacleContainer;

    public GameObject crusher;
    public float spawnTime;
    public float timeRem;
    public float worldSize;

    public bool spawnEnabled;
    public float delayInitial;

    public void deleteSelf()
    {
        Destroy(this);
    }

    public void deleteChildren()
    {
        
    }

    void Start()
    {
        crusher = (GameObject)Resources.Load("crusher");
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");

        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnTime = classInfo.vars.f.Find(x => x.label == "timer").value;

        timeRem = delayInitial;
    }

    void Update()
    {
        timeRem -= Time.deltaTime;

        if (timeRem <= 0)
        {

            // Resetting before the enabled check keeps a disabled spawner ticking at the same
            // rhythm.
            timeRem = spawnTime;
                if (spawnEnabled)
                {
                // The range covers 80% of the world around the origin: worldSize 50 gives -20 to
                // 20.
                var spawnMax = worldSize / 2f * 0.8f;
                var spawnMin = worldSize / 2f * -0.8f;
                var randomX = UnityEngine.Random.Range(spawnMin, spawnMax);
                var randomZ = UnityEngine.Random.Range(spawnMin, spawnMax);

                // Spawn crusher
                GameObject newCrusher = Instantiate(crusher);
                newCrusher.GetComponent<obsScriptCrusher>().classInfo = classInfo;

                }
        }
        
    }
}
