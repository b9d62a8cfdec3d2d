/*
 * Marks every event tile as a trigger when it is set up, once the parent setup has run.
 */
namespace Welravia
{
    using UnityEngine;

    public class BaseEventTileController : BaseEventTileControllerBase
    {
        public override void SetupObject(BaseObjectViewModel baseObject, GameObject go)
        {
            base.SetupObject(baseObject, go);

            baseObject.ObjectType = ObjectType.Trigger;
        }
    }
}
