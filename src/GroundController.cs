/*
 * Builds a square grid of ground tiles from preset values, spins the ground, and counts tile
 * touches. pullVars reads the settings, clears old children and places numTiles × numTiles tiles
 * centred on the origin. tileIncrement counts touches until they equal the child count.
 * allTilesTouched then revives each tile that is near the player or wins a random roll, and shuts
 * down the rest. Shut tiles are counted as already touched, so the next round ends when only the
 * revived tiles have been touched again.
 */
using UnityEngine;

public class GroundController : MonoBehaviour
{

    public GameObject tileGround;
    public int xsize;
    public int zsize;
    public int tileSize;
    public int touchCount;
    public float groundRotSpeed;
    public float worldSize = 20;
    public int numTiles;
    public string groundMode;
    public GameObject sideHoleGround;
    public float respawnProb;
    public GameObject player;
    public GameObject scoreController;

    public void pullVars()
    {
        numTiles = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "numberOfTiles").value;
        groundRotSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRotSpeed").value;
        tileSize = (int)SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "tileSize").value;
        groundMode = SettingsScript.Instance.currPreset.vars.s.Find(x => x.label == "groundMode").value;

        worldSize = SettingsScript.Instance.GetCalculation("worldSize");
        respawnProb = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRespawnProb").value;

        // For example, worldSize 20 and tileSize 4 give floor(6) = 6.
        xsize = (int)Mathf.Floor(worldSize / tileSize + 1);
        zsize = xsize;
        touchCount = 0;

        //destroy any pre existing tiles
        foreach (Transform child in transform)
        {
            // Destroy takes effect at the end of the frame, so the old tiles still count in
            // childCount until then.
            Destroy(child.gameObject);
        }

        //instantiate tiles
        if (groundMode == "tiles")
        {
            // Tiles are centred on the origin. With numTiles 3 and tileSize 4, xstart is 4 and the
            // tiles sit at −4, 0 and 4.
            float xstart = (tileSize * (numTiles - 1)) / 2f;
            float zstart = (tileSize * (numTiles - 1)) / 2f;


            for (int x = 0; x < numTiles; x++)
            {
                for (int z = 0; z < numTiles; z++)
                {

                    GameObject temp = Instantiate(tileGround);

                    temp.transform.parent = transform;
                    temp.transform.localScale = new Vector3(tileSize, 1, tileSize);
                    temp.transform.position = new Vector3((-xstart) + x * tileSize, 0, (-zstart) + z * tileSize);

                    // The tile script is on the first child of each tile. allTilesTouched relies
                    // on the same layout.
                    temp.transform.GetChild(0).GetComponent<tileGroundScript>().scoreController = scoreController;


                }

            }


        }

    }



    // Start is called before the first frame update
    void Start()
    {
        pullVars();
    }

    // Update is called once per frame
    void Update()
    {

        if (groundRotSpeed != 0)
        {
            transform.Rotate(Vector3.up * groundRotSpeed * Time.deltaTime);
        }

    }

    public void tileIncrement()
    {
        touchCount += 1;
        Debug.LogFormat("{0} out of {1} tiles", touchCount, transform.childCount);

        // Every call counts, and the round only completes on an exact match with the child count.
        if (touchCount == transform.childCount)
        {
            allTilesTouched();
        }
    }

    public void allTilesTouched()
    {
        Debug.Log("all tiles touched");
        // check chance of regrowing any damaged tiles
        float chance = respawnProb;
        touchCount = 0;

        //calculate threshhold for nearby tiles
        float threshhold = tileSize * 1.1f;
        for (int i = 0; i < transform.childCount; i++)
        {
            //get child tile object
            GameObject currentTile = transform.GetChild(i).GetChild(0).gameObject;

            //calculate distance from player
            float distance = Vector2.Distance(new Vector2(player.transform.position.x, player.transform.position.z), new Vector2(currentTile.transform.position.x, currentTile.transform.position.z));

            //if random value in 0-1 range is less than chance
            if (Random.value > 1 - chance || distance < threshhold)
            {
                //resurrect tile
                currentTile.GetComponent<tileGroundScript>().ResetPlayerTouch();
            }
            else
            {
                // Shut tiles count toward the next round's total at once.
                touchCount += 1;
                currentTile.GetComponent<tileGroundScript>().ShutdownTile();
            }
        }
    }
}
