/*
 * Setup subscribes to UIDepthChangedEvent and forwards each event to a virtual handler that is
 * empty here and meant for subclasses to override.
 */
using System;
using uFrame.Kernel;
using UniRx;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Welravia
{
    public class DeviceKeyControlServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            OnEvent<UIDepthChangedEvent>().Subscribe(UIDepthChangedEventHandler);
        }

        public virtual void UIDepthChangedEventHandler(UIDepthChangedEvent data)
        {
        }
    }
}
