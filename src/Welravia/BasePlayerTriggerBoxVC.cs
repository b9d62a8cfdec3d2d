using UnityEngine;
using uFrame;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.ViewModels;
using DG.Tweening;

namespace Welravia
{
    /// <summary>
    /// Base player trigger box vc.
    /// </summary>
    public class BasePlayerTriggerBoxVC : BasePlayerTriggerBoxVCBase
    {
        /// <summary>
        /// The trigger box offset info.
        /// </summary>
        public TriggerBoxOffsetInfo[] triggerBoxOffsetInfos;

        /// <summary>
        /// The box collider 2d.
        /// </summary>
        [HideInInspector]
        public BoxCollider2D boxCollider2D;

        bool _isInitialized;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            // Adds a BoxCollider2D when there is none, so the trigger box always has a collider.
            boxCollider2D = transform.GetOrAddComponent<BoxCollider2D>();
            View = transform.GetComponentInParent<BasePlayerView>();
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public void Initialize()
        {
            // Only sets the flag; calling this more than once does nothing more.
            if (_isInitialized == false)
            {
                _isInitialized = true;
            }
        }
    }
}
