/*
 * View base for characters that, once bound, follows the view model's Speed property and calls
 * SpeedChanged, which subclasses override. Two inspector flags decide whether that binding is made
 * and whether it fires only on a change.
 */
using uFrame.MVVM.Attributes;
using uFrame.MVVM.Bindings;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using UnityEngine.Serialization;

namespace Welravia
{
    /// <summary>
    /// Utilize as a base class for the BaseCharacter class, or override OnInitialize/OnBind/etc.
    /// </summary>
	public class BaseCharacterViewBase : BaseObjectView {
        /// <summary>
        /// FormerlySerializedAs keeps values saved under the old field name loading into this one.
        /// </summary>
        [SerializeField]
        [UFGroup("Speed")]
        [FormerlySerializedAs("_SpeedonlyWhenChanged")]
        [HideInInspector]
        protected bool _SpeedOnlyWhenChanged = false;
        [HideInInspector]
        [UFToggleGroup("Speed")]
        public bool _BindSpeed = true;


        public override string DefaultIdentifier
        {
            get { return base.DefaultIdentifier; }
        }

        public override System.Type ViewModelType
        {
            get
            {
                return typeof (BaseCharacterViewModel);
            }
        }

        /// <summary>
        /// This is a direct cast, so a view model of another type throws here instead of returning
        /// null.
        /// </summary>
        public BaseCharacterViewModel BaseCharacter
        {
            get
            {
                return ((BaseCharacterViewModel)(ViewModelObject));
            }
        }

        public override void Bind ()
        {
             base.Bind ();
             // With _BindSpeed off, this binding never calls SpeedChanged.
             if (_BindSpeed)
                 ViewBindings.BindProperty(this, BaseCharacter.SpeedProperty,SpeedChanged,_SpeedOnlyWhenChanged);
        }
        public virtual void SpeedChanged (float arg1) {

		}
	}


}
