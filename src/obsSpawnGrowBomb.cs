/*
 * Drops clusters of grow bombs on a repeating timer. Start loads the prefab and world size and
 * reads the interval, cluster size, scatter, first delay and enabled flag once. On each tick it
 * picks a cluster centre inside the central 80% of the world and instantiates numPerCluster bombs
 * scattered around it, each given the shared classInfo.
 */
using System;
using UnityEngine;

public class obsSpawnGrowBomb : MonoBehaviour, IObstacleSpawner
{
    public SpawnableObject classInfo;

    public GameObject obstacle;
    public GameObject dropIndicator;
    public GameObject obstacleContainer;
    public float timeRem;
    public float worldSize;
    public float spawnTimer;
    public int numPerCluster;
    public float offset;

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
        obstacle = (GameObject)Resources.Load("growBomb");
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        spawnTimer = classInfo.vars.f.Find(x => x.label == "timer").value;
        // The float setting is truncated toward zero: 3.7 gives 3 bombs, and 0 or below gives
        // none.
        numPerCluster = (int)classInfo.vars.f.Find(x => x.label == "numPerCluster").value;
        offset = classInfo.vars.f.Find(x => x.label == "maxOffset").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;

        timeRem = delayInitial;
    }

    void Update()
    {
        timeRem -= Time.deltaTime;

        if (timeRem <= 0)
        {
            timeRem = spawnTimer;
            if (spawnEnabled)
            {
                float clusterX;
                float clusterZ;
                float playableArea = 0.8f;
                // worldSize 50 gives a square from -20 to 20 on X and Z.
                float spawnMax = worldSize / 2f * playableArea;
                float spawnMin = worldSize / 2f * -1f * playableArea;
                clusterX = UnityEngine.Random.Range(spawnMin, spawnMax);
                clusterZ = UnityEngine.Random.Range(spawnMin, spawnMax);


                // Spawn grow bomb
                for (int i = 0; i < numPerCluster; i++)
                {
                    GameObject thisBomb = Instantiate(obstacle);
                    // Each bomb lands up to offset away from the centre on X and Z, clamped back
                    // into the square, and starts 8 to 10 units up: centre 19 with offset 3 can
                    // yield 22, which clamps to 20.
                    thisBomb.transform.position = new Vector3(Mathf.Clamp((clusterX + UnityEngine.Random.Range(-1 * offset,offset)), spawnMin, spawnMax),UnityEngine.Random.Range(8f,10f), Mathf.Clamp((clusterZ + UnityEngine.Random.Range(-1*offset,offset)), spawnMin, spawnMax));
                    thisBomb.GetComponent<obsScriptGrowBomb>().classInfo = classInfo;
                }

            }
        }

    }
}
