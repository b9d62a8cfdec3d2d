using System.Collections;
using IsoTools;
using UniRx;
using UnityEngine;
using uFrame.Kernel;

namespace Welravia
{
    /// <summary>
    /// A world object's view: once bound it is in use and sends SetupObject with its GameObject;
    /// it hears the game status turn Normal or Event.
    /// </summary>
    public class BaseObjectView : BaseObjectViewBase
    {
        /// <summary>
        /// True for objects that a service creates and pools; ResetObject then keeps them.
        /// </summary>
        protected bool _isObjectPoolObj;

        public virtual bool isObjectInUse { get; set; }

        public IsoObject IsoObject { get; private set; }

        public virtual void Awake()
        {
            IsoObject = GetComponent<IsoObject>();
            AssignTriggerVariable();
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public override void AfterBind()
        {
            base.AfterBind();
            OnEvent<GameStatusChangedEvent>().Where(e => e.Status == GameStatus.Normal).Subscribe(OnGameStatusNormalChanged).DisposeWith(this);
            OnEvent<GameStatusChangedEvent>().Where(e => e.Status == GameStatus.Event).Subscribe(OnGameStatusEventChanged).DisposeWith(this);
            isObjectInUse = true;
            ExecuteSetupObject(gameObject);
            SetupViewComponent();
        }

        public override void ObjectStatusChanged(ObjectStatus arg1)
        {
            Debug.Log($"ObjectStatusChanged : {arg1}", gameObject);
        }

        /// <summary>
        /// Finds the view components on the children; runs in Awake.
        /// </summary>
        protected virtual void AssignTriggerVariable()
        {
        }

        /// <summary>
        /// Sets up the view components once the object is set up.
        /// </summary>
        protected virtual void SetupViewComponent()
        {
        }

        public virtual void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
        }

        public virtual void ResetObject()
        {
        }

        public virtual IEnumerator FadeIn(float duration = 1.5f)
        {
            yield break;
        }

        public virtual IEnumerator FadeOut(bool dontDestroy = false, float duration = 1.5f)
        {
            yield break;
        }

        public virtual void SetVisible(bool visible)
        {
        }
    }
}
