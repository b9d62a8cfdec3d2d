/*
 * Extends the character controller for player view models. On top of the character registration
 * done by its parent chain, each player is added to a manager injected as BasePlayer. Its
 * SetPlayerCharacterType and SetObjectStatusWithEffect commands are routed to handlers here. The
 * handlers downcast the sender with as and call virtual methods that are empty at this level,
 * leaving the real behaviour to overrides. Removal from the manager happens after the parent
 * disposal.
 */
namespace Welravia
{
    using System;
    using System.Collections.Generic;
    using uFrame.Kernel;
    using uFrame.MVVM;
    using uFrame.MVVM.Services;
    using uFrame.MVVM.ViewModels;
    using uFrame.IOC;

    public class BasePlayerControllerBase : BaseCharacterController
    {
        
        private IViewModelManager<BasePlayerViewModel> _BasePlayerViewModelManager;
    
        public BasePlayerControllerBase()
        {
        }
    
        [Inject("BasePlayer")]
        public IViewModelManager<BasePlayerViewModel> BasePlayerViewModelManager
        {
            get
            {
                return _BasePlayerViewModelManager;
            }
            set
            {
                _BasePlayerViewModelManager = value;
            }
        }
        
        public IEnumerable<BasePlayerViewModel> BasePlayerViewModels
        {
            get
            {
                return this.BasePlayerViewModelManager.ViewModels;
            }
        }        
    
        /// <summary>
        /// Initialize controller properties. (e.g. Injections, Publish/Subscribe to events, etc)
        /// </summary>
        public override void Setup()
        {
            base.Setup();
        }
    
        /// <summary>
        /// Initialize a view-model after it has been resolved.
        /// </summary>
        public override void Initialize(ViewModel viewModel)
        {
            base.Initialize(viewModel);
            this.InitializeBasePlayer(((BasePlayerViewModel)(viewModel)));
        }
    
        /// <summary>
        /// Create a  view-model.
        /// </summary>
        public virtual BasePlayerViewModel CreateBasePlayer()
        {
            return ((BasePlayerViewModel)(this.Create(System.Guid.NewGuid().ToString())));
        }
    
        public override ViewModel CreateEmpty()
        {
            // Overriding CreateEmpty again makes this controller build players, not plain
            // characters.
            return new BasePlayerViewModel(this.EventAggregator);
        }
    
        public virtual void InitializeBasePlayer(BasePlayerViewModel viewModel)
        {
            // Assigning Action replaces any handler set earlier for these two commands.
            viewModel.SetPlayerCharacterType.Action = this.SetPlayerCharacterTypeHandler;
            viewModel.SetObjectStatusWithEffect.Action = this.SetObjectStatusWithEffectHandler;
            BasePlayerViewModelManager.Add(viewModel);
        }
    
        /// <summary>
        /// Dispose the view-model.
        /// </summary>
        public override void DisposingViewModel(ViewModel viewModel)
        {
            base.DisposingViewModel(viewModel);
            ((IViewModelManager)(this.BasePlayerViewModelManager)).Remove(viewModel);
        }
        
        public virtual void SetPlayerCharacterTypeHandler(SetPlayerCharacterTypeCommand command)
        {
            // Unlike the other handlers, this one passes the whole command rather than its
            // Argument, so the override reads what it needs from the command itself.
            this.SetPlayerCharacterType(command.Sender as BasePlayerViewModel, command);
        }
        
        public virtual void SetObjectStatusWithEffectHandler(SetObjectStatusWithEffectCommand command)
        {
            // A sender that is not a BasePlayerViewModel arrives as null. The status carried by
            // the command is passed on as arg.
            this.SetObjectStatusWithEffect(command.Sender as BasePlayerViewModel, command.Argument);
        }
        
        public virtual void SetPlayerCharacterType(BasePlayerViewModel viewModel, SetPlayerCharacterTypeCommand arg)
        {
        }
        
        public virtual void SetObjectStatusWithEffect(BasePlayerViewModel viewModel, ObjectStatus arg)
        {
        }
    }
}
