/*
 * Tests the uFrame kernel and the plumbing built on it. This covers start-up through the game
 * system loader and services, scenes loaded and unloaded through their own loaders with settings,
 * and JSON round trips of the command and event types. It also covers injection by name,
 * subscriptions disposed with a GameObject, and the call order of a Signal. The round-trip check
 * uses reflection over every concrete IJSonSerializable in the game assembly and builds each type
 * with New. New calls the constructor with the fewest parameters, filling it with defaults.
 */
using System.Collections.Generic;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class KernelTests : EngineTest
    {
        [Fact]
        public void StartRunsTheLoaderServicesAndFirstScene()
        {
            // Start loads the kernel, runs the game system loader and the SceneManagementService
            // setup, and loads IntroScene through its own loader.
            Start();
            Assert.True(uFrameKernel.IsKernelLoaded);
            Assert.Contains("[uFrameKernel] Jekyll_GameSystemLoader loaded", Log);
            Assert.Contains("[uFrameKernel] SceneManagementService Setup", Log);
            Assert.Contains("IntroScene loaded through IntroSceneLoader", Log);
        }

        [Fact]
        public void ScenesLoadThroughTheirLoadersWithSettings()
        {
            var host = Start();
            host.Run("publish LoadSceneCommand {\"SceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            var level = Object.FindObjectOfType<LevelScene>();
            // The level scene takes its level name "03" from the scene name Level_03_A and tags
            // itself LevelScene.
            Assert.Equal("03", level.levelName);
            Assert.Equal("LevelScene", level.tag);
            Assert.Contains("Make sure field exist", Log);
            Assert.Contains("Level_03_A loaded through LevelSceneLoader", Log);

            var settings = new MainMenuSceneSettings();
            uFrameKernel.EventAggregator.Publish(new LoadSceneCommand { SceneName = "MainMenuScene", Settings = settings });
            // All five loads are published in the same frame, and after two frames every scene is
            // present. A scene given settings gets that same object, and one without settings gets
            // null.
            foreach (var name in new[] { "ChapterScene", "EndingScene", "LoadingScene", "ExperimentJournalScene" })
                uFrameKernel.EventAggregator.Publish(new LoadSceneCommand { SceneName = name });
            Engine.Frames(2);
            Assert.Same(settings, Object.FindObjectOfType<MainMenuScene>().Settings);
            Assert.Null(Object.FindObjectOfType<ChapterScene>().Settings);
            Assert.Equal("ChapterScene", Object.FindObjectOfType<ChapterScene>().tag);
            Assert.Equal("EndingScene", Object.FindObjectOfType<EndingScene>().tag);
            Assert.Equal("LoadingScene", Object.FindObjectOfType<LoadingScene>().tag);
            Assert.Contains("ExperimentJournalScene loaded through ExperimentJournalSceneLoader", Log);

            // Unloading removes the LevelScene and leaves no object named after the scene.
            host.Run("publish UnloadSceneCommand {\"SceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            Assert.Null(Object.FindObjectOfType<LevelScene>());
            Assert.Null(Example.Host.Find("Level_03_A"));
        }

        [Fact]
        public void CommandStructsRoundTripTheirFields()
        {
            var e = new IAPQuestEventEvent { IAPQuestEventMainName = "IAP_Quest_18", State = IAPQuestEventState.Cancel };
            var e2 = new IAPQuestEventEvent();
            e2.Deserialize(e.Serialize());
            Assert.Equal(("IAP_Quest_18", IAPQuestEventState.Cancel), (e2.IAPQuestEventMainName, e2.State));
            // The enum is written as a number; for example, Cancel is written as 2.
            Assert.Contains("\"State\":2", e.Serialize());

            var r = new ReturnToMainStoryCommand { IsCanceled = true };
            var r2 = new ReturnToMainStoryCommand();
            r2.Deserialize(r.Serialize());
            Assert.True(r2.IsCanceled);
            // A missing bool field keeps its old value.
            r2.Deserialize("{}");
            Assert.True(r2.IsCanceled);

            var p = new PlayIAPQuestEventCommand { IAPQuestEventMainName = "IAP_Quest_19" };
            var p2 = new PlayIAPQuestEventCommand();
            p2.Deserialize(p.Serialize());
            Assert.Equal("IAP_Quest_19", p2.IAPQuestEventMainName);

            var u = new UnlockIAPQuestEventCommand { QuestMainName = "IAP_Quest_20", ByDebugUI = true };
            var u2 = new UnlockIAPQuestEventCommand();
            u2.Deserialize(u.Serialize());
            Assert.Equal(("IAP_Quest_20", true), (u2.QuestMainName, u2.ByDebugUI));

            var missing = new IAPQuestEventEvent { IAPQuestEventMainName = "kept", State = IAPQuestEventState.End };
            missing.Deserialize("{}");
            // A missing string keeps its value, but a missing State is set back to Start.
            Assert.Equal(("kept", IAPQuestEventState.Start), (missing.IAPQuestEventMainName, missing.State));
        }

        /// <summary>Every serializable command and event of the game gives back each field it writes.</summary>
        [Fact]
        public void EveryCommandStructRoundTripsWhatItWrites()
        {
            var types = typeof(IAPQuestEventEvent).Assembly.GetTypes()
                .Where(t => typeof(uFrame.MVVM.IJSonSerializable).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface).ToList();
            // Checks that the type scan finds at least this known command.
            Assert.Contains(typeof(GenerateFxCommand), types);
            foreach (var type in types)
            {
                var original = New(type);
                var props = type.GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0).ToList();
                foreach (var p in props)
                {
                    // Strings carry the property name, so two swapped fields would not compare
                    // equal. Enums take their last declared value so they differ from the default.
                    // Other types are left unset.
                    object v = p.PropertyType == typeof(string) ? "s" + p.Name : p.PropertyType == typeof(int) ? 7 : p.PropertyType == typeof(float) ? 2.5f
                        : p.PropertyType == typeof(bool) ? true : p.PropertyType == typeof(Vector3) ? new Vector3(1, 2, 3)
                        : p.PropertyType.IsEnum ? System.Enum.GetValues(p.PropertyType).Cast<object>().Last() : null;
                    if (v != null) p.SetValue(original, v);
                }
                var json = ((uFrame.MVVM.IJSonSerializable)original).Serialize();
                var copy = (uFrame.MVVM.IJSonSerializable)New(type);
                copy.Deserialize(json);
                // Only properties whose name appears quoted in the JSON are compared, so
                // properties that are not written are skipped.
                foreach (var p in props.Where(p => json.Contains("\"" + p.Name + "\"")))
                    Assert.Equal(p.GetValue(original), p.GetValue(copy));
            }
            var depth = new UIDepthChangedEvent(UIDepthChangeType.Pop);
            // The copy starts as Push, so reading Pop afterwards shows Deserialize overwrote the
            // constructor's value.
            var depthCopy = new UIDepthChangedEvent(UIDepthChangeType.Push);
            depthCopy.Deserialize(depth.Serialize());
            Assert.Equal(UIDepthChangeType.Pop, depthCopy.UIDepthChangeType);
        }

        static object New(System.Type type)
        {
            // A struct declares no parameterless constructor, so this finds none and Activator
            // builds it. Other parameters get their default value, a zeroed value type or null.
            var ctor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            return ctor == null || ctor.GetParameters().Length == 0 ? System.Activator.CreateInstance(type)
                : ctor.Invoke(ctor.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? System.Activator.CreateInstance(p.ParameterType) : null)).ToArray());
        }

        /// <summary>
        /// The field asks for the instance registered under the name "A". The property takes the
        /// registered event aggregator.
        /// </summary>
        class Target { [Inject("A")] public string a; [Inject] public IEventAggregator Events { get; set; } }
        class Owner : MonoBehaviour { }

        [Fact]
        public void InjectionEventsSubscriptionsAndSignalsFollowUFrameRules()
        {
            Start();
            var container = uFrameKernel.Container;
            container.RegisterInstance("named", "A");
            // A second instance under another name shows that the name picks which instance is
            // injected.
            container.RegisterInstance("other", "B");
            var target = new Target();
            container.Inject(target);
            Assert.Equal("named", target.a);
            Assert.Same(uFrameKernel.EventAggregator, target.Events);

            var heard = new List<object>();
            var owner = new GameObject("Owner").AddComponent<Owner>();
            // DisposeWith ends this subscription when the owner is destroyed. The SceneAwakeEvent
            // subscription does not hear KernelLoadedEvent.
            uFrameKernel.EventAggregator.GetEvent<KernelLoadedEvent>().Subscribe(e => heard.Add(e)).DisposeWith(owner);
            uFrameKernel.EventAggregator.GetEvent<SceneAwakeEvent>().Subscribe(e => heard.Add(e));
            uFrameKernel.EventAggregator.Publish(new KernelLoadedEvent());
            Assert.Single(heard);
            // Destroy takes effect at the end of the frame, so a frame must run before the second
            // publish is ignored.
            Object.Destroy(owner.gameObject);
            Engine.Frame();
            uFrameKernel.EventAggregator.Publish(new KernelLoadedEvent());
            Assert.Single(heard);

            var order = new List<string>();
            // The Signal runs its Action before its subscribers.
            var signal = new Signal<string>(null) { Action = s => order.Add("action " + s) };
            signal.Subscribe(s => order.Add("subscriber " + s));
            signal.OnNext("x");
            Assert.Equal(new[] { "action x", "subscriber x" }, order);
        }
    }
}
