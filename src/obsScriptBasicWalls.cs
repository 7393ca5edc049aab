/*
 * Moves one wall across the square arena from one of four sides, sizing a child cube each frame so
 * the wall grows out from its spawn line, travels at full thickness, and is clipped at the far
 * edge until it disappears. Start reads the preset values through pullVars, then places and
 * rotates the root by mode. It then creates the cube, a trigger box collider and an optional score
 * orb, and calls phaseStart(true) to apply material and collision. Update moves the root and
 * resizes the cube and trigger. OnTriggerStay pushes the player's CharacterController along the
 * travel direction and, for kill walls, ends the run once killing is set.
 */
using UnityEngine;
//this script controls the wall
public class obsScriptBasicWalls : MonoBehaviour, IGameObstacle
{
    public SpawnableObject classInfo;

    public float moveSpeed;
    public float riseSpeed;
    public float worldSize;
    public float thickness;
    public float height;
    /// <summary>
    /// Side the wall starts from: 0 and 2 travel along z, 1 and 3 along x.
    /// </summary>
    public int mode;

    public GameObject obstacle;
    public Material obstacleMaterialPush;
    public Material obstacleMaterialKill;
    public Material obstacleMaterialNoColl;
    /// <summary>
    /// Trigger on the root, separate from the cube's own solid collider.
    /// </summary>
    public BoxCollider obsCollider;

    public float grip;
    public string wallMode;
    /// <summary>
    /// Set to true once the wall reaches full thickness in Update and not cleared again in this
    /// class; kill walls end the run only while it is true.
    /// </summary>
    public bool killing = false;
    public float weightScale;
    public bool collToggle;
    
    public float spawnOffset;
    public GameObject scoreOrb;
    public GameObject orb;
    public float orbOffset;
    public bool castShadows;
    public float orbHeight;

    public float yheight;

    public bool spawnOrb;
    public bool orbFailKill;

    public int limitedMode;



    /// <summary>
    /// Replaces classInfo with the current preset's entry of the same name, so values edited in the
    /// preset are the ones read. It then reads each setting by label; worldSize is the global
    /// worldSize calculation scaled by this wall's area factor, so 20 × 0.5 gives a 10-unit span.
    /// </summary>
    public void pullVars()
    {
        Debug.Log("PULL VARS WALL");
        //get pre instantiation info
        classInfo = SettingsScript.Instance.currPreset.objectsList.Find(x => x.name == classInfo.name);
        //pull globals
        worldSize = SettingsScript.Instance.GetCalculation("worldSize") * classInfo.vars.f.Find(x => x.label == "area").value;
        //pull locals
        thickness = classInfo.vars.f.Find(x => x.label == "width").value;
        height = classInfo.vars.f.Find(x => x.label == "height").value;
        moveSpeed = classInfo.vars.f.Find(x => x.label == "moveSpeed").value;
        riseSpeed = classInfo.vars.f.Find(x => x.label == "riseSpeed").value;
        grip = classInfo.vars.f.Find(x => x.label == "grip").value;
        wallMode = classInfo.vars.s.Find(x => x.label == "wallMode").value;
        weightScale = classInfo.vars.f.Find(x => x.label == "weightSpeed").value;
        spawnOffset = classInfo.vars.f.Find(x => x.label == "spawnOffset").value;
        limitedMode = (int)classInfo.vars.f.Find(x => x.label == "limitedMode").value;
        orbFailKill = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "pickupOrbsKillOnFail").value;
        orbHeight = classInfo.vars.f.Find(x => x.label == "orbHeight").value;
        collToggle = SettingsScript.Instance.currPreset.vars.b.Find(x => x.label == "collisionsToggle").value;

