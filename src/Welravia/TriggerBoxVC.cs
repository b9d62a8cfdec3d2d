using uFrame.MVVM.Views;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// A trigger box's collider offset for one body.
    /// </summary>
    [System.Serializable]
    public class TriggerBoxOffsetInfo
    {
    }

    /// <summary>
    /// An event tile's trigger box, on its "TriggerBox" child.
    /// </summary>
    public class BaseEventTileTriggerBoxVC : ViewComponent
    {
        public override void Awake()
        {
            base.Awake();
            View = transform.GetComponentInParent<BaseEventTileView>();
        }

        public void Initialize()
        {
            Debug.Log("[Initialize] " + View.name, gameObject);
        }
    }

    public class BaseItemTriggerBoxVC : ViewComponent
    {
    }

    public class BaseNPCTriggerBoxVC : ViewComponent
    {
    }

    public class BaseNPCAutoGossipTriggerBoxVC : ViewComponent
    {
    }
}
