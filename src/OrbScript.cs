/*
 * Sizes a collectible orb and its glow from the preset radius. When an object named "Player"
 * enters its trigger, the orb adds one to the score and destroys itself.
 */
using UnityEngine;

public class OrbScript : MonoBehaviour
{

    public GameObject scoreController;
    public float radius;
    public ParticleSystem psGlow;

    // Start is called before the first frame update
    void Start()
    {
        radius = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "orbScoreRadius").value;

        psGlow.transform.localScale = new Vector3(radius, radius, radius);
        transform.localScale = new Vector3(radius, radius, radius);

        psGlow.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider col)
    {
        // The match is by exact object name, not by tag.
        if (col.name == "Player")
        {
            // The score goes through the player's own score controller, not this orb's
            // scoreController field.
            col.gameObject.GetComponent<PlayerController>().scoreController.GetComponent<ScoreController>().rawScore += 1;

            Destroy(gameObject);
        }
    }
}
