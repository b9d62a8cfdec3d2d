/*
 * Both overrides only call the base implementation, so view-model setup and bindings behave
 * exactly as in SubMainMenuScreenViewBase.
 */
namespace Welravia
{
    using GameDataEditor;
    using UnityEngine.UI;
    using TMPro;
    using UnityEngine;
    using PixelCrushers.DialogueSystem;
    using uFrame.MVVM.ViewModels;

    public class SubMainMenuScreenView : SubMainMenuScreenViewBase
    {   
        protected override void InitializeViewModel(ViewModel model)
        {
            base.InitializeViewModel(model);
        }        

        public override void Bind()
        {
            base.Bind();
        }        
    }
}
