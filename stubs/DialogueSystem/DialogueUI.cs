// Stand-in for the Dialogue System's Unity UI dialogue UI (UnityUIDialogueUI, UnityUIDialogueControls):
// its dialogue controls' panel, and OnContinue, which goes on to the current conversation's next line.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PixelCrushers.DialogueSystem
{
    public class UnityUIDialogueUI : MonoBehaviour
    {
        public UnityUIDialogueControls dialogue = new UnityUIDialogueControls();

        public virtual void OnContinue() { DialogueManager.ContinueConversation(); }
    }

    [Serializable]
    public class UnityUIDialogueControls
    {
        public Graphic panel;
    }
}
