/*
 * Runs a timed crusher. Two plates are set at opposite edges of the arena across a randomly placed
 * strip, laser lines mark the strip, and the plates then grow toward the centre before shrinking
 * back. Start reads settings through pullVars, picks the axis and strip position, places the
 * plates and draws the lasers. Update counts down currDelay, eases the plates' thickness toward
 * targSize, and steps through the phases held in mode, destroying the object after the last delay.
 */
using UnityEngine;

public class obsScriptCrusher : MonoBehaviour
{
    public SpawnableObject classInfo;
    public GameObject topCube;
    public GameObject bottomCube;

    public GameObject bottomLasers;
    public GameObject topLasers;

    public GameObject obstacleContainer;

    public float currPos;
    public float currDelay;

    public float worldSize;

    public float delay1;
    public float delay2;
    public float delay3;

    public float targSize;
    public float growScale;

    public int mode;
    public int axis; //0 -> x 1 -> z

    public float width; //x or z

    //Lasers
    public GameObject laserWhite;
    private LineRenderer lineWhite;

    //this script manages the bar by enlargung its bounds and finally destroy itself

    public void pullVars()
    {
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        delay1 = classInfo.vars.f.Find(x => x.label == "delay1").value;
        delay2 = classInfo.vars.f.Find(x => x.label == "delay2").value;
        delay3 = classInfo.vars.f.Find(x => x.label == "delay3").value;
        width = classInfo.vars.f.Find(x => x.label == "width").value;
        growScale = classInfo.vars.f.Find(x => x.label == "speedScale").value;
    }

    void Start()
    {
        pullVars();

        mode = 0; //0 down, 1 grow, 2 destroy
        axis = Random.value > 0.5f ? 1 : 0; //horozintla or vertical

        //starting position (random X or Z between half * 0.8)

        currPos = Random.Range((worldSize / 2) * -0.8f, (worldSize / 2) * 0.8f);

        currDelay = delay1;

        targSize = 1;

        // With axis 1 the plates sit at z ±worldSize / 2 and are width wide on x and 1 thick on z,
        // so growth on z closes the strip at x = currPos; axis 0 swaps the roles of x and z.
        if (axis == 1)
        {
            transform.position = new Vector3(currPos, 1, 0);

            topCube.transform.localPosition = new Vector3(0, 0, worldSize / 2);
            bottomCube.transform.localPosition = new Vector3(0, 0, -worldSize / 2);

            topCube.transform.localScale = new Vector3(width, 10, 1);
            bottomCube.transform.localScale = new Vector3(width, 10, 1);

            Vector3 cube1 = topCube.transform.localPosition;
            // Each pair of lasers runs from plate to plate along both sides of the strip, offset
            // by half the plate width. The white pair goes under topLasers and the red pair under
            // bottomLasers, and each line lasts 10 seconds.
            Vector3 cube2 = bottomCube.transform.localPosition;
            //laser lines
            StartLaser(topLasers, cube1 - new Vector3(topCube.transform.localScale.x / 2, 0, 0), cube2 - new Vector3(topCube.transform.localScale.x / 2, 0, 0), Color.white, 10);
            StartLaser(topLasers, cube1 + new Vector3(topCube.transform.localScale.x / 2, 0, 0), cube2 + new Vector3(topCube.transform.localScale.x / 2, 0, 0), Color.white, 10);

            StartLaser(bottomLasers, cube1 - new Vector3(topCube.transform.localScale.x / 2, 0, 0), cube2 - new Vector3(topCube.transform.localScale.x / 2, 0, 0), Color.red, 10);
            StartLaser(bottomLasers, cube1 + new Vector3(topCube.transform.localScale.x / 2, 0, 0), cube2 + new Vector3(topCube.transform.localScale.x / 2, 0, 0), Color.red, 10);

        }
        else
        {
            transform.position = new Vector3(0, 3, currPos);
            topCube.transform.localPosition = new Vector3(worldSize / 2, 0, 0);
            bottomCube.transform.localPosition = new Vector3(worldSize / -2, 0, 0);

            topCube.transform.localScale = new Vector3(1, 10, width);
            bottomCube.transform.localScale = new Vector3(1, 10, width);

            Vector3 cube1 = topCube.transform.localPosition;
            Vector3 cube2 = bottomCube.transform.localPosition;
            StartLaser(topLasers, cube1 - new Vector3(0, 0, topCube.transform.localScale.z / 2), cube2 - new Vector3(0, 0, topCube.transform.localScale.z / 2), Color.white, 10);
            StartLaser(topLasers, cube1 + new Vector3(0, 0, topCube.transform.localScale.z / 2), cube2 + new Vector3(0, 0, topCube.transform.localScale.z / 2), Color.white, 10);

            StartLaser(bottomLasers, cube1 - new Vector3(0, 0, topCube.transform.localScale.z / 2), cube2 - new Vector3(0, 0, topCube.transform.localScale.z / 2), Color.red, 10);
            StartLaser(bottomLasers, cube1 + new Vector3(0, 0, topCube.transform.localScale.z / 2), cube2 + new Vector3(0, 0, topCube.transform.localScale.z / 2), Color.red, 10);
        }
        // Lifts the white lasers to the plates' top, half of their height of 10, so Update can
        // lower them.
        topLasers.transform.position += new Vector3(0, topCube.transform.localScale.y/2, 0);
    }

