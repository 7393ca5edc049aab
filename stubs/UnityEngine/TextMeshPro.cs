// Stand-in for TextMeshPro (not the real package): text components that hold their text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;

        // Sized from the text alone, at 36 points: the longest line by the number of lines.
        public Vector2 GetPreferredValues()
        {
            string[] lines = (text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = System.Math.Max(longest, line.Length);
            return new Vector2(longest * 18f, lines.Length * 36f);
        }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    // The field's text is shown by its text component: setting one sets the other.
    public class TMP_InputField : MonoBehaviour
    {
        public TMP_Text textComponent;
        string fieldText;

        public string text
        {
            get => fieldText;
            set
            {
                fieldText = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }
}
