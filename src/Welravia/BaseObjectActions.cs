/*
 * Declares four view-model command types for objects. Three carry one value, either an object
 * status or a GameObject, through a plain get/set property, and the refresh command has no
 * payload. All of them derive from ViewModelCommand, so they can be published through the uFrame
 * command path.
 */
using UnityEngine;
using uFrame;
using uFrame.MVVM;
using UniRx;
using uFrame.MVVM.ViewModels;

namespace Welravia
{
#region Commands and Events

public class SetObjectStatusCommand : ViewModelCommand
{
    ObjectStatus _Argument;

    public ObjectStatus Argument
    {
        get
        {
            return _Argument;
        }
        set
        {
            _Argument = value;
        }
    }
}

public class SetupObjectCommand : ViewModelCommand
{
    GameObject _Argument;

    public GameObject Argument
    {
        get
        {
            return _Argument;
        }
        set
        {
            _Argument = value;
        }
    }
}

public class RefreshCommand : ViewModelCommand
{
}

public class SetObjectStatusWithEffectCommand : ViewModelCommand
{
    ObjectStatus _Argument;

    public ObjectStatus Argument
    {
        get
        {
            return _Argument;
        }
        set
        {
            _Argument = value;
        }
    }
}

#endregion
}
