/*
 * Finds the BaseEventTileTriggerBoxVC on the TriggerBox child and initializes it during
 * view-component setup, so AssignTriggerVariable has to run before SetupViewComponent.
 */
using UnityEngine.Events;
using UniRx;
using UnityEngine;
using uFrame.MVVM.Attributes;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;

namespace Welravia
{
	/// <summary>
	/// Utilize as a default class for the BaseEventTile class.
	/// </summary>
	public class BaseEventTileView : BaseEventTileViewBase {
        private BaseEventTileTriggerBoxVC _baseEventTileTriggerBoxVC;

        protected override void AssignTriggerVariable()
        {
            base.AssignTriggerVariable();
            // Needs a child named TriggerBox; without one, transform.Find returns null and
            // GetComponent throws.
            _baseEventTileTriggerBoxVC = transform.Find("TriggerBox").GetComponent<BaseEventTileTriggerBoxVC>();
        }

        protected override void SetupViewComponent()
        {
            base.SetupViewComponent();
            _baseEventTileTriggerBoxVC.Initialize();
        }
    }
}
