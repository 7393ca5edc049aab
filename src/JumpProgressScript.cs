/*
 * Shows the player's jump charges as a row of cubes that floats above the player. Start reads the
 * jump count and world size, sizes the base, and creates one cube per jump, stored in
 * progressBlocks in jump order. Each Update reads the jump state from PlayerController. It raises
 * charged cubes, sets the charging cube's height by its progress, and lowers the remaining cubes
 * to the empty height.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;



public class JumpProgressScript : MonoBehaviour
{
    public GameObject objBase;

    public float thickness = 0.2f;
    public float boardWidth = 3f;
    public float boardGap = 0.55f;
    public float sizeRatio = 0.6f;
    public float yHeightStart = 2f;
    public GameObject progressBarPrefab;
    public Material completeProgressMaterial;
    public Material incompleteProgressMaterial;

    public int maxNumJumps;
    public float worldSize;
    public float cubeScale;
    public List<GameObject> progressBlocks;

    public GameObject player;

    public void pullVars()
    {
        maxNumJumps = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "playerMaxNumJumps").value;
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        cubeScale = 1.5f;

    }


    // Start is called before the first frame update
    void Start()
    {
        pullVars();

        // The base is sized to the world, so worldSize 20 gives a length of about 11.1.
        float length = worldSize / 1.8f;
        objBase.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

        objBase.transform.localScale = new Vector3(cubeScale * 2, cubeScale, length);

        float spacing = cubeScale + 2f;
        // Cubes are centred on z = 0. With spacing 3.5 and three jumps, they sit at −3.5, 0 and
        // 3.5.
        float zPosStart = (((maxNumJumps - 1) * -spacing) / 2);
        for (int i = 0; i < maxNumJumps; i++)
        {
            GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
            temp.transform.parent = transform;
            temp.GetComponent<MeshRenderer>().shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            temp.transform.localScale = new Vector3(cubeScale, cubeScale, cubeScale);
            temp.transform.localPosition = new Vector3(0, 1, zPosStart + (i * spacing));

            // The list index matches the jump index, which Update depends on.
            progressBlocks.Add(temp);
        }




    }


    // Update is called once per frame
    void Update()
    {
        int currNumJumps = player.GetComponent<PlayerController>().currNumJumps;
        float jumpDelay = player.GetComponent<PlayerController>().jumpDelay;
        float currJumpDelay = player.GetComponent<PlayerController>().currJumpDelay;
        float emptyHeight = 0.2f * cubeScale;


        bool verbose = false;

        // Only the height follows the player, at 2 units above it. The x and z positions stay
        // fixed.
        transform.position = new Vector3(transform.position.x, player.GetComponent<PlayerController>().transform.position.y + 2, transform.position.z);

        // full jumps
        for (int i = 0; i < currNumJumps; i++)
        {
            if (verbose)
            {
                Debug.LogFormat("charged jump: {0}", i);
            }

            progressBlocks[i].transform.localPosition = new Vector3(progressBlocks[i].transform.localPosition.x, 3, progressBlocks[i].transform.localPosition.z);
            progressBlocks[i].GetComponent<MeshRenderer>().material = completeProgressMaterial;

        }

        //incomplete jump
        if (currNumJumps < maxNumJumps)
        {
            if (verbose)
            {
                Debug.LogFormat("charging jump: {0}", currNumJumps);
            }
            // The height rises from emptyHeight (0.3) when currJumpDelay equals jumpDelay to 1.8
            // when it reaches 0. With jumpDelay 2 and 0.5 remaining, the height is 1.5 × 0.75 +
            // 0.3 = 1.425.
            float height = cubeScale * (1f - (currJumpDelay / jumpDelay)) + emptyHeight;


            progressBlocks[currNumJumps].transform.localPosition = new Vector3(progressBlocks[currNumJumps].transform.localPosition.x, height, progressBlocks[currNumJumps].transform.localPosition.z);
            progressBlocks[currNumJumps].GetComponent<MeshRenderer>().material = incompleteProgressMaterial;
        }




        // The loop starts after currNumJumps because that cube is the one still charging.
        for (int i = currNumJumps + 1; i < maxNumJumps; i++)
        {
            if (verbose)
            {
                Debug.LogFormat("empty jump: {0}", i);
            }
            progressBlocks[i].transform.localPosition = new Vector3(progressBlocks[i].transform.localPosition.x, emptyHeight, progressBlocks[i].transform.localPosition.z);
            progressBlocks[i].GetComponent<MeshRenderer>().material = incompleteProgressMaterial;



        }

    }
}
