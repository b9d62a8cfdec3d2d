// Stand-in for uFrame's MVVM layer (uFrame.MVVM.*): view models with observable properties and
// signals, controllers, view-model managers, views that get their view model when they start
// (from the controller for its type, or the container's instance for the view's identifier),
// bindings, and the JSON-serializable command contract.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using uFrame.MVVM.Views;
using UniRx;
using UnityEngine;

namespace uFrame.MVVM
{
    public interface IJSonSerializable
    {
        string Serialize();
        void Deserialize(string json);
    }

    public class ViewModelManager<T> : IViewModelManager<T> where T : ViewModel
    {
        readonly List<T> viewModels = new List<T>();
        public IEnumerable<T> ViewModels { get { return viewModels; } }
        public void Add(ViewModel viewModel) { if (viewModel is T t && !viewModels.Contains(t)) viewModels.Add(t); }
        public void Remove(ViewModel viewModel) { if (viewModel is T t) viewModels.Remove(t); }
    }

    public abstract class Controller
    {
        [Inject] public IEventAggregator EventAggregator { get; set; }
        public IUFrameContainer Container { get { return uFrameKernel.Container; } }

        public virtual void Setup() { }
        public virtual void Initialize(ViewModel viewModel) { }
        public abstract ViewModel CreateEmpty();
        public virtual void DisposingViewModel(ViewModel viewModel) { }

        /// <summary>A new view model with the identifier, initialized by this controller.</summary>
        public ViewModel Create(string identifier)
        {
            var vm = CreateEmpty();
            vm.Identifier = identifier;
            Initialize(vm);
            return vm;
        }

        public void Publish(object evt) { uFrameKernel.EventAggregator.Publish(evt); }
        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }
    }

    public static class ContainerExtensions
    {
        /// <summary>Registers a manager under its view model's name without "ViewModel" ("BaseObject").</summary>
        public static void RegisterViewModelManager<T>(this IUFrameContainer container, IViewModelManager<T> manager) where T : ViewModel
        {
            container.RegisterInstance(manager);
            container.RegisterInstance(manager, typeof(T).Name.Replace("ViewModel", ""));
        }

        public static void RegisterController<T>(this IUFrameContainer container, T controller) where T : Controller
        {
            container.RegisterInstance(controller);
            container.Inject(controller);
        }

        /// <summary>Registers a view model under its name (and type) for the views whose identifier names it.</summary>
        public static void RegisterViewModel<T>(this IUFrameContainer container, T viewModel, string identifier) where T : ViewModel
        {
            viewModel.Identifier = identifier;
            container.RegisterInstance(viewModel, identifier);
            container.RegisterInstance(typeof(ViewModel), viewModel, identifier);
        }

        /// <summary>The registered controller whose view models are of the type (or its nearest base).</summary>
        public static Controller ControllerFor(this IUFrameContainer container, Type viewModelType)
        {
            var controllers = container.ResolveAll<Controller>().ToList();
            for (var t = viewModelType; t != null && t != typeof(ViewModel); t = t.BaseType)
            {
                var c = controllers.FirstOrDefault(x => x.CreateEmpty().GetType() == t);
                if (c != null) return c;
            }
            return null;
        }
    }
}

namespace uFrame.MVVM.ViewModels
{
    public interface IViewModelManager
    {
        void Add(ViewModel viewModel);
        void Remove(ViewModel viewModel);
    }

    public interface IViewModelManager<T> : IViewModelManager where T : ViewModel
    {
        IEnumerable<T> ViewModels { get; }
    }

    public class ViewModel
    {
        public ViewModel(IEventAggregator aggregator)
        {
            Aggregator = aggregator;
            Bind();
        }

        public IEventAggregator Aggregator { get; set; }
        public string Identifier { get; set; }
        public virtual void Bind() { }
        public void Publish(object evt) { uFrameKernel.EventAggregator.Publish(evt); }
    }

    /// <summary>An observable property: subscribers hear each change of value.</summary>
    public class P<T> : IObservable<T>
    {
        readonly Subject<T> changed = new Subject<T>();
        T value;

