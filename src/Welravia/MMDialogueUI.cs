using PixelCrushers.DialogueSystem;

namespace Welravia
{
    /// <summary>
    /// The game's dialogue UI: the Dialogue System's Unity UI dialogue UI, with its dialogue panel.
    /// </summary>
    public class MMDialogueUI : UnityUIDialogueUI
    {
    }
}
