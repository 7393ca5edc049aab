/*
 * Places two jump-progress displays just outside the world on opposite sides of X, parents them
 * under this object, and hands each the player reference.
 */
using TMPro;
using UnityEngine;

public class scriptJumpProgContainer : MonoBehaviour
{
    public GameObject jumpProgressPrefab;
    public GameObject player;
    public float worldSize;

    // Start is called before the first frame update
    void Start()
    {

        worldSize = SettingsScript.Instance.GetCalculation("worldSize");

        float offset = 3f;

        // The displays sit offset units past the world's edge: worldSize 50 puts them at X 28 and
        // X -28, 3 units up.
        Vector3[] spawnPoints = new Vector3[]
        {
            new Vector3(worldSize / 2 + offset, 3f, 0f),
            new Vector3(worldSize / -2 - offset, 3f, 0f)
        };

        foreach (var spawnPoint in spawnPoints)
        {
            GameObject newJumpProgress = Instantiate(jumpProgressPrefab);
            newJumpProgress.transform.position = spawnPoint;
            newJumpProgress.transform.parent = transform;
            newJumpProgress.GetComponent<JumpProgressScript>().player = player;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
