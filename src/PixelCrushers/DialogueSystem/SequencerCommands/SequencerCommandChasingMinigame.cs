/*
 * Switches game status to Minigame and starts Chase minigame number parameter 0, then keeps the
 * sequencer command open.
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
    public class SequencerCommandChasingMinigame: MMSequencerCommand
    {
        public void Start()
        {
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });
            Publish(new StartMinigameCommand { MinigameCategory = MinigameCategory.Chase, MinigameNumber = GetParameterAsInt(0) });


            // Waits for a FinishMinigameCommand, then restores the previous status before Stop.
            // DisposeWith ties the subscription to this command's lifetime.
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
