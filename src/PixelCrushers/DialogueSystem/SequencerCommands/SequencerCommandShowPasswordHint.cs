/*
 * Opens a password hint popup keyed by parameter 0, with parameter 1 as its hint type, and
 * finishes when the popup's close callback runs. For the Lock type, closing without a solved
 * password cancels the running conversation.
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
    public class SequencerCommandShowPasswordHint : MMSequencerCommand
    {
        /// <summary>
        /// Starts false for each command and is set only by a MinigameSuccessEvent received while a
        /// Lock popup is open.
        /// </summary>
        private bool _isPasswordSolved;

        private string _hintType;

        public void Start()
        {
            _hintType = GetParameter(1);
            Publish(new ShowPasswordMiniGamePopupCommand { 
                gdeKey = GetParameter(0), hintType = _hintType, CloseCallback = OnOk });
            if (string.Equals(_hintType, "Lock"))
            {
                this.OnEvent<MinigameSuccessEvent>().Subscribe(_ =>
                {
                    _isPasswordSolved = true;
                })
                .DisposeWith(this);
            }
        }

        private void OnOk()
        {
            Debug.Log("_isPasswordSolved : " + _isPasswordSolved);
            // The Lock comparison is exact and case-sensitive. Closing an unsolved Lock sets
            // IsConversationCanceled in Lua and stops the whole conversation, and every close path
            // still calls Stop.
            if (string.Equals(_hintType, "Lock") && !_isPasswordSolved)
            {
                DialogueLua.SetVariable ("IsConversationCanceled", true);
                DialogueManager.StopConversation ();
            }
            Stop();
        }
    }
}
