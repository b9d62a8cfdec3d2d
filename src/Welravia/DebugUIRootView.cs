/*
 * Root debug view that adds one action to its generated base, showing or hiding the container of
 * debug buttons.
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
    public class DebugUIRootView : DebugUIRootViewBase {
        public GameObject DebugBtnContainer;

        /// <summary>
        /// Flips the object's own active flag, which is read independently of whether its parents
        /// are active.
        /// </summary>
        public void OnToggleDebugBtnContainer() => DebugBtnContainer.SetActive(!DebugBtnContainer.activeSelf);
    }
}
