/*
 * Switches to Minigame status and waits for a FinishMinigameCommand to restore the prior status
 * and stop. It publishes no StartMinigameCommand itself.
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
    public class SequencerCommandStartMinigame: MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("StartMinigame");
            // The subscription is made before the status change is published and lasts until the
            // command is disposed.
            this.OnEvent<FinishMinigameCommand>()
                .Subscribe(_ => {
                    FinishMinigame();
                })
                .DisposeWith(this);

            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });
        }

        private void FinishMinigame()
        {
            Publish(new GameStatusChangeToPrevStatusCommand { });
            Debug.Log("StartMinigame End");
            Stop();
        }

    }
}
