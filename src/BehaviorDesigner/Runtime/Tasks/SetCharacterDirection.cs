/*
 * Two Behavior Designer actions that turn a character to face one of eight neighbouring
 * directions. Each one gets a GameObject, either from a shared variable or by name through
 * MMTools.GetObject. It then finds a CharacterAutoAction on that object, one of its children or
 * one of its ancestors, and passes SetDirection a world point offset one step from the object's
 * position. OnAwake only logs an out-of-range index. OnUpdate finishes in one tick: Success, or
 * Failure when the object or the component is missing.
 */
using UnityEngine;

using Welravia;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Welravia/Action")]
    [TaskDescription("Sets direction of target")]
    public class SetCharacterDirection : Action
    {
        public SharedGameObject target;

        /// <summary>
        /// Index from 0 to 7 that picks the facing offset. OnUpdate reads the value on every run,
        /// so a changed shared value takes effect the next time the task runs.
        /// </summary>
        public SharedInt directionIndex;

        public override void OnAwake()
        {
            // Runs once when the task wakes, so it checks only the value held at that moment.
            // Nothing is blocked here, and OnUpdate still runs with whatever index is set.
            if (directionIndex.Value < 0 || directionIndex.Value > 7)
            {
                Debug.LogError("wrong direction input : " + directionIndex);
                Debug.Log("CharacterDirection End");
            }
        }

        public override TaskStatus OnUpdate()
        {
            // IsNone is true when the shared variable is left as none in the tree, so there is no
            // object to turn.
            if (target.IsNone)
            {
                Debug.LogError("character not exist : " + target);
                Debug.Log("CharacterDirection End");
                return TaskStatus.Failure;
            }
            // GetComponentInChildren checks the target itself first, then its children. The parent
            // chain, which again includes the target, is searched only if that finds nothing.
            CharacterAutoAction characterAutoAction = target.Value.GetComponentInChildren<CharacterAutoAction>();
            if (characterAutoAction == null)
            {
                characterAutoAction = target.Value.GetComponentInParent<CharacterAutoAction>();
                if (characterAutoAction == null)
                {
                    Debug.LogError("no CharacterAutoAction component : " + target.Value.name);
                    Debug.Log("CharacterDirection End");
                    return TaskStatus.Failure;
                }
            }

            Vector2 movePosOffset = Vector2.zero;
            // Indices step around from down through left, up and right. Diagonals are not
            // normalised: 3 gives (-1, 1), so a target at (2, 5, 0) faces (1, 6, 0). Any other
            // value keeps the zero offset, and SetDirection receives the target's own position.
            switch (directionIndex.Value)
            {
                case 0:
                    movePosOffset = Vector2.down;
                    break;
                case 1:
                    movePosOffset = Vector2.down + Vector2.left;
                    break;
                case 2:
                    movePosOffset = Vector2.left;
                    break;
                case 3:
                    movePosOffset = Vector2.left + Vector2.up;
                    break;
                case 4:
                    movePosOffset = Vector2.up;
                    break;
                case 5:
                    movePosOffset = Vector2.up + Vector2.right;
                    break;
                case 6:
                    movePosOffset = Vector2.right;
                    break;
                case 7:
                    movePosOffset = Vector2.right + Vector2.down;
                    break;
            }
            // Casting to Vector3 gives the offset a z of 0, so the facing point keeps the target's
            // depth.
            characterAutoAction.SetDirection(target.Value.transform.position + (Vector3)movePosOffset);

            return TaskStatus.Success;
        }
    }

    [TaskCategory("Welravia/Action")]
    [TaskDescription("finds target by name and sets direction of target")]
    public class SetCharacterDirectionByName : Action
    {
        /// <summary>
        /// Name passed to MMTools.GetObject under ObjectType.Character. The lookup is done again on
        /// every run and is not cached.
        /// </summary>
        public SharedString targetName;

        public SharedInt directionIndex;

        public override void OnAwake()
        {
            if (directionIndex.Value < 0 || directionIndex.Value > 7)
            {
                Debug.LogError("wrong direction input : " + directionIndex);
                Debug.Log("CharacterDirection End");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (targetName.IsNone)
            {
                Debug.LogError("character not exist : " + targetName.Value);
                Debug.Log("CharacterDirection End");
                return TaskStatus.Failure;
            }
            // A null result ends the task with Failure before any component search.
            var _targetObj = MMTools.GetObject(ObjectType.Character, targetName.Value);
            if (_targetObj == null)
            {
                Debug.LogError("character not exist : " + targetName.Value);
                Debug.Log("CharacterDirection End");
                return TaskStatus.Failure;
            }

            CharacterAutoAction characterAutoAction = _targetObj.GetComponentInChildren<CharacterAutoAction>();
            if (characterAutoAction == null)
            {
                characterAutoAction = _targetObj.GetComponentInParent<CharacterAutoAction>();
                if (characterAutoAction == null)
                {
                    Debug.LogError("no CharacterAutoAction component : " + _targetObj.name);
                    Debug.Log("CharacterDirection End");
                    return TaskStatus.Failure;
                }
            }

            Vector2 movePosOffset = Vector2.zero;
            // Same index-to-offset mapping as SetCharacterDirection, held as a separate copy, so
            // editing one switch leaves the other unchanged.
            switch (directionIndex.Value)
            {
                case 0:
                    movePosOffset = Vector2.down;
                    break;
                case 1:
                    movePosOffset = Vector2.down + Vector2.left;
                    break;
                case 2:
                    movePosOffset = Vector2.left;
                    break;
                case 3:
                    movePosOffset = Vector2.left + Vector2.up;
                    break;
                case 4:
                    movePosOffset = Vector2.up;
                    break;
                case 5:
                    movePosOffset = Vector2.up + Vector2.right;
                    break;
                case 6:
                    movePosOffset = Vector2.right;
                    break;
                case 7:
                    movePosOffset = Vector2.right + Vector2.down;
                    break;
            }
            characterAutoAction.SetDirection(_targetObj.transform.position + (Vector3)movePosOffset);

            return TaskStatus.Success;
        }
    }
}