    // Update is called once per frame
    void Update()
    {
        currDelay -= Time.deltaTime;

        // Lowers the white lasers from the top to the centre over delay1; with height 10 and
        // delay1 2, after 1 second they are at 5 - 0.5 × 5 = 2.5. Later phases feed their own
        // countdown into this same delay1-based formula.
        topLasers.transform.localPosition = new Vector3(0, topCube.transform.localScale.y/2 - ((delay1 - currDelay)/delay1) * (topCube.transform.localScale.y/2), 0);
        if (axis == 1)
        {
            // Each frame closes the fraction growScale × deltaTime × 60 of the gap to targSize,
            // which is growScale per 60 fps frame, so growth slows near the target. For example,
            // growScale 0.1, size 1 and target 21 add 2 in the first 60 fps frame.
            topCube.transform.localScale += new Vector3(0, 0, (targSize - topCube.transform.localScale.z) * growScale * Time.deltaTime * 60);
            bottomCube.transform.localScale += new Vector3(0, 0, (targSize - bottomCube.transform.localScale.z) * growScale * Time.deltaTime * 60);
        }
        else
        {
            topCube.transform.localScale += new Vector3((targSize - topCube.transform.localScale.x) * growScale * Time.deltaTime * 60, 0, 0);
            bottomCube.transform.localScale += new Vector3((targSize - bottomCube.transform.localScale.x) * growScale * Time.deltaTime * 60, 0, 0);
        }

        // After delay1 the target becomes worldSize, which carries each edge-centred plate's inner
        // face toward the arena centre. After delay2 the target returns to 1, and after delay3 the
        // object is destroyed, so it lives delay1 + delay2 + delay3 in all.
        if (currDelay <= 0)
        {
            if (mode == 0)
            {
                mode = 1;
                currDelay = delay2;
                Debug.Log("GROW");
                targSize = worldSize;
            }
            else if (mode == 1)
            {
                targSize = 1;
                currDelay = delay3;
                mode = 2;
            }
            else if (mode == 2)
            {
                Destroy(gameObject);
            }
        }
    }
    /// <summary>
    /// Creates a child line between two points given in the parent's local space, with a material
    /// of its own. Both the line object and that material are destroyed after duration, because a
    /// material created with new is not freed along with its object.
    /// </summary>
    void StartLaser(GameObject parentObj, Vector3 start, Vector3 end, Color color, float duration = 0.2f)
    {
        GameObject myLine = new GameObject();
        myLine.transform.parent = parentObj.transform;
        myLine.transform.localPosition = new Vector3(0, 0, 0);
        myLine.AddComponent<LineRenderer>();
        LineRenderer lr = myLine.GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Standard Surface"));
        lr.useWorldSpace = false;
        //set color
        lr.SetColors(color, color);
        lr.SetWidth(0.2f, 0.2f);
        //1st position
        lr.SetPosition(0, start);
        //2nd position
        lr.SetPosition(1, end);
        Destroy(myLine, duration);
        Destroy(lr.sharedMaterial, duration);
    }
}
