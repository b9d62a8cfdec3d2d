using UnityEngine;

namespace Welravia
{
    public class BasePlayerView : BasePlayerViewBase
    {
        /// <summary>
        /// The gossip starts hearing events once the player is in use.
        /// </summary>
        public override bool isObjectInUse
        {
            get { return base.isObjectInUse; }
            set
            {
                base.isObjectInUse = value;
                if (value) BasePlayerGossipVC.Initialize();
            }
        }

        public override void CharacterTypeChanged(FellowName arg1)
        {
            Debug.Log($"CharacterTypeChanged : {arg1}", gameObject);
            // The body follows the character, with that character's status record.
            if (arg1 != FellowName.None) SetupCharacter(arg1 + "_Normal");
        }
    }
}
