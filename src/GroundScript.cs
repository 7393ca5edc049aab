using UnityEngine;

/// <summary>
/// Solid floor mode. 14.14 is about 20 times the square root of 0.5, scaled by worldSize relative
/// to 20.
/// </summary>
public class GroundScript : MonoBehaviour
{
    public float worldSize;
    public float groundRotSpeed;

    // Start is called before the first frame update
    void Start()
    {
        groundRotSpeed = SettingsScript.Instance.currPreset.vars.f.Find(x => x.label == "groundRotSpeed").value;
        worldSize = SettingsScript.Instance.GetCalculation("worldSize");

        transform.localScale = new Vector3(14.14f, 0.2f, 14.14f) * (worldSize / 20f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.up * groundRotSpeed * Time.deltaTime);
    }
}
