/*
 * Completes item setup after the parent setup has run. If the item's name matches a dialogue
 * database actor, the item takes its object type and status from that actor's ObjectType and
 * Status fields. A non-null game object is added to the game manager's item collection unless it
 * is already there.
 */
namespace Welravia
{   
    using System;
    using UnityEngine;
    using uFrame.IOC;
    using PixelCrushers.DialogueSystem;

    public class BaseItemController : BaseItemControllerBase
    {
        [Inject("GameManager")]
        public GameManagerViewModel GameManager { get; set; }

        public override void SetObjectStatus(BaseObjectViewModel baseObject, ObjectStatus status)
        {
            base.SetObjectStatus(baseObject, status);

            // Stores the requested status on the view model after the parent handler has run.
            baseObject.ObjectStatus = status;
        }

        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);

            BaseItemViewModel item = baseObject as BaseItemViewModel;

            Actor data = DialogueManager.MasterDatabase.GetActor(item.Name);
            if (data != null)
            {
                item.ObjectType = MMTools.ConvertStringToEnum<ObjectType>(DialogueLua.GetActorField(item.Name, "ObjectType").AsString);
                item.ObjectStatus = MMTools.ConvertStringToEnum<ObjectStatus>(DialogueLua.GetActorField(item.Name, "Status").AsString);
            }

            if (go != null && !GameManager.ItemCollection.Contains(go))
            {
                GameManager.ItemCollection.Add(go);
            }
        }
    }
}
