/*
 * Five base view components, each with one virtual property that casts its owning view's
 * ViewModelObject to the view model type it expects. View must be assigned before the property is
 * read, or the read throws a NullReferenceException.
 */
namespace Welravia
{
    using uFrame.MVVM.Views;

    public class TriggerIconNewVCBase : ViewComponent
    {
        public virtual BaseObjectViewModel BaseObject
        {
            get
            {
                // An explicit cast: a null ViewModelObject gives null, while a view model of
                // another type throws InvalidCastException.
                return (BaseObjectViewModel)this.View.ViewModelObject;
            }
        }
    }

    public class BasePlayerTriggerBoxVCBase : ViewComponent
    {
        public virtual BasePlayerViewModel BasePlayer
        {
            get
            {
                return (BasePlayerViewModel)this.View.ViewModelObject;
            }
        }
    }

    public class BasePlayerTouchControllerVCBase : ViewComponent
    {
        public virtual BasePlayerViewModel BasePlayer
        {
            get
            {
                return (BasePlayerViewModel)this.View.ViewModelObject;
            }
        }
    }

    public class BasePlayerGossipVCBase : ViewComponent
    {
        public virtual BasePlayerViewModel BasePlayer
        {
            get
            {
                return (BasePlayerViewModel)this.View.ViewModelObject;
            }
        }
    }

    public class BasePortalTriggerBoxVCBase : ViewComponent
    {
        public virtual BasePortalViewModel BasePortal
        {
            get
            {
                return (BasePortalViewModel)this.View.ViewModelObject;
            }
        }
    }
}
