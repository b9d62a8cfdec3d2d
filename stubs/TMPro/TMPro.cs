// Stand-in for TextMesh Pro (TMPro): text components holding the text, colour (from Graphic),
// alignment and margin the game sets. Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { BottomLeft, Bottom, BottomRight }

    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public TextAlignmentOptions alignment;
        public Vector4 margin;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
