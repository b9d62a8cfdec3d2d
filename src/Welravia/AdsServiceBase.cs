/*
 * Routes every published RequestAdsCommand to a virtual handler, empty here, that subclasses
 * override to act on ad requests.
 */
using System;
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    public class AdsServiceBase : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            OnEvent<RequestAdsCommand>().Subscribe(RequestAdsCommandHandler);
        }

        public virtual void RequestAdsCommandHandler(RequestAdsCommand data)
        {
        }
    }
}
