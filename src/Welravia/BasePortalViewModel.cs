/*
 * Holds a portal's state: its type, whether it is unlocked, the raw LevelParameter text, and the
 * list of next levels built from that text. It also holds a signal whose command asks for that
 * list to be rebuilt. The reactive properties and the signal are only created in Bind, and the
 * value properties read through them, so Bind has to run first.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;

    /// <summary>
    /// A level a portal can lead to, with the group it belongs to.
    /// </summary>
    public class NextLevelCollection
    {
        /// <summary>
        /// Holds one trimmed part of LevelParameter, for example "03_B".
        /// </summary>
        public string LevelName;
        public LevelGroup LevelGroup;
    }

    public partial class BasePortalViewModelBase : BaseObjectViewModel
    {
        private P<PortalType> _TypeProperty;

        private P<bool> _IsUnlockedProperty;

        private P<string> _LevelParameterProperty;

        /// <summary>
        /// Rebuilt on each SetupNextLevel: it is cleared, then gets one entry for each
        /// comma-separated part of LevelParameter, and stays empty when LevelParameter is null or
        /// empty.
        /// </summary>
        private ObservableCollection<NextLevelCollection> _NextLevelCollections;

        /// <summary>
        /// Carries the command the portal view sends after setup; the portal controller's
        /// SetupNextLevel answers it by refilling NextLevelCollections.
        /// </summary>
        private Signal<SetupNextLevelCommand> _SetupNextLevel;

        public BasePortalViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // All five fields start null and are created only here; Type, IsUnlocked and
            // LevelParameter dereference them, so reading those before Bind throws
            // NullReferenceException.
            _TypeProperty = new P<PortalType>(this, "Type");
            _IsUnlockedProperty = new P<bool>(this, "IsUnlocked");
            _LevelParameterProperty = new P<string>(this, "LevelParameter");
            _NextLevelCollections = new ObservableCollection<NextLevelCollection>();
            _SetupNextLevel = new Signal<SetupNextLevelCommand>(this);
        }

        public virtual P<PortalType> TypeProperty
        {
            get
            {
                return _TypeProperty;
            }
            set
            {
                _TypeProperty = value;
            }
        }

        public virtual P<bool> IsUnlockedProperty
        {
            get
            {
                return _IsUnlockedProperty;
            }
            set
            {
                _IsUnlockedProperty = value;
            }
        }

        public virtual P<string> LevelParameterProperty
        {
            get
            {
                return _LevelParameterProperty;
            }
            set
            {
                _LevelParameterProperty = value;
            }
        }

        public virtual PortalType Type
        {
            get
            {
                return TypeProperty.Value;
            }
            set
            {
                TypeProperty.Value = value;
            }
        }

        public virtual bool IsUnlocked
        {
            get
            {
                return IsUnlockedProperty.Value;
            }
            set
            {
                IsUnlockedProperty.Value = value;
            }
        }

        /// <summary>
        /// The setter only stores the text; NextLevelCollections changes only when SetupNextLevel
        /// runs and splits this value on ','.
        /// </summary>
        public virtual string LevelParameter
        {
            get
            {
                return LevelParameterProperty.Value;
            }
            set
            {
                LevelParameterProperty.Value = value;
            }
        }

        public virtual ObservableCollection<NextLevelCollection> NextLevelCollections
        {
            get
            {
                return _NextLevelCollections;
            }
            set
            {
                _NextLevelCollections = value;
            }
        }

        public virtual Signal<SetupNextLevelCommand> SetupNextLevel
        {
            get
            {
                return _SetupNextLevel;
            }
            set
            {
                _SetupNextLevel = value;
            }
        }
    }

    /// <summary>
    /// Concrete portal model the portal controller receives; it adds nothing to the base.
    /// </summary>
    public class BasePortalViewModel : BasePortalViewModelBase
    {
        public BasePortalViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