        spawnOrb = classInfo.vars.b.Find(x => x.label == "spawnOrbs").value;
        castShadows = classInfo.vars.b.Find(x => x.label == "castShadows").value;
        yheight = classInfo.vars.f.Find(x => x.label == "startingHeight").value;

    }
    /// <summary>
    /// Collapses the cube to zero size; barProgress is not read, and every branch of Update assigns
    /// the cube's scale again, so the effect lasts only until the next frame.
    /// </summary>
    public void SetObstacle(float barProgress)
    {
        obstacle.transform.localScale = new Vector3(0f, 0f, 0f);
    }

    public string getObstacleName()
    {
        return classInfo.name;
    }

    public void setClassInfo(SpawnableObject info) {
        classInfo = info;
    }

    /// <summary>
    /// Start calls this with initial true right after its own pullVars; later phases pass false so
    /// the settings are read again before look and collision are reapplied.
    /// </summary>
    public void phaseStart(bool initial = false)
    {
        Debug.Log("PHASE START WALL");
        if (!initial) {
            pullVars();
        }
        //obstacle settings
        if (wallMode == "push") {
            if (collToggle) {
                obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialPush;
            } else {
                obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialNoColl;
            }
        } else if (wallMode == "kill") {
            obstacle.GetComponent<MeshRenderer>().sharedMaterial = obstacleMaterialKill;
        }
        // Shadows are only ever switched off here, so a later phase with castShadows true leaves
        // them as they were.
        if (!castShadows) {
            obstacle.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }
        // Kill walls turn off the cube's solid collider so the player can move into them; the run
        // is then ended through the trigger in OnTriggerStay.
        if (wallMode == "kill") {
            obstacle.GetComponent<BoxCollider>().enabled = false;
        } else {
            obstacle.GetComponent<BoxCollider>().enabled = true;
        }
    }
    void Start()
    {
        pullVars();

        //set initial info
        if (limitedMode != -1) {
            mode = limitedMode;
        }

        // Each mode puts the root (worldSize + spawnOffset) / 2 from the centre on one side and
        // turns it so local forward points inward. With worldSize 20 and spawnOffset 4: mode 0
        // starts at z -12 moving +z, 1 at x -12 moving +x, 2 at z 12 moving -z, 3 at x 12 moving
        // -x. Any other value leaves the root unrotated and unmoved.
        if (mode == 0)
        {
            transform.position = new Vector3(0, yheight, (-worldSize - spawnOffset) / 2);
        }
        else if (mode == 1)
        {
            transform.Rotate(0, 90, 0);
            transform.position = new Vector3((-worldSize - spawnOffset) / 2, yheight, 0);
        }
        else if (mode == 2)
        {
            transform.Rotate(0, -180, 0);
            transform.position = new Vector3(0, yheight, (worldSize + spawnOffset) / 2);
        }
        else if (mode == 3)
        {
            transform.Rotate(0, -90, 0);
            transform.position = new Vector3((worldSize + spawnOffset) / 2, yheight, 0);
        }

        // The cube is a child at the root's origin, so its local position and scale are in the
        // wall's rotated frame.
        obstacle = GameObject.CreatePrimitive(PrimitiveType.Cube);
        obstacle.transform.parent = transform;
        obstacle.transform.localPosition = new Vector3(0, 0, 0);

        //create monitor colliders
        obsCollider = gameObject.AddComponent<BoxCollider>();
        obsCollider.center = new Vector3(0, 0.1f, 0);
        obsCollider.isTrigger = true;

        if (spawnOrb) {
            orb = Instantiate(scoreOrb);
            orb.name = "orb";
            orb.transform.parent = transform;
            // Random point along the wall's length, within half the span either side of its
            // centre.
            orbOffset = Random.Range(worldSize / -2, worldSize / 2);
            orb.transform.localPosition = new Vector3(orbOffset, 0, 0);
        }

        phaseStart(true);
        yheight += 0.7f;
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space by default, so after the rotation in Start forward is the
        // inward travel direction.
        transform.Translate(Vector3.forward * Time.deltaTime * moveSpeed);
        transform.Translate(Vector3.up * Time.deltaTime * riseSpeed);
        
        float randWallOffset = Random.Range(worldSize / -2, worldSize / 2);
        //showing / hiding sections of the wall based on position

        float wallX, wallZ; //co-ords
        // wallZ becomes the distance travelled since spawn; with worldSize 20 and spawnOffset 4,
        // mode 0 starts at z -12, so it is z + 12. wallX stays the raw world coordinate on the
        // travel axis.
        if (mode == 0 || mode == 2)
        {
            wallX = transform.position.z;
            wallZ = transform.position.z + (worldSize + spawnOffset) / 2;
            obsCollider.size = obstacle.transform.localScale;
            obsCollider.center = obstacle.transform.localPosition;
        }
        else
        {
            wallX = transform.position.x;
            wallZ = transform.position.x + (worldSize + spawnOffset) / 2;
            // In modes 1 and 3 the cube's scale is written as (depth, height, worldSize), so
            // swapping x and z gives the trigger the span on local x and the depth on local z, as
            // in modes 0 and 2.
            obsCollider.size = new Vector3(obstacle.transform.localScale.z, obstacle.transform.localScale.y, obstacle.transform.localScale.x);
            obsCollider.center = obstacle.transform.localPosition;
        }
        obsCollider.center += new Vector3(0, 0.1f, 0);

        //position modifictions
        if (mode == 2 || mode == 3)
        {
            // Modes 2 and 3 start on the positive side, so the raw value starts at worldSize +
            // spawnOffset and falls; mirroring it makes wallZ start at 0 and grow in all four
            // modes.
            wallZ = worldSize + spawnOffset - wallZ;
        }

        // Entering phase: while the wall has travelled less than its thickness, the cube depth
        // equals the distance travelled. For example, 0.5 units in gives depth 0.5 centred at
        // local z -0.25, so the back face stays on the spawn line while the front moves with the
        // root.
        if (wallZ < thickness)
        {
            float newPercent = Mathf.Clamp(Mathf.Abs(Mathf.Abs(wallZ)), 0, thickness);

            float newOffset = -(newPercent / 2);
            if (mode == 0 || mode == 2)
            {
                obstacle.transform.localPosition = new Vector3(obstacle.transform.localPosition.x, obstacle.transform.localPosition.y, newOffset);
                obstacle.transform.localScale = new Vector3(worldSize, height, newPercent);
                if (spawnOrb) {
                    // The orb sits in the middle of the current depth at orbHeight.
                    orb.transform.localPosition = new Vector3(orbOffset, orbHeight, newPercent / -2);
                }
            }
            else
            {
                obstacle.transform.localPosition = new Vector3(obstacle.transform.localPosition.x, obstacle.transform.localPosition.y, newOffset);
                obstacle.transform.localScale = new Vector3(newPercent, height, worldSize);

                if (spawnOrb) {
                    orb.transform.localPosition = new Vector3(orbOffset, orbHeight, newPercent / -2);
                }
            }
        }
        else if (wallZ - spawnOffset / 2 > worldSize)
        {
            float newPercent = thickness - Mathf.Clamp(Mathf.Abs(Mathf.Abs(wallX) - worldSize / 2), 0, thickness);

            float newOffset = -(newPercent / 2);
            // The cube is placed in world space so only the part still inside the arena shows,
            // with its far face held at the edge at ±worldSize / 2.
            if (mode == 0 || mode == 2)
            {
                if (mode == 0 || mode == 1)
                {
                    obstacle.transform.position = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y, worldSize / 2 + newOffset);
                }
                if (mode == 2 || mode == 3)
                {
                    obstacle.transform.position = new Vector3(obstacle.transform.position.x, obstacle.transform.position.y, -worldSize / 2 - newOffset);
                }
                obstacle.transform.localScale = new Vector3(worldSize, height, newPercent);
            }
            else
            {
                if (mode == 0 || mode == 1)
                {
                    obstacle.transform.position = new Vector3(worldSize / 2 + newOffset, obstacle.transform.position.y, obstacle.transform.position.z);
                }
                if (mode == 2 || mode == 3)
                {
                    obstacle.transform.position = new Vector3(-worldSize / 2 - newOffset, obstacle.transform.position.y, obstacle.transform.position.z);
                }
                obstacle.transform.localScale = new Vector3(newPercent, height, worldSize);
            }
            // Mathf.Round turns a depth of 0.5 or less into zero, so the wall is removed just
            // before it fully leaves. If orbFailKill is set and the orb object still exists, the
            // run is ended first.
            if (Mathf.Round(newPercent) <= 0)
            {
                if (orbFailKill && orb != null) {
                    GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
                }
                Destroy(gameObject);
            }
        }
        else
        {
            // Full phase: the cube keeps its whole thickness, and from here on kill walls are
            // deadly.
            killing = true;
            if (mode == 0 || mode == 2)
            {
                obstacle.transform.localScale = new Vector3(worldSize, height, thickness);
            }
            else
            {
                obstacle.transform.localScale = new Vector3(thickness, height, worldSize);
            }
        }
    }

    //slow player if touching the obstacle
    public void OnTriggerStay(Collider col)
    {
        // Reacts only to the player's two sensors; this runs for each touching collider every
        // physics step, so with both sensors inside, the push and the lift below are applied
        // twice.
        if (col.name == "sensor bottom" || col.name == "sensor top")
        {
            if (wallMode == "kill" && killing == true)
            {
                GameObject.Find("/Player").GetComponent<PlayerController>().playerLost();
            }
            // Moves the sensor's parent CharacterController along the wall's world travel
            // direction at moveSpeed × grip per second: +z, -z, +x (minus Vector3.left) and -x for
            // modes 0, 2, 1 and 3.
            if (mode == 0)
            {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(Vector3.forward * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 2)
            {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(-Vector3.forward * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 1)
            {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(-Vector3.left * moveSpeed * grip * Time.deltaTime);
            }
            if (mode == 3)
            {
                col.gameObject.transform.parent.gameObject.GetComponent<CharacterController>().Move(Vector3.left * moveSpeed * grip * Time.deltaTime);
            }
            // While touched, the wall climbs at weightScale per second along its local up.
            transform.Translate(Vector3.up * weightScale * Time.deltaTime);
        }
    }
}
