/*
 * Checks small engine pieces: the auto-created singleton manager, approximate vector comparison,
 * the SwapCam prefab and the canvas camera assignment.
 */
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class EngineTests : EngineTest
    {
        /// <summary>
        /// Counts InitManager calls so the test can see the manager was initialized once.
        /// </summary>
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
            // Initializing again keeps the same instance and does not call InitManager a second
            // time.
            Manager.InitInstance(true);
            Assert.Same(instance, Manager.Instance);
            Assert.Equal(1, instance.inits);
            Assert.True(Manager.IsInit());
        }

        [Fact]
        public void VectorHelperComparesWithinSquaredDistance()
        {
            // A (0.02, 0.02) offset, squared distance 0.0008, compares equal, while a 0.04 offset,
            // squared distance 0.0016, does not.
            Assert.True(VectorHelper.V2Equal(new Vector2(1, 1), new Vector2(1.02f, 1.02f)));
            Assert.False(VectorHelper.V2Equal(new Vector2(1, 1), new Vector2(1.04f, 1)));
            Assert.False(VectorHelper.V3Equal(Vector3.zero, new Vector3(0, 0, 0.04f)));
            var a = new GameObject("A").transform;
            var b = new GameObject("B").transform;
            b.position = new Vector3(0, 0, 5);
            // The Transform overload ignores z: the objects differ by 5 on z yet compare equal.
            Assert.True(VectorHelper.V2Equal(a, b));
        }

        [Fact]
        public void SwapCamFollowsItsObjectsAndWraps()
        {
            var host = Start();
            host.Run("spawn " + Layout("SwapCam.prefab"));
            var cam = Example.Host.Find("SwapCam/Camera").transform;
            // Sixty frames let the camera settle on its target. Each Swap click moves it to the
            // other object, and a second click returns it to the first.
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
            // Adding the component gives the canvas the UICamera object's camera and puts it on
            // the UI sorting layer.
            canvas.AddComponent<UICameraAssignInLevelScene>();
            Assert.Same(uiCam, canvas.GetComponent<Canvas>().worldCamera);
            Assert.Equal("UI", canvas.GetComponent<Canvas>().sortingLayerName);
        }
    }
}
