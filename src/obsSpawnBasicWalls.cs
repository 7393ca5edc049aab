/*
 * Spawns wall obstacles on a repeating timer under a container object. pullVars reads the
 * interval, the first delay and the enabled flag from classInfo, once in Start and again on each
 * later phaseStart. The first wall waits delayInitial and later ones wait timer. Each wall is
 * tagged Crushable, parented to the container, and given a mode chosen from the previous wall's
 * mode plus the shared classInfo.
 */
using System;
using UnityEngine;

public class obsSpawnBasicWalls : MonoBehaviour, IObstacleSpawner
{
    public SpawnableObject classInfo;

    public GameObject obstacle;
    public GameObject obstacleContainer;

    public float spawnDelay;
    private float timeRem;
    /// <summary>
    /// Mode given to the previous wall; it starts at 0 and decides which three modes the next wall
    /// may get.
    /// </summary>
    private int lastUsedMode;

    public bool spawnEnabled;
    public float delayInitial;

    public void pullVars()
    {
        spawnDelay = classInfo.vars.f.Find(x => x.label == "timer").value;
        delayInitial = classInfo.vars.f.Find(x => x.label == "delayInitial").value;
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

    public void deleteChildren()
    {
        
    }

    public void deleteSelf()
    {
        Destroy(this);
    }

    public void phaseStart(bool initial = false)
    {
        // The initial call from Start skips this because Start has just read the values; later
        // calls load the new phase's values but leave the running countdown untouched.
        if (!initial)
        {
            pullVars();
        }
    }

    void Start()
    {
        obstacle = (GameObject)Resources.Load("basicWalls");
        pullVars();
        phaseStart(true);
        timeRem = delayInitial;
    }

    void Update()
    {

        timeRem -= Time.deltaTime;

        // The countdown resets even while spawning is disabled, so turning it back on takes effect
        // at the next tick.
        if (timeRem <= 0)
        {
            timeRem = spawnDelay;
            if (spawnEnabled)
            {
                // Spawn wall
                spawnObstacle();
            }
        }
    }

    private void spawnObstacle()
    {
        GameObject obs = Instantiate(obstacle);
        obs.tag = "Crushable";

        obs.transform.parent = obstacleContainer.transform;

        // Only direct children are retagged; deeper descendants keep their prefab tags.
        foreach (Transform child in obs.transform)
        {
            child.gameObject.tag = "Crushable";
        }

        int calc = 0;

        // Each previous mode rules out one next mode: after 0 no 2, after 1 no 3, after 2 no 0,
        // after 3 no 1. The integer Random.Range excludes 3, so one of the three entries is
        // picked.
        switch (lastUsedMode)
        {
            case 0:
                calc = new int[]{ 0, 1, 3 }[UnityEngine.Random.Range(0, 3)];
                break;
            case 1:
                calc = new int[] { 0, 1, 2 }[UnityEngine.Random.Range(0, 3)];
                break;
            case 2:
                calc = new int[] { 1, 2, 3 }[UnityEngine.Random.Range(0, 3)];
                break;
            default:
                calc = new int[] { 0, 2, 3 }[UnityEngine.Random.Range(0, 3)];
                break;
        }

        lastUsedMode = calc;

        obs.GetComponent<obsScriptBasicWalls>().mode = calc;
        obs.GetComponent<obsScriptBasicWalls>().classInfo = classInfo;

    }
}
