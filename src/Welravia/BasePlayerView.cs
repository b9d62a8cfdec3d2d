using UnityEngine;

namespace Welravia
{
    public class BasePlayerView : BasePlayerViewBase
    {
        public override void CharacterTypeChanged(FellowName arg1)
        {
            Debug.Log($"CharacterTypeChanged : {arg1}", gameObject);
        }
    }
}
