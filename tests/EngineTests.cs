using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EngineTests : EngineTest
    {
        class Probe : MonoBehaviour
        {
            public List<string> calls = new List<string>();
            void Awake() { calls.Add("Awake"); }
            void OnEnable() { calls.Add("OnEnable"); }
            void Start() { calls.Add("Start"); }
            void Update() { calls.Add("Update"); }
            void OnDisable() { calls.Add("OnDisable"); }
            public IEnumerator Waits()
            {
                calls.Add("co0");
                yield return null;
                calls.Add("co1:" + Time.frameCount);
                yield return new WaitForSeconds(0.5f);
                calls.Add("co2:" + Time.frameCount);
                yield return Nested();
                calls.Add("co3:" + Time.frameCount);
            }
            IEnumerator Nested() { yield return null; calls.Add("nested:" + Time.frameCount); }
        }

        [Fact]
        public void MessagesRunInUnityOrderAndInactiveObjectsGetNoUpdate()
        {
            var probe = new GameObject("P").AddComponent<Probe>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, probe.calls);
            Engine.Frame();
            Engine.Frame();
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, probe.calls);
            probe.gameObject.SetActive(false);
            Engine.Frame();
            Assert.Equal("OnDisable", probe.calls[probe.calls.Count - 1]);

            var inactive = new GameObject("Q");
            inactive.SetActive(false);
            var late = inactive.AddComponent<Probe>();
            Engine.Frame();
            Assert.Empty(late.calls);
        }

        [Fact]
        public void CoroutinesWaitFramesSecondsAndNestedRoutines()
        {
            var probe = new GameObject("P").AddComponent<Probe>();
            probe.StartCoroutine(probe.Waits());
            Assert.Contains("co0", probe.calls);
            Engine.Frame();
            Assert.Contains("co1:1", probe.calls);
            Engine.Frames(29);
            Assert.DoesNotContain(probe.calls, c => c.StartsWith("co2"));
            Engine.Frame();
            Assert.Contains("co2:31", probe.calls);
            Engine.Frame();
            Assert.Contains("nested:32", probe.calls);
            Assert.Contains("co3:32", probe.calls);
        }

        [Fact]
        public void FindTakesPathsAndSkipsInactiveObjects()
        {
            var root = new GameObject("Root");
            var child = new GameObject("Child");
            child.transform.SetParent(root.transform);
            new GameObject("Leaf").transform.SetParent(child.transform);
            Assert.Equal("Leaf", root.transform.Find("Child/Leaf").name);
            Assert.NotNull(GameObject.Find("Root/Child/Leaf"));
            child.SetActive(false);
            Assert.Null(GameObject.Find("Leaf"));
            Assert.NotNull(root.transform.Find("Child/Leaf"));
        }
    }

    public class EngineJobTests : EngineTest
    {
        class Manager : AutoSingletonManager<Manager>
        {
            public int inits;
            public override void InitManager() { inits++; }
        }

        [Fact]
        public void AutoSingletonMakesOneInstanceKeptAcrossScenes()
        {
            var instance = Manager.Instance;
            Assert.Equal("Manager", instance.name);
            Assert.Equal("DontDestroyOnLoad", instance.gameObject.scene.name);
            Assert.Same(instance, Manager.Instance);
            Manager.InitInstance(true);
            Assert.Same(instance, Manager.Instance);
            Assert.Equal(1, instance.inits);
            Assert.True(Manager.IsInit());
        }

        [Fact]
        public void VectorHelperComparesWithinSquaredDistance()
        {
            Assert.True(VectorHelper.V2Equal(new Vector2(1, 1), new Vector2(1.02f, 1.02f)));
            Assert.False(VectorHelper.V2Equal(new Vector2(1, 1), new Vector2(1.04f, 1)));
            Assert.False(VectorHelper.V3Equal(Vector3.zero, new Vector3(0, 0, 0.04f)));
            var a = new GameObject("A").transform;
            var b = new GameObject("B").transform;
            b.position = new Vector3(0, 0, 5);
            Assert.True(VectorHelper.V2Equal(a, b));
        }

        [Fact]
        public void SwapCamFollowsItsObjectsAndWraps()
        {
            var host = Start();
            host.Run("spawn " + Layout("SwapCam.prefab"));
            var cam = Example.Host.Find("SwapCam/Camera").transform;
            host.Run("frame 60");
            Assert.True(Vector3.Distance(new Vector3(5, 2, -10), cam.position) < 0.01f);
            host.Run("click Swap");
            host.Run("frame 60");
            Assert.True(Vector3.Distance(new Vector3(-4, -3, -10), cam.position) < 0.01f);
            host.Run("click Swap");
            host.Run("frame 60");
            Assert.True(Vector3.Distance(new Vector3(5, 2, -10), cam.position) < 0.01f);
        }

        [Fact]
        public void UICameraIsGivenToTheCanvas()
        {
            var uiCam = new GameObject("UICamera").AddComponent<Camera>();
            var canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.AddComponent<UICameraAssignInLevelScene>();
            Assert.Same(uiCam, canvas.GetComponent<Canvas>().worldCamera);
            Assert.Equal("UI", canvas.GetComponent<Canvas>().sortingLayerName);
        }

        [Fact]
        public void CursorBehaviorIsAMarkerComponent()
        {
            Assert.NotNull(new GameObject("Cursor").AddComponent<CursorBehavior>());
        }
    }
}
