/*
 * System service whose Setup only calls the base setup; it subscribes to no events and adds no
 * members.
 */
using uFrame.Kernel;
using UnityEngine.Advertisements;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class PromotionAndCrownEventServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}
