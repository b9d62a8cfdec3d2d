/*
 * Configures each character view model when its SetupObject command runs. It marks the model as a
 * character, takes its movement speed from the dialogue database actor of the same name, and adds
 * its game object to the injected game manager's character collection unless it is already there.
 */
namespace Welravia
{    
    using UnityEngine;
    using uFrame.IOC;
    using PixelCrushers.DialogueSystem;

    public class BaseCharacterController : BaseCharacterControllerBase
    {
        [Inject("GameManager")]
        public GameManagerViewModel GameManager { get; set; }

        public override void SetupObject(BaseObjectViewModel baseObject , GameObject go)
        {
            base.SetupObject(baseObject, go);
 
            Debug.Log("[SetupObject]", go.gameObject);

            BaseCharacterViewModel character = baseObject as BaseCharacterViewModel;
            character.ObjectType = ObjectType.Character;

            // When no actor matches the name, speed falls back to 3; otherwise it is the actor's
            // Speed field.
            Actor data = DialogueManager.Instance.MasterDatabase.GetActor(character.Name);
            if (data == null) Debug.LogFormat("Could not find {0} in dialogue database : ", character.Name);
            character.MinMoveDistance = 0.35f;
            character.Speed = (data == null) ? 3f : data.LookupFloat("Speed");
            
            if (go != null && !GameManager.CharacterCollection.Contains(go)) 
            {
                GameManager.CharacterCollection.Add(go);
            }
        }
    }
}
