/*
 * Adds nothing to the base service: Setup only calls the base setup.
 */
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class AchievementService : AchievementServiceBase
    {
        public override void Setup()
        {
            base.Setup();
        }
    }
}
