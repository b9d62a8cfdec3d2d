/*
 * Starts a FindPassword minigame with parameter 0 as its number and parameter 1 as its password,
 * and leaves the game status unchanged.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using UnityEngine.Experimental.Rendering;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandFindPasswordMinigame : MMSequencerCommand
    {
        public void Start()
        {
            Publish(new StartMinigameCommand
            {
                Password = GetParameter(1),
                MinigameNumber = GetParameterAsInt(0),
                MinigameCategory = MinigameCategory.FindPassword
            });
            // Stop is stored in a static callback, so the command ends when that callback fires. A
            // later run replaces the stored delegate.
            FindPasswordMinigameUIView.OnStartButtonClickCallback = Stop;
        }
    }
}
