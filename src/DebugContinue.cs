/*
 * Routes a continue click by state, checked in this order. During GameStatus.Event it shows the
 * dialogue panel again and advances the dialogue. Otherwise a ChapterScene-tagged object clears
 * IsChapterChanged and ends the chapter direction. Otherwise an EndingScene-tagged object finishes
 * the ending direction.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using Welravia;
using uFrame.Kernel;
using DG.Tweening;
using TMPro;

public class DebugContinue : MonoBehaviour
{
	public void OnContinueClick()
    {
        MMDialogueUI dialogueUI = FindObjectOfType<MMDialogueUI>();
        if(MMTools.GameManager.GameStatus == GameStatus.Event)
        {
            dialogueUI.dialogue.panel.gameObject.SetActive(true);

            dialogueUI.OnContinue();
        }
        else if(GameObject.FindWithTag("ChapterScene") != null)
        {
            DialogueLua.SetVariable("IsChapterChanged", false);
            uFrameKernel.EventAggregator.Publish(new ChapterDirectionEndEvent());
        }
        else if (GameObject.FindWithTag("EndingScene") != null)
        {
            uFrameKernel.EventAggregator.Publish(new FinishEndingDirectionCommand());
        }
    }
}
