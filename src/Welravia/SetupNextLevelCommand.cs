/*
 * Declares a view-model command with no payload.
 */
using UnityEngine;
using uFrame;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
#region Commands and Events

public class SetupNextLevelCommand : ViewModelCommand
{
}

    #endregion
}
