/*
 * Starts a Touch minigame with its number from parameter 0 and its timer from parameter 1, each
 * falling back to 0. The game status is not changed.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using System;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using UnityEngine.Experimental.Rendering;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandTouchMinigame : MMSequencerCommand
    {
        public void Start()
        {
            Publish(new StartMinigameCommand
            {
                MinigameCategory = MinigameCategory.Touch,
                MinigameNumber = GetParameterAsInt(0, 0),
                Timer = GetParameterAsFloat(1, 0)
            });

            // Keeps the command open until a FinishMinigameCommand arrives, and finishing only
            // calls Stop. The subscription is disposed with the command.
            this.OnEvent<FinishMinigameCommand>()
                .Subscribe(_ => {
                    FinishMinigame();
                })
                .DisposeWith(this);
        }

        private void FinishMinigame()
        {
            Stop();
        }
    }
}
