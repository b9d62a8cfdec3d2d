/*
 * Generated base view model for world objects, holding five observable properties and three
 * command signals. Bind creates every property and signal. Each plain property only reads or
 * writes the Value of its P<T>, and each signal property returns the stored Signal, so none of
 * them is usable until Bind has run. Derived view models call base.Bind first and then create
 * their own members in the same way. BaseObjectViewModel adds nothing and is the type the
 * character, item and event tile view models derive from.
 */
namespace Welravia
{
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    public partial class BaseObjectViewModelBase : ViewModel
    {
        private P<string> _NameProperty;

        private P<string> _LocalizedNameProperty;

        private P<bool> _IsUFrameBindingFinishedProperty;

        private P<ObjectStatus> _ObjectStatusProperty;

        private P<ObjectType> _ObjectTypeProperty;

        private Signal<SetObjectStatusCommand> _SetObjectStatus;

        private Signal<SetupObjectCommand> _SetupObject;

        private Signal<RefreshCommand> _Refresh;

        public BaseObjectViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            // Runs the ViewModel's own binding before these properties and signals are created.
            base.Bind();
            // Each string is the name of the public property its P<T> backs, such as "Name" for
            // Name.
            _NameProperty = new P<string>(this, "Name");
            _LocalizedNameProperty = new P<string>(this, "LocalizedName");
            _IsUFrameBindingFinishedProperty = new P<bool>(this, "IsUFrameBindingFinished");
            _ObjectStatusProperty = new P<ObjectStatus>(this, "ObjectStatus");
            _ObjectTypeProperty = new P<ObjectType>(this, "ObjectType");
            // Signals take only their owner. SetupObject is the command that BaseObjectView
            // executes with its GameObject in AfterBind, and that BasePlayerController.SetupObject
            // overrides.
            _SetObjectStatus = new Signal<SetObjectStatusCommand>(this);
            _SetupObject = new Signal<SetupObjectCommand>(this);
            _Refresh = new Signal<RefreshCommand>(this);
        }

        /// <summary>
        /// The setter replaces the whole P&lt;T&gt;, so bindings made on the old object no longer
        /// see values set through the new one; the same holds for every property-object setter
        /// here.
        /// </summary>
        public virtual P<string> NameProperty
        {
            get
            {
                return _NameProperty;
            }
            set
            {
                _NameProperty = value;
            }
        }

        public virtual P<string> LocalizedNameProperty
        {
            get
            {
                return _LocalizedNameProperty;
            }
            set
            {
                _LocalizedNameProperty = value;
            }
        }

        public virtual P<bool> IsUFrameBindingFinishedProperty
        {
            get
            {
                return _IsUFrameBindingFinishedProperty;
            }
            set
            {
                _IsUFrameBindingFinishedProperty = value;
            }
        }

        public virtual P<ObjectStatus> ObjectStatusProperty
        {
            get
            {
                return _ObjectStatusProperty;
            }
            set
            {
                _ObjectStatusProperty = value;
            }
        }

        public virtual P<ObjectType> ObjectTypeProperty
        {
            get
            {
                return _ObjectTypeProperty;
            }
            set
            {
                _ObjectTypeProperty = value;
            }
        }

        /// <summary>
        /// This goes through NameProperty.Value, so it throws with a null reference if Bind has not
        /// yet created the property.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return NameProperty.Value;
            }
            set
            {
                NameProperty.Value = value;
            }
        }

        public virtual string LocalizedName
        {
            get
            {
                return LocalizedNameProperty.Value;
            }
            set
            {
                LocalizedNameProperty.Value = value;
            }
        }

        public virtual bool IsUFrameBindingFinished
        {
            get
            {
                return IsUFrameBindingFinishedProperty.Value;
            }
            set
            {
                IsUFrameBindingFinishedProperty.Value = value;
            }
        }

        public virtual ObjectStatus ObjectStatus
        {
            get
            {
                return ObjectStatusProperty.Value;
            }
            set
            {
                ObjectStatusProperty.Value = value;
            }
        }

        public virtual ObjectType ObjectType
        {
            get
            {
                return ObjectTypeProperty.Value;
            }
            set
            {
                ObjectTypeProperty.Value = value;
            }
        }

        /// <summary>
        /// Replacing a Signal through this setter leaves anything attached to the old Signal on
        /// that old object; the other signal setters behave the same way.
        /// </summary>
        public virtual Signal<SetObjectStatusCommand> SetObjectStatus
        {
            get
            {
                return _SetObjectStatus;
            }
            set
            {
                _SetObjectStatus = value;
            }
        }

        public virtual Signal<SetupObjectCommand> SetupObject
        {
            get
            {
                return _SetupObject;
            }
            set
            {
                _SetupObject = value;
            }
        }

        public virtual Signal<RefreshCommand> Refresh
        {
            get
            {
                return _Refresh;
            }
            set
            {
                _Refresh = value;
            }
        }
    }

    /// <summary>
    /// This is the concrete world object view model that the other generated view models in this
    /// namespace derive from.
    /// </summary>
    public class BaseObjectViewModel : BaseObjectViewModelBase
    {
        public BaseObjectViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
