using UnityEngine;

public class dropShadowScript : MonoBehaviour
{
    public GameObject plane;

    public GameObject player; 
    
    public float maxSize = 2.0f;
    // Start is called before the first frame update
    void Start()
    {
        // Start sets the scale for a height of 2.2: 2.2/4 = 0.55, then /5 gives 0.11.
        float drop = 2.20f / 4f;
        plane.transform.localScale = new Vector3(drop/5f, drop/5f, drop/5f);
    }

    // Update is called once per frame
    void Update()
    {
        
        float drop = player.transform.position.y;
        // Height/4 clamped to [0.6, maxSize], e.g. y = 8 gives 2.0 and scale 0.4; any y below 2.4
        // gives the minimum.
        drop = Mathf.Clamp(drop / 4f, 0.6f, maxSize);
        // Kept at a fixed height of 0.6 under the player.
        transform.position = new Vector3(player.transform.position.x, 0.6f, player.transform.position.z);
        plane.transform.localScale = new Vector3(drop/5f, drop/5f, drop/5f);
    }
}
