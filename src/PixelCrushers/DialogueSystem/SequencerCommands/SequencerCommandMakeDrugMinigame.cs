/*
 * Switches game status to Minigame and starts a MakeDrug minigame with parameter 0 as its number
 * and parameter 1 as its timer.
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
    public class SequencerCommandMakeDrugMinigame: MMSequencerCommand
    {
        public void Start()
        {
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });

            Publish(new StartMinigameCommand { MinigameCategory = MinigameCategory.MakeDrug, Timer = GetParameterAsFloat(1), MinigameNumber = GetParameterAsInt(0) });

            // The command stays open until a FinishMinigameCommand arrives. FinishMinigame then
            // publishes the return to the previous status before calling Stop. The subscription is
            // disposed with the command.
            this.OnEvent<FinishMinigameCommand>()
                .Subscribe(_ => {
                    FinishMinigame();
                })
                .DisposeWith(this);
        }

        private void FinishMinigame()
        {
            Publish(new GameStatusChangeToPrevStatusCommand { });
            Stop();
        }
    }
}