        public P() { }
        public P(ViewModel owner, string name) { Owner = owner; PropertyName = name; }
        public ViewModel Owner { get; }
        public string PropertyName { get; }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) { return changed.Subscribe(observer); }
    }

    public class ViewModelCommand
    {
        public ViewModel Sender { get; set; }
    }

    /// <summary>A command channel: OnNext runs the controller's Action, then the subscribers.</summary>
    public class Signal<T> : IObservable<T>
    {
        readonly Subject<T> executed = new Subject<T>();

        public Signal(ViewModel owner) { Owner = owner; }
        public ViewModel Owner { get; }
        public Action<T> Action { get; set; }

        public void OnNext(T command)
        {
            Action?.Invoke(command);
            executed.OnNext(command);
        }

        public IDisposable Subscribe(IObserver<T> observer) { return executed.Subscribe(observer); }
    }
}

namespace uFrame.MVVM.Views
{
    public class ViewBase : uFrameComponent
    {
        ViewModel viewModel;
        public string _id;

        public virtual string DefaultIdentifier { get { return null; } }
        public string Identifier { get { return string.IsNullOrEmpty(_id) ? DefaultIdentifier : _id; } set { _id = value; } }
        public virtual Type ViewModelType { get { return typeof(ViewModel); } }
        public bool IsBound { get; private set; }

        public ViewModel ViewModelObject
        {
            get { return viewModel ?? (viewModel = CreateViewModel()); }
            set { viewModel = value; }
        }

        /// <summary>The container's instance for this view's identifier, else a new one from the controller for its type.</summary>
        ViewModel CreateViewModel()
        {
            var id = Identifier;
            if (id != null && uFrameKernel.Container.Resolve(typeof(ViewModel), id) is ViewModel registered && ViewModelType.IsInstanceOfType(registered))
                return registered;
            var controller = uFrameKernel.Container.ControllerFor(ViewModelType);
            if (controller == null) throw new InvalidOperationException("No controller for " + ViewModelType.Name);
            var vm = controller.Create(id ?? Guid.NewGuid().ToString());
            InitializeViewModel(vm);
            return vm;
        }

        protected virtual void InitializeViewModel(ViewModel model) { }
        public virtual void Bind() { }
        public virtual void AfterBind() { }

        protected virtual System.Collections.IEnumerator Start()
        {
            while (!uFrameKernel.IsKernelLoaded) yield return null;
            SetupBindings();
        }

        /// <summary>Fills the view's [Inject] members, gets the view model and binds, once.</summary>
        public void SetupBindings()
        {
            if (IsBound) return;
            uFrameKernel.Container.Inject(this);
            var vm = ViewModelObject;
            IsBound = true;
            Bind();
            AfterBind();
        }

        /// <summary>Makes the view for a view model from its layout, Resources/Prefabs/UI/(name without "ViewModel").</summary>
        public ViewBase InstantiateView(ViewModel model)
        {
            var name = model.GetType().Name.Replace("ViewModel", "");
            var prefab = Resources.Load<GameObject>("Prefabs/UI/" + name);
            if (prefab == null) throw new InvalidOperationException("No layout for " + name);
            var go = Instantiate(prefab, transform);
            var view = go.GetComponent<ViewBase>();
            view.ViewModelObject = model;
            return view;
        }
    }

    /// <summary>A component of a view, with the view it belongs to.</summary>
    public class ViewComponent : uFrameComponent
    {
        public ViewBase View { get; set; }
        public virtual void Awake() { View = View ?? GetComponent<ViewBase>(); }
    }
}

namespace uFrame.MVVM.Services
{
    public class ViewService : SystemServiceMonoBehavior
    {
        /// <summary>The view model of a view, made when the view has none yet.</summary>
        public static ViewModel FetchViewModel(ViewBase view) { return view.ViewModelObject; }
    }
}

