/*
 * Starts ReadLetter minigame number parameter 0, falling back to 0, without changing the game
 * status.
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
    public class SequencerCommandLetterMinigame : MMSequencerCommand
    {
        public void Start()
        {
            Publish(new StartMinigameCommand
            {
                MinigameNumber = GetParameterAsInt( 0, 0),
                MinigameCategory = MinigameCategory.ReadLetter,
            });

            // Keeps the sequencer command open until a FinishMinigameCommand arrives. The
            // subscription is disposed with the command, and finishing only calls Stop.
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
