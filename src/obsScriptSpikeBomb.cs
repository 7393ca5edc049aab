/*
 * Runs a spike bomb: bars slide inward during startDelay, then the bomb jumps up to show its
 * spikes for activeDelay, then it sinks and is destroyed. Start reads settings, scales the bomb
 * through phaseStart and may drop a score orb nearby. Update steps through mode as currentDelay
 * runs out. When the enabled setting is false, the bomb skips every stage and only sinks.
 */
using UnityEngine;

public class obsScriptSpikeBomb : MonoBehaviour, IGameObstacle
{
    public SpawnableObject classInfo;
    public float startDelay;
    public float activeDelay;

    public float currentDelay;
    public float jumpHeight;

    public float sizeScale;

    public int mode;

    public GameObject spikes1;
    public GameObject spikes2;
    public GameObject scoreOrb;

    //lasers
    public GameObject laserRed, laserWhite;
    private LineRenderer lineRed, lineWhite;
    public GameObject barPosX, barNegX, barPosZ, barNegZ;

    public bool spawnOrb;
    public float laserHeight;
    public float laserHeightMax;

    /// <summary>
    /// Read from the enabled setting in pullVars; it gates all stages in Update.
    /// </summary>
    public bool enabled;

    public Vector3 targetBarLocation;

    public GameObject orb;

    public void pullVars()
    {
        Debug.Log("Spike bomb load vars");
        startDelay = classInfo.vars.f.Find(x => x.label == "startDelay").value;
        activeDelay = classInfo.vars.f.Find(x => x.label == "activeDelay").value;
        sizeScale = classInfo.vars.f.Find(x => x.label == "sizeScale").value;
        enabled = classInfo.vars.b.Find(x => x.label == "enabled").value;

        spawnOrb = classInfo.vars.b.Find(x => x.label == "spawnOrbs").value;
    }

    public string getObstacleName()
    {
        return classInfo.name;
    }

    public void setClassInfo(SpawnableObject info) {
        classInfo = info;
    }

    public void phaseStart(bool initial = false)
    {
        if (!initial) {
            pullVars();
        }
        // Multiplies onto the current scale, so repeated calls compound: sizeScale 1.5 applied by
        // Start and again by a later phase gives 2.25 on x and z.
        transform.localScale = new Vector3(sizeScale * transform.localScale.x, transform.localScale.y, sizeScale * transform.localScale.z);
    }

    // Start is called before the first frame update
    void Start()
    {
        pullVars();
        phaseStart(true);

        currentDelay = startDelay;
        jumpHeight = 1.5f;
        mode = 0;

        targetBarLocation = new Vector3(0, 0, 0);

        if (spawnOrb)
        {
            orb = Instantiate(scoreOrb);
            orb.name = "orb";
            // The orb is placed at random within 3 × sizeScale on x and z around the bomb and is
            // not parented to it.
            float r = 3f * sizeScale;
            orb.transform.position = transform.position;
            orb.transform.position += new Vector3(Random.Range(r, -r), 0, Random.Range(r, -r));
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (enabled)
        {
            if (mode == 0) //bar showing stage
            {
                float barLength = 2.3f;
                float barHeight = 0.6f;
                // The bars slide from ±2.3 to the centre as the delay runs out; the fraction is 1
                // at the start, so halfway they sit at ±1.15. The z bars are positioned but then
                // hidden, so only the x pair shows.
                barPosX.transform.localPosition = new Vector3(currentDelay / startDelay * barLength, barHeight, 0);
                barNegX.transform.localPosition = new Vector3(currentDelay / startDelay * -barLength, barHeight, 0);
                barPosZ.transform.localPosition = new Vector3(0, barHeight, currentDelay / startDelay * barLength);
                barNegZ.transform.localPosition = new Vector3(0, barHeight, currentDelay / startDelay * -barLength);

                barPosZ.SetActive(false);
                barNegZ.SetActive(false);
            }
            else //spike showing stage
            {
                barPosX.SetActive(false);
                barNegX.SetActive(false);
                barPosZ.SetActive(false);
                barNegZ.SetActive(false);
            }


            currentDelay -= Time.deltaTime;

            if (mode == 2)
            {
                // Sinks 0.1 per 60 fps frame, or 6 units per second, and is destroyed below -10.
                transform.position += new Vector3(0, -0.1f, 0) * Time.deltaTime * 60; //spawn delay dropping stage
                if (transform.position.y < -10)
                {
                    Destroy(gameObject);
                }
            }

            if (currentDelay <= 0)
            {
                if (mode == 0) //at the end of the delay before the spikes spawn
                {
                    // End of startDelay: the bomb jumps 1.5 up to bring out the spikes, and an orb
                    // still present is removed, so it can only be taken before the spikes appear.
                    transform.position = new Vector3(transform.position.x, transform.position.y + jumpHeight, transform.position.z);
                    currentDelay = activeDelay;

                    mode = 1;
                    Destroy(lineRed);
                    Destroy(lineWhite);
                    if (orb != null) {
                        Debug.Log("THIS SPIKE BOMB HAS AN ORB ATTACHED");
                        Destroy(orb);
                    }
                }
                else if (mode == 1) //after the spikes are active for a specific amount of time
                {
                    // The countdown is not restarted here; mode 2 sinks every frame regardless of
                    // currentDelay.
                    mode = 2; //drop down and destroy

                }
            }

        }
        else
        {
            transform.position += new Vector3(0, -0.1f, 0) * Time.deltaTime * 60; //spawn delay dropping stage
            if (transform.position.y < -10)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Gives both lines the same three-point path, so pos is expected to hold three points.
    /// </summary>
    private void DrawX(Vector3[] pos) //hitting obs draw
    {
        lineRed.positionCount = 3;
        lineRed.SetPositions(pos);

        lineWhite.positionCount = 3;
        lineWhite.SetPositions(pos);
    }
}
