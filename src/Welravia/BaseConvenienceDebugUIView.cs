/*
 * Declares an empty view class that adds nothing to its generated base, so all of its behaviour
 * comes from BaseConvenienceDebugUIViewBase.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.IOC;
using UniRx;
using uFrame.ECS;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.Commands;
using uFrame.MVVM.Events;
using uFrame.MVVM.Services;
using uFrame.MVVM.Views;
using UnityEngine.Serialization;
using uFrame.MVVM.ViewModels;
using uFrame.ECS.Models;
using System.Runtime.CompilerServices;
using uFrame.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

namespace Welravia {
    public class BaseConvenienceDebugUIView : BaseConvenienceDebugUIViewBase {
    }
}
