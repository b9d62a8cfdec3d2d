/*
 * Holds the game manager's state for GameManagerController: the current status and two lists of
 * scene objects, one for characters and one for items, all created in Bind.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using uFrame.Kernel;
    using uFrame.MVVM.ViewModels;
    using UnityEngine;

    public partial class GameManagerViewModelBase : ViewModel
    {
        /// <summary>
        /// GameStatus reads and writes this field's Value, so using GameStatus before Bind has
        /// created it throws NullReferenceException.
        /// </summary>
        private P<GameStatus> _GameStatusProperty;

        private ObservableCollection<GameObject> _CharacterCollection;

        private ObservableCollection<GameObject> _ItemCollection;

        public GameManagerViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// Builds fresh state on every call, so a second Bind drops the earlier status holder and
        /// replaces both collections with empty ones.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _GameStatusProperty = new P<GameStatus>(this, "GameStatus");
            _CharacterCollection = new ObservableCollection<GameObject>();
            _ItemCollection = new ObservableCollection<GameObject>();
        }

        public virtual P<GameStatus> GameStatusProperty
        {
            get
            {
                return _GameStatusProperty;
            }
            set
            {
                _GameStatusProperty = value;
            }
        }

        public virtual GameStatus GameStatus
        {
            get
            {
                return GameStatusProperty.Value;
            }
            set
            {
                GameStatusProperty.Value = value;
            }
        }

        public virtual ObservableCollection<GameObject> CharacterCollection
        {
            get
            {
                return _CharacterCollection;
            }
            set
            {
                _CharacterCollection = value;
            }
        }

        /// <summary>
        /// The controller removes from this list for every CollectionType that is not Character.
        /// </summary>
        public virtual ObservableCollection<GameObject> ItemCollection
        {
            get
            {
                return _ItemCollection;
            }
            set
            {
                _ItemCollection = value;
            }
        }
    }

    /// <summary>
    /// Adds nothing to the base; the controller creates it with the event aggregator.
    /// </summary>
    public class GameManagerViewModel : GameManagerViewModelBase
    {
        public GameManagerViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }
}
