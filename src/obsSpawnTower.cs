/*
 * Spawns orb towers at random spots on a repeating timer. pullVars reads the interval, first
 * delay, enabled flag and world size, once in Start and again on each later phaseStart; the first
 * tower waits delayInitial and later ones wait timer. Each tower is tagged Crushable, parented to
 * the container, and gets a score orb as its child, placed above it. The spawner implements
 * IGameObstacle, which scriptObstacleContainer calls to start a new phase.
 */
using System;
using UnityEngine;

public class obsSpawnTower : MonoBehaviour, IGameObstacle
{
    public GameObject scoreOrb;

    public SpawnableObject classInfo;

    public GameObject obstacle;
    public GameObject obstacleContainer;

    public float spawnDelay;
    public float timeRem;
    private int lastUsedMode;

    public bool spawnEnabled;
    public float delayInitial;

    public float worldSize;

    public void pullVars()
    {
        spawnDelay = classInfo.vars.f.Find(x => x.label == "timer").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
        spawnEnabled = classInfo.vars.b.Find(x => x.label == "enabled").value;
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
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
        if (!initial)
        {
            pullVars();
        }
    }

    void Start()
    {
        obstacle = (GameObject)Resources.Load("orbTower");
        scoreOrb = (GameObject)Resources.Load("scoreOrb");
        pullVars();
        phaseStart(true);
        timeRem = delayInitial;
    }

    void Update()
    {
        timeRem -= Time.deltaTime;

        if (timeRem <= 0)
        {
            // Reset happens before the enabled check, so the spawn rhythm continues while
            // disabled.
            timeRem = spawnDelay;
            if (spawnEnabled)
            {
                spawnObstacle();
            }
        }
    }

    private void spawnObstacle()
    {
        Debug.Log("spawn tower");
        GameObject obs = Instantiate(obstacle);
        float halfWorldSize = worldSize / 2f;
        float playableArea = 0.9f;
        // Central 90% of the world: worldSize 50 gives -22.5 to 22.5 on X and Z.
        float randomX = UnityEngine.Random.Range(halfWorldSize * -1 * playableArea, halfWorldSize * playableArea);
        float randomZ = UnityEngine.Random.Range(halfWorldSize * -1 * playableArea, halfWorldSize * playableArea);
        
        obs.transform.position = new Vector3(randomX, 0f, randomZ);
        obs.tag = "Crushable";

        obs.transform.parent = obstacleContainer.transform;

        // classInfo and orb are assigned in the same frame as Instantiate, before the tower's own
        // Start runs pullVars, which reads both.
        obs.GetComponent<obsScriptTower>().classInfo = classInfo;

        GameObject newOrb = Instantiate(scoreOrb);
        newOrb.transform.parent = obs.transform;
        // Local offset, so the orb starts 10 units above the tower root; obsScriptTower then eases
        // it toward its own height goal.
        newOrb.transform.localPosition = new Vector3(0f, 10f, 0f);

        obs.GetComponent<obsScriptTower>().orb = newOrb;
    }
}
