/*
 * Spawns spike bombs at random spots on a repeating timer, optionally each with a nearby score
 * orb. pullVars reads the first delay, interval, enabled flag and world size, once in Start and
 * again on each later phaseStart. The first bomb waits delayInitial, later ones wait timer. Each
 * bomb is parented to the container, placed on the ground within the central 90% of the world, and
 * given the shared classInfo and, when orbPickup is set, its orb.
 */
using System;
using UnityEngine;

public class obsSpawnSpikeBomb : MonoBehaviour, IObstacleSpawner
{
    public SpawnableObject classInfo;

    public GameObject spikeBomb;
    public GameObject scoreOrb;
    public GameObject obstacleContainer;
    public float spawnTime;
    public float timeRem;

    private float worldSize;

    public bool spawnEnabled;
    /// <summary>
    /// Not read from classInfo; it keeps whatever value was assigned on the component.
    /// </summary>
    public bool orbPickup;
    public float delayInitial;

    public void pullVars()
    {
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnTime = classInfo.vars.f.Find(x => x.label == "timer").value;
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
    }

    public string getObstacleName()
    {
        return classInfo.name;
    }

    public void setClassInfo(SpawnableObject info)
    {
        classInfo = info;
    }

    public void phaseStart(bool initial = false)
    {
        if (!initial) // Not the first time being called, update variables to new phase values only
        {
            pullVars();
        }
    }

    public void deleteSelf()
    {
        Destroy(this);
    }

    public void deleteChildren()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        spikeBomb = (GameObject)Resources.Load("spikeBomb");
        scoreOrb = (GameObject)Resources.Load("scoreOrb");

        phaseStart(true);

        timeRem = delayInitial;
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown always resets on expiry, even when disabled, so a new phase's enabled flag
        // takes effect on the next tick.
        timeRem -= Time.deltaTime;

        if (timeRem <= 0)
        {
            timeRem = spawnTime;

            if (spawnEnabled)
            {
                float halfWorldSize = worldSize / 2f;
                Debug.Log("Create spike bomb");
                GameObject newSpikeBomb = Instantiate(spikeBomb);
                newSpikeBomb.transform.parent = obstacleContainer.transform;
                float playableArea = 0.9f;
                // worldSize 50 gives a range of -22.5 to 22.5 on each axis.
                float randomX = UnityEngine.Random.Range(halfWorldSize * -1 * playableArea, halfWorldSize * playableArea);
                float randomZ = UnityEngine.Random.Range(halfWorldSize * -1 * playableArea, halfWorldSize * playableArea);

                newSpikeBomb.transform.position = new Vector3(randomX, 0f, randomZ);

                if (orbPickup)
                {
                    GameObject newOrb = Instantiate(scoreOrb);

                    // Each axis gets an independent offset of 2 to 3.5 with a random sign, so the
                    // orb is at least 2 units from the bomb on both X and Z, at height 0.5, and is
                    // not parented to the container.
                    newOrb.transform.position = new Vector3(randomX + (UnityEngine.Random.Range(2f, 3.5f) * (UnityEngine.Random.value < 0.5 ? 1 : -1)), 0.5f, randomZ + (UnityEngine.Random.Range(2f, 3.5f) * (UnityEngine.Random.value < 0.5 ? 1 : -1)));

                    // Without orbPickup this field is not set by the spawner.
                    newSpikeBomb.GetComponent<obsScriptSpikeBomb>().orb = newOrb;
                }

                newSpikeBomb.GetComponent<obsScriptSpikeBomb>().classInfo = classInfo;
            }
               
        }
    }
}