namespace uFrame.MVVM.Bindings
{
    public static class ViewBindings
    {
        public static T EnsureComponent<T>(GameObject go) where T : Component
        {
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Calls the handler with the current value at once (unless only when changed), then on each change.</summary>
        public static IDisposable BindProperty<T>(this ViewBase view, P<T> property, Action<T> changed, bool onlyWhenChanged = true)
        {
            if (!onlyWhenChanged) changed(property.Value);
            return property.Subscribe(changed).DisposeWith(view);
        }

        public static IDisposable BindCommandExecuted<T>(this ViewBase view, Signal<T> signal, Action<T> executed)
        {
            return signal.Subscribe(executed).DisposeWith(view);
        }

        /// <summary>
        /// A child view for each view model in the collection, made and removed as it changes. View
        /// first: the views already under the parent come first, their view models joining the collection.
        /// </summary>
        public static IDisposable BindToViewCollection<T>(this ViewBase view, ObservableCollection<T> collection,
            Func<ViewModel, ViewBase> create, Action<ViewBase> added, Action<ViewBase> removed, Transform parent, bool viewFirst = false)
            where T : ViewModel
        {
            var views = new Dictionary<ViewModel, ViewBase>();
            void Add(T vm)
            {
                var child = create(vm);
                if (child == null) return;
                if (parent != null) child.transform.SetParent(parent, false);
                views[vm] = child;
                added?.Invoke(child);
            }
            void Remove(T vm)
            {
                if (!views.TryGetValue(vm, out var child)) return;
                views.Remove(vm);
                removed?.Invoke(child);
                if (child) UnityEngine.Object.Destroy(child.gameObject);
            }
            if (viewFirst && parent != null)
                foreach (Transform t in parent)
                    if (t.GetComponent<ViewBase>() is ViewBase child && child.ViewModelObject is T vm)
                    {
                        views[vm] = child;
                        if (!collection.Contains(vm)) collection.Add(vm);
                        added?.Invoke(child);
                    }
            foreach (var vm in collection.ToList()) if (!views.ContainsKey(vm)) Add(vm);
            NotifyCollectionChangedEventHandler handler = (s, e) =>
            {
                if (e.OldItems != null) foreach (T vm in e.OldItems) Remove(vm);
                if (e.NewItems != null) foreach (T vm in e.NewItems) Add(vm);
                if (e.Action == NotifyCollectionChangedAction.Reset) foreach (var vm in views.Keys.Cast<T>().ToList()) Remove(vm);
            };
            collection.CollectionChanged += handler;
            return Disposable.Create(() => collection.CollectionChanged -= handler).DisposeWith(view);
        }
    }

    public static class UGUIExtensions
    {
        public static IDisposable BindButtonToCommand<T>(this ViewBase view, UnityEngine.UI.Button button, Signal<T> signal) where T : ViewModelCommand, new()
        {
            return view.BindButtonToHandler(button, () => signal.OnNext(new T { Sender = view.ViewModelObject }));
        }

        public static IDisposable BindButtonToHandler(this ViewBase view, UnityEngine.UI.Button button, UnityEngine.Events.UnityAction handler)
        {
            button.onClick.AddListener(handler);
            return Disposable.Create(() => button.onClick.RemoveListener(handler)).DisposeWith(view);
        }

        public static IDisposable BindToggleToHandler(this ViewBase view, UnityEngine.UI.Toggle toggle, UnityEngine.Events.UnityAction<bool> handler)
        {
            toggle.onValueChanged.AddListener(handler);
            return Disposable.Create(() => toggle.onValueChanged.RemoveListener(handler)).DisposeWith(view);
        }
    }
}

namespace uFrame.MVVM.Attributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFGroup : Attribute { public UFGroup(string name) { } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class UFToggleGroup : Attribute { public UFToggleGroup(string name) { } }
}

namespace uFrame.MVVM.Commands { internal class NamespaceMarker { } }
namespace uFrame.MVVM.Events { internal class NamespaceMarker { } }
namespace uFrame.MVVM.Models { internal class NamespaceMarker { } }
