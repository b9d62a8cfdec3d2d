/*
 * Holds the message layer and piece view models and the controller that shows system messages on
 * them. Each layer view model is registered with the injected manager when it is initialized. Each
 * ShowSystemMessageCommand then goes to every registered layer, where an idle piece is taken or a
 * new one is appended. The piece's text is written once its canvas group is present, and a delayed
 * fade to zero alpha makes the piece idle again.
 */
namespace Welravia
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using DG.Tweening;
    using TMPro;
    using uFrame.IOC;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.ViewModels;
    using UniRx;
    using UnityEngine;

    /// <summary>
    /// One message on the message layer: its text and canvas group (set by its view when it starts)
    /// and whether it shows.
    /// </summary>
    public partial class GameMessagePieceViewModelBase : ViewModel
    {
        /// <summary>
        /// The controller never assigns this; WriteMessage writes into its text, so it must be set
        /// by the time MessageCanvasGroup is.
        /// </summary>
        private P<TextMeshProUGUI> _TextMessageProperty;

        /// <summary>
        /// Null on a fresh piece; ShowSystemMessage tests it to choose between writing at once and
        /// waiting for it to be set.
        /// </summary>
        private P<CanvasGroup> _MessageCanvasGroupProperty;

        /// <summary>
        /// True from the moment a message is given to the piece until its fade completes; only
        /// pieces with false here are reused.
        /// </summary>
        private P<bool> _IsActiveProperty;

        public GameMessagePieceViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        /// <summary>
        /// Creates each property object under its name. Until this runs, the backing fields are
        /// null and every accessor below throws NullReferenceException, so Bind must come before
        /// any use.
        /// </summary>
        public override void Bind()
        {
            base.Bind();
            _TextMessageProperty = new P<TextMeshProUGUI>(this, "TextMessage");
            _MessageCanvasGroupProperty = new P<CanvasGroup>(this, "MessageCanvasGroup");
            _IsActiveProperty = new P<bool>(this, "IsActive");
        }

        public virtual P<TextMeshProUGUI> TextMessageProperty
        {
            get
            {
                return _TextMessageProperty;
            }
            set
            {
                _TextMessageProperty = value;
            }
        }

        public virtual P<CanvasGroup> MessageCanvasGroupProperty
        {
            get
            {
                return _MessageCanvasGroupProperty;
            }
            set
            {
                _MessageCanvasGroupProperty = value;
            }
        }

        public virtual P<bool> IsActiveProperty
        {
            get
            {
                return _IsActiveProperty;
            }
            set
            {
                _IsActiveProperty = value;
            }
        }

        public virtual TextMeshProUGUI TextMessage
        {
            get
            {
                return TextMessageProperty.Value;
            }
            set
            {
                TextMessageProperty.Value = value;
            }
        }

        public virtual CanvasGroup MessageCanvasGroup
        {
            get
            {
                return MessageCanvasGroupProperty.Value;
            }
            set
            {
                MessageCanvasGroupProperty.Value = value;
            }
        }

        public virtual bool IsActive
        {
            get
            {
                return IsActiveProperty.Value;
            }
            set
            {
                IsActiveProperty.Value = value;
            }
        }
    }

    public class GameMessagePieceViewModel : GameMessagePieceViewModelBase
    {
        public GameMessagePieceViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// The message layer: its message pieces.
    /// </summary>
    public partial class GameMessageUIViewModelBase : BaseUIViewModel
    {
        private ObservableCollection<GameMessagePieceViewModel> _MessagePieces;

        public GameMessageUIViewModelBase(IEventAggregator aggregator) : base(aggregator)
        {
        }

        public override void Bind()
        {
            base.Bind();
            // Each Bind starts a new empty collection, so pieces added before a later Bind are no
            // longer listed.
            _MessagePieces = new ObservableCollection<GameMessagePieceViewModel>();
        }

        public virtual ObservableCollection<GameMessagePieceViewModel> MessagePieces
        {
            get
            {
                return _MessagePieces;
            }
            set
            {
                _MessagePieces = value;
            }
        }
    }

    public class GameMessageUIViewModel : GameMessageUIViewModelBase
    {
        public GameMessageUIViewModel(IEventAggregator aggregator) : base(aggregator)
        {
        }
    }

    /// <summary>
    /// Shows each ShowSystemMessageCommand's message on every message layer, in a piece not in use
    /// (a new one when all are): the piece comes on top, stays a while, then fades and goes.
    /// </summary>
    public class GameMessageUIController : BaseUIController
    {
        /// <summary>
        /// This is the delay before the fade starts; with FadeTime at 1, a piece is busy for about
        /// 3 seconds after its text is written.
        /// </summary>
        public const float ShowTime = 2f;
        public const float FadeTime = 1f;

        [Inject("GameMessageUI")]
        public IViewModelManager<GameMessageUIViewModel> GameMessageUIViewModelManager { get; set; }

        public override ViewModel CreateEmpty()
        {
            return new GameMessageUIViewModel(EventAggregator);
        }

        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            // Registers every message layer so that the handler in Setup reaches it; a layer
            // initialized later gets only the messages that come after.
            GameMessageUIViewModelManager.Add(viewModel);
        }

        public override void Setup()
        {
            base.Setup();
            OnEvent<ShowSystemMessageCommand>().Subscribe(command =>
            {
                // ToList walks a copy, so a layer added to the manager during the loop neither
                // breaks the loop nor gets this message.
                foreach (var viewModel in GameMessageUIViewModelManager.ViewModels.ToList()) ShowSystemMessage(viewModel, command.Message);
            });
        }

        /// <summary>
        /// A new piece gets its text once its view has started and handed over its text and canvas
        /// group (the group last).
        /// </summary>
        public virtual void ShowSystemMessage(GameMessageUIViewModel viewModel, string message)
        {
            // Example: with piece A active and piece B idle, the message goes to B. A second
            // message that arrives before either fade ends finds no idle piece and appends a new
            // piece C.
            var piece = viewModel.MessagePieces.FirstOrDefault(p => !p.IsActive);
            if (piece == null) viewModel.MessagePieces.Add(piece = new GameMessagePieceViewModel(EventAggregator));
            // Marked active before any wait, so a further message in the meantime cannot pick this
            // same piece.
            piece.IsActive = true;
            if (piece.MessageCanvasGroup != null) WriteMessage(piece, message);
            else piece.MessageCanvasGroupProperty.Subscribe(_ => WriteMessage(piece, message));
        }

        void WriteMessage(GameMessagePieceViewModel piece, string message)
        {
            piece.TextMessage.text = message;
            // Alpha goes back to 1 because a reused piece ended its last fade at 0.
            piece.MessageCanvasGroup.alpha = 1f;
            // IsActive is cleared only in OnComplete, so the piece becomes available again only
            // when the fade finishes.
            piece.MessageCanvasGroup.DOFade(0f, FadeTime).SetDelay(ShowTime).OnComplete(() => piece.IsActive = false);
        }
    }
}
