/*
 * Takes no parameters. It switches to Minigame status, starts the Runaway minigame and logs when
 * it starts and ends.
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
    public class SequencerCommandRunawayMinigame: MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("Start RunawayMinigame");
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });

            Publish(new StartMinigameCommand {MinigameCategory = MinigameCategory.Runaway});

            // The command stays open until a FinishMinigameCommand arrives. The previous status is
            // restored before Stop, and the subscription is disposed with the command.
            this.OnEvent<FinishMinigameCommand>()
                .Subscribe(_ =>
                {
                    FinishMinigame();
                })
                .DisposeWith(this);
        }

        private void FinishMinigame()
        {
            Publish(new GameStatusChangeToPrevStatusCommand { });
            Debug.Log("RunawayMinigame End");
            Stop();
        }
    }
}
