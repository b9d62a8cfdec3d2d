/*
 * Declares a view-model command whose only payload is a FellowName, exposed through a plain
 * get/set property.
 */
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia
{

    #region Commands and Events

    public class SetPlayerCharacterTypeCommand : ViewModelCommand
    {
        FellowName _CharacterType;

        public FellowName CharacterType
        {
            get { return _CharacterType; }
            set { _CharacterType = value; }
        }
    }


    #endregion
}
