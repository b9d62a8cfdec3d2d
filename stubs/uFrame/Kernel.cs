// Stand-in for uFrame's kernel (uFrame.Kernel): the kernel on the kernel object runs the system
// loaders' Load, registers and Setups every service on it, serves the container and the event
// aggregator, and loads scenes through the SceneLoader<T> for the scene's class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using UniRx;
using UnityEngine;

namespace uFrame.Kernel
{
    public interface IEventAggregator
    {
        IObservable<TEvent> GetEvent<TEvent>();
        void Publish<TEvent>(TEvent evt);
    }

    /// <summary>One subject for each event type: an event reaches only its own type's subscribers; a subscriber's exception reaches the publisher as itself.</summary>
    public class EventAggregator : IEventAggregator
    {
        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public IObservable<TEvent> GetEvent<TEvent>() { return Subject<TEvent>(); }
        public void Publish<TEvent>(TEvent evt) { Publish(evt == null ? typeof(TEvent) : evt.GetType(), evt); }

        void Publish(Type type, object evt)
        {
            if (!subjects.TryGetValue(type, out var s)) return;
            s.GetType().GetMethod("OnNext").Invoke(s, System.Reflection.BindingFlags.DoNotWrapExceptions, null, new[] { evt }, null);
        }

        Subject<T> Subject<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out var s)) subjects[typeof(T)] = s = new Subject<T>();
            return (Subject<T>)s;
        }
    }

    /// <summary>A MonoBehaviour that publishes and listens on the kernel's event aggregator.</summary>
    public class uFrameComponent : MonoBehaviour
    {
        public IEventAggregator EventAggregator { get { return uFrameKernel.EventAggregator; } }
        public void Publish(object evt) { uFrameKernel.EventAggregator.Publish(evt); }
        public IObservable<TEvent> OnEvent<TEvent>() { return uFrameKernel.EventAggregator.GetEvent<TEvent>(); }
    }

    public class SystemLoader : MonoBehaviour
    {
        public IUFrameContainer Container { get { return uFrameKernel.Container; } }
        public IEventAggregator EventAggregator { get { return uFrameKernel.EventAggregator; } }
        public virtual void Load() { }
    }

    public class SystemServiceMonoBehavior : uFrameComponent
    {
        public virtual void Setup() { }
    }

    public struct KernelLoadedEvent { public uFrameKernel Kernel; }

    public class uFrameKernel : MonoBehaviour
    {
        static IUFrameContainer container;
        static IEventAggregator eventAggregator;

        public static uFrameKernel Instance { get; private set; }
        public static bool IsKernelLoaded { get; private set; }
        public static IUFrameContainer Container { get { return container ?? (container = new UFrameContainer()); } }
        public static IEventAggregator EventAggregator
        {
            get { return eventAggregator ?? (eventAggregator = Container.Resolve<IEventAggregator>() ?? new EventAggregator()); }
        }
        public void Publish(object evt) { EventAggregator.Publish(evt); }
        public IObservable<TEvent> OnEvent<TEvent>() { return EventAggregator.GetEvent<TEvent>(); }

        public List<SystemServiceMonoBehavior> Services { get; } = new List<SystemServiceMonoBehavior>();

        void Awake()
        {
            Instance = this;
            IsKernelLoaded = false;
            container = new UFrameContainer();
            eventAggregator = new EventAggregator();
            Container.RegisterInstance<IEventAggregator>(eventAggregator);
            Container.RegisterInstance(this);
            if (GetComponent<SceneManagementService>() == null) gameObject.AddComponent<SceneManagementService>();
            StartCoroutine(Startup());
        }

        IEnumerator Startup()
        {
            foreach (var loader in GetComponentsInChildren<SystemLoader>(true))
            {
                Container.Inject(loader);
                loader.Load();
                Debug.Log("[uFrameKernel] " + loader.GetType().Name + " loaded");
            }
            Services.AddRange(GetComponentsInChildren<SystemServiceMonoBehavior>(true));
            foreach (var service in Services) Container.RegisterInstance(service.GetType(), service);
            foreach (var controller in Container.ResolveAll<MVVM.Controller>())
            {
                Container.Inject(controller);
                controller.Setup();
            }
            foreach (var service in Services)
            {
                Container.Inject(service);
                service.Setup();
                Debug.Log("[uFrameKernel] " + service.GetType().Name + " Setup");
            }
            yield return null;
            IsKernelLoaded = true;
            Debug.Log("[uFrameKernel] Kernel loaded");
            EventAggregator.Publish(new KernelLoadedEvent { Kernel = this });
        }

        void OnDestroy()
        {
            if (Instance != this) return;
            Instance = null;
            IsKernelLoaded = false;
        }
    }

    public interface ISceneSettings { }

    public class SceneSettings<T> : ISceneSettings where T : Scene { }

    public interface IScene
    {
        string Name { get; set; }
        ISceneSettings _SettingsObject { get; set; }
    }

    /// <summary>The root of a loaded scene; on Start it tells the kernel it is awake.</summary>
    public class Scene : uFrameComponent, IScene
    {
        public virtual string DefaultKernelScene { get { return null; } }
        public string Name { get; set; }
        public ISceneSettings _SettingsObject { get; set; }

        protected virtual IEnumerator Start()
        {
            Name = gameObject.scene.name;
            while (!uFrameKernel.IsKernelLoaded) yield return null;
            Publish(new SceneAwakeEvent { Scene = this });
        }
    }

    public abstract class SceneLoader : MonoBehaviour
    {
        public abstract Type SceneType { get; }
        public abstract IEnumerator Load(Scene scene, Action<float, string> progressDelegate);
        public abstract IEnumerator Unload(Scene scene, Action<float, string> progressDelegate);
    }

    public abstract class SceneLoader<T> : SceneLoader where T : Scene
    {
        public override Type SceneType { get { return typeof(T); } }
        protected abstract IEnumerator LoadScene(T scene, Action<float, string> progressDelegate);
        protected abstract IEnumerator UnloadScene(T scene, Action<float, string> progressDelegate);
        public override IEnumerator Load(Scene scene, Action<float, string> progressDelegate) { return LoadScene((T)scene, progressDelegate); }
        public override IEnumerator Unload(Scene scene, Action<float, string> progressDelegate) { return UnloadScene((T)scene, progressDelegate); }
    }

    public class LoadSceneCommand
    {
        public string SceneName { get; set; }
        public ISceneSettings Settings { get; set; }
    }

    public class UnloadSceneCommand
    {
        public string SceneName { get; set; }
    }

    public struct SceneAwakeEvent { public Scene Scene; }

    public enum SceneState { Loading, Loaded, Unloading, Unloaded }

    public struct SceneLoaderEvent
    {
        public SceneState State;
        public string Name;
        public Scene SceneRoot;
    }

    /// <summary>Loads and unloads scenes on LoadSceneCommand and UnloadSceneCommand, through the loader for the scene's class.</summary>
    public class SceneManagementService : SystemServiceMonoBehavior
    {
        readonly Dictionary<string, ISceneSettings> pending = new Dictionary<string, ISceneSettings>();
        readonly List<Scene> loaded = new List<Scene>();

        public IEnumerable<Scene> LoadedScenes { get { return loaded.Where(s => s); } }

        public override void Setup()
        {
            base.Setup();
            OnEvent<LoadSceneCommand>().Subscribe(c => LoadScene(c.SceneName, c.Settings)).DisposeWith(this);
            OnEvent<UnloadSceneCommand>().Subscribe(c => StartCoroutine(UnloadScene(c.SceneName))).DisposeWith(this);
            OnEvent<SceneAwakeEvent>().Subscribe(e => StartCoroutine(SetupScene(e.Scene))).DisposeWith(this);
        }

        public void LoadScene(string name, ISceneSettings settings)
        {
            pending[name] = settings;
            var rootType = settings?.GetType().BaseTypesAndSelf()
                .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(SceneSettings<>))?.GetGenericArguments()[0];
            UnityEngine.SceneManagement.SceneManager.LoadScene(name, UnityEngine.SceneManagement.LoadSceneMode.Additive, rootType);
        }

        SceneLoader LoaderFor(Scene scene)
        {
            return uFrameKernel.Instance.GetComponentsInChildren<SceneLoader>(true).FirstOrDefault(l => l.SceneType == scene.GetType());
        }

        IEnumerator SetupScene(Scene scene)
        {
            if (pending.TryGetValue(scene.Name, out var settings)) { scene._SettingsObject = settings; pending.Remove(scene.Name); }
            var loader = LoaderFor(scene);
            if (loader != null) yield return StartCoroutine(loader.Load(scene, (p, m) => { }));
            loaded.Add(scene);
            Debug.Log("[SceneManagementService] " + scene.Name + " loaded through " + (loader == null ? "no loader" : loader.GetType().Name));
            Publish(new SceneLoaderEvent { State = SceneState.Loaded, Name = scene.Name, SceneRoot = scene });
        }

        IEnumerator UnloadScene(string name)
        {
            var scene = LoadedScenes.FirstOrDefault(s => s.Name == name);
            if (scene != null)
            {
                var loader = LoaderFor(scene);
                if (loader != null) yield return StartCoroutine(loader.Unload(scene, (p, m) => { }));
                loaded.Remove(scene);
            }
            UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync(name);
            Debug.Log("[SceneManagementService] " + name + " unloaded");
        }
    }

    public static class KernelExtensions
    {
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Component, List<IDisposable>> owned =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Component, List<IDisposable>>();

        static KernelExtensions()
        {
            Engine.ComponentDestroyed += c =>
            {
                if (!owned.TryGetValue(c, out var list)) return;
                owned.Remove(c);
                foreach (var d in list) d.Dispose();
            };
        }

        /// <summary>Ends the subscription when the component is destroyed.</summary>
        public static IDisposable DisposeWith(this IDisposable disposable, Component owner)
        {
            owned.GetOrCreateValue(owner).Add(disposable);
            return disposable;
        }

        internal static IEnumerable<Type> BaseTypesAndSelf(this Type type)
        {
            for (var t = type; t != null; t = t.BaseType) yield return t;
        }
    }
}

// Namespaces the game's files import that hold nothing the game calls.
namespace uFrame { internal class NamespaceMarker { } }
namespace uFrame.Actions { internal class NamespaceMarker { } }
namespace uFrame.Attributes { internal class NamespaceMarker { } }
namespace uFrame.Conventions { internal class NamespaceMarker { } }
namespace uFrame.ECS { internal class NamespaceMarker { } }
namespace uFrame.ECS.Models { internal class NamespaceMarker { } }
namespace uFrame.Serialization { internal class NamespaceMarker { } }
namespace uFrame.Collections { internal class NamespaceMarker { } }
namespace uFrame.Injectors { internal class NamespaceMarker { } }
namespace uFrame.MVVM.Data { internal class NamespaceMarker { } }
