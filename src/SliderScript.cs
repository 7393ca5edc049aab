/*
 * Shows a slider's title and value in two TextMeshPro labels. Start writes the configured title
 * and value, and ValueChange rewrites only the value text with each new slider value.
 */
using TMPro;
using UnityEngine;

public class SliderScript : MonoBehaviour
{
    public TextMeshProUGUI TitleText;
    public TextMeshProUGUI ValueText;

    public string title;
    public float value;

    // Start is called before the first frame update
    void Start()
    {
        TitleText.text = title;
        ValueText.text = value.ToString();
    }

    public void ValueChange(float val)
    {
        ValueText.text = val.ToString();
    }
}
