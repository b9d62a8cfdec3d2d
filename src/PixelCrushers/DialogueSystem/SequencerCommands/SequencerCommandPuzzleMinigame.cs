/*
 * Switches game status to Minigame and starts a Puzzle minigame whose timer is parameter 0 and
 * whose goal is fixed at 1. No minigame number is set.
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
    public class SequencerCommandPuzzleMinigame : MMSequencerCommand
    {
        public void Start()
        {
            Publish(new GameStatusChangeCommand { NextStatus = GameStatus.Minigame });

            Publish(new StartMinigameCommand
            {
                MinigameCategory = MinigameCategory.Puzzle,
                Timer = GetParameterAsFloat(0),
                Goal = 1
            });

            // Waits for a FinishMinigameCommand. FinishMinigame restores the previous status first
            // and only then ends the command. DisposeWith ties the subscription to this command.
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
