/*
 * Raises a tower obstacle's orb and four tower pieces toward fixed heights. pullVars, run from
 * Start, reads the tower spacing from classInfo and builds the height goals and the matching
 * object array, so classInfo and orb must be assigned before this component's first frame.
 */
using UnityEngine;

public class obsScriptTower : MonoBehaviour
{

    public SpawnableObject classInfo;

    public float verticalSpeed;
    public float weightSpeed;
    public float rotation;
    public float stationaryLocation;
    public string mode;

    public bool enabled;
    public string spawnMode;
    public Vector3 targetPosition;

    public GameObject orb;
    public int counterOffset;

    

    public GameObject tower1;
    public GameObject tower2;
    public GameObject tower3;
    public GameObject tower4;

    public float towerDist;

    public float[] heightGoals;
    public GameObject[] towerObjects;

    public void pullVars()
    {
        towerDist = classInfo.vars.f.Find(x => x.label == "towerDist").value;
        // Index i of heightGoals pairs with index i of towerObjects; with towerDist 5 the orb aims
        // for 20 and the four towers for 5, 10, 15 and 20.
        heightGoals = new float[] { towerDist * 4f, towerDist, towerDist * 2f, towerDist * 3f, towerDist * 4f};
        towerObjects = new GameObject[] { orb, tower1, tower2, tower3, tower4 };
        spawnMode = classInfo.vars.s.Find(x => x.label == "spawnMode").value;
    }

    void Start()
    {
        pullVars();
    }

    void Update()
    {
        int counter = 0;
            foreach (GameObject i in towerObjects)
            {
            // Each frame closes 20% per second of the remaining gap, so the motion eases out: a
            // gap of 10 with deltaTime 0.02 moves 0.04.
            i.transform.position = i.transform.position + new Vector3(0f, (heightGoals[counter] - i.transform.position.y) * 0.2f * Time.deltaTime, 0f);
            counter++;
            }
    }
}
