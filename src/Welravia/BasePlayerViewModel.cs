/*
 * Generated player view model adding a character type, two control-blocking flags and two command
 * signals to the character model. Bind creates them after the base character and object members,
 * and the plain properties go through each P<T>'s Value. IsControllable and NameInDB are computed
 * on every read from other properties and have no observable property of their own, so bindings
 * cannot watch them directly.
 */
namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public partial class BasePlayerViewModelBase : BaseCharacterViewModel
    {
        private P<FellowName> _CharacterTypeProperty;

        private P<bool> _BlockControlProperty;

        private P<bool> _ForceBlockControlProperty;

        private Signal<SetPlayerCharacterTypeCommand> _SetPlayerCharacterType;

        private Signal<SetObjectStatusWithEffectCommand> _SetObjectStatusWithEffect;

        public BasePlayerViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // BasePlayerView overrides CharacterTypeChanged for this value, and
            // BasePlayerController sets it from the Player actor's field during setup.
            _CharacterTypeProperty = new P<FellowName>(this, "CharacterType");
            _BlockControlProperty = new P<bool>(this, "BlockControl");
            _ForceBlockControlProperty = new P<bool>(this, "ForceBlockControl");
            // BasePlayerController sends on this signal during setup when the level settings name
            // a character. Its handler sets CharacterType, updates the Player actor field and
            // publishes PlayerCharacterChangedEvent.
            _SetPlayerCharacterType = new Signal<SetPlayerCharacterTypeCommand>(this);
            _SetObjectStatusWithEffect = new Signal<SetObjectStatusWithEffectCommand>(this);
        }

        public virtual P<FellowName> CharacterTypeProperty
        {
            get
            {
                return _CharacterTypeProperty;
            }
            set
            {
                _CharacterTypeProperty = value;
            }
        }

        public virtual P<bool> BlockControlProperty
        {
            get
            {
                return _BlockControlProperty;
            }
            set
            {
                _BlockControlProperty = value;
            }
        }

        public virtual P<bool> ForceBlockControlProperty
        {
            get
            {
                return _ForceBlockControlProperty;
            }
            set
            {
                _ForceBlockControlProperty = value;
            }
        }

        public virtual FellowName CharacterType
        {
            get
            {
                return CharacterTypeProperty.Value;
            }
            set
            {
                CharacterTypeProperty.Value = value;
            }
        }

        public virtual bool BlockControl
        {
            get
            {
                return BlockControlProperty.Value;
            }
            set
            {
                BlockControlProperty.Value = value;
            }
        }

        public virtual bool ForceBlockControl
        {
            get
            {
                return ForceBlockControlProperty.Value;
            }
            set
            {
                ForceBlockControlProperty.Value = value;
            }
        }

        /// <summary>
        /// The player follows touches unless a block or a forced block is on.
        /// </summary>
        public virtual bool IsControllable
        {
            // Both flags must be false for a true result. For example, BlockControl=false and
            // ForceBlockControl=false give true, while either flag set to true gives false. It
            // throws before Bind, since the flags' P<bool> objects are still null.
            get
            {
                return !BlockControl && !ForceBlockControl;
            }
        }

        /// <summary>
        /// The player's actor name in the dialogue database.
        /// </summary>
        public virtual string NameInDB
        {
            // Returns Name unchanged on each read, so it follows Name and throws before Bind just
            // as Name does.
            get
            {
                return Name;
            }
        }

        public virtual Signal<SetPlayerCharacterTypeCommand> SetPlayerCharacterType
        {
            get
            {
                return _SetPlayerCharacterType;
            }
            set
            {
                _SetPlayerCharacterType = value;
            }
        }

        public virtual Signal<SetObjectStatusWithEffectCommand> SetObjectStatusWithEffect
        {
            get
            {
                return _SetObjectStatusWithEffect;
            }
            set
            {
                _SetObjectStatusWithEffect = value;
            }
        }
    }

    /// <summary>
    /// This is the concrete player view model that BasePlayerController casts the object model to
    /// in SetupObject.
    /// </summary>
    public class BasePlayerViewModel : BasePlayerViewModelBase
    {
        public BasePlayerViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
