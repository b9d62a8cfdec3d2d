/*
 * Sequencer command that enables BehaviorTree components on an object found from parameter 0,
 * converted to an ObjectType, and parameter 1, the object name. It stops within the same Start
 * call, so the sequence never waits on it.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;
using System;
using Welravia;
using uFrame.Kernel;
using uFrame.MVVM;
using UniRx;
using UnityEngine.Experimental.Rendering;
using BehaviorDesigner.Runtime;

namespace PixelCrushers.DialogueSystem.SequencerCommands
{
    public class SequencerCommandActivateBehaviorTree : MMSequencerCommand
    {
        public void Start()
        {
            Debug.Log("ActivateBehaviorTree");
            var _type = MMTools.ConvertStringToEnum<ObjectType>(GetParameter(0));
            var _name = GetParameter(1);
            Debug.LogFormat("type : {0}, name : {1}", _type.ToString(), _name);

            // The exact name Minigame_FindPassword also publishes a FindPassword minigame start,
            // with parameter 2 as the password and parameter 3 as the number. The tree lookup
            // below still runs afterwards for that name.
            if (string.Equals(_name, "Minigame_FindPassword"))
            {
                Publish(new StartMinigameCommand
                {
                    Password = GetParameter(2),
                    MinigameNumber = GetParameterAsInt(3),
                    MinigameCategory = MinigameCategory.FindPassword
                });
            }


            var _target = MMTools.GetObject(_type, _name);
            if (_target != null)
            {
                // GetComponents searches only this object, not its children. A missing target is
                // only logged, and Stop is reached on both paths.
                var _comp = _target.GetComponents<BehaviorTree>();
                foreach (var _c in _comp)
                    _c.enabled = true;
            }
            else
                Debug.Log("Cant find target");
            Debug.Log("ActivateBehaviorTree End");
            Stop();
        }
    }
}
