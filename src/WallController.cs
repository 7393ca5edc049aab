/*
 * Sizes and places four boundary walls around a square world centred on the origin, using the
 * world size that SettingsScript computes from the current preset. This happens once in Start, so
 * the preset has to be loaded before this object starts.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
    public GameObject wallTop;
    public GameObject wallBottom;
    public GameObject wallLeft;
    public GameObject wallRight;

    public float currentLoaded;
    public float yHeight;

    public float wallWidth;
    public float wallHeight;

    // Start is called before the first frame update
    void Start()
    {
        currentLoaded = 0f;
        yHeight = -1f;
        wallWidth = 3f;
        wallHeight = 5f;

        // The value is a dynamic result from GetCalculation. In tiles mode it is tileSize times
        // numberOfTiles, for example 4 * 25 = 100.
        float worldSize = SettingsScript.Instance.GetCalculation("worldSize");

        wallTop.transform.localScale = new Vector3(worldSize, wallHeight, wallWidth);
        wallBottom.transform.localScale = new Vector3(worldSize, wallHeight, wallWidth);
        wallLeft.transform.localScale = new Vector3(wallWidth, wallHeight, worldSize);
        wallRight.transform.localScale = new Vector3(wallWidth, wallHeight, worldSize);

        // wallDist is half the wall thickness, which puts each wall's inner face on the world
        // edge. With worldSize 100 and wallWidth 3, wallTop's centre sits at z = 50 + 1.5 = 51.5.
        float wallDist = wallTop.transform.localScale.z / 2f;

        wallTop.transform.position = new Vector3(0, yHeight, worldSize / 2 + wallDist);
        wallBottom.transform.position = new Vector3(0, yHeight, -worldSize / 2 - wallDist);
        wallLeft.transform.position = new Vector3(-worldSize / 2 - wallDist, yHeight, 0);
        wallRight.transform.position = new Vector3(worldSize / 2 + wallDist, yHeight, 0);

        currentLoaded = worldSize;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
