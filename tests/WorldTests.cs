/*
 * Tests for how a loaded level sets up and runs its world objects: characters, items, event tiles
 * and portals. Each test calls Level first, which stores the running host in the field, and then
 * drives that host with text commands such as publish, frame, touch, trigger, wait and lua.
 * Results are read from view components, the kernel's view model managers, the MMTools lookups and
 * the shared Log text. Objects spawned by Level are only set up by a later frame, so any field
 * changed before that frame affects their setup.
 */
using System.Collections.Generic;
using System.Linq;
using PolyNav;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class WorldTests : EngineTest
    {
        /// <summary>
        /// Assigned by Level, so host.Run must not be called before Level in a test.
        /// </summary>
        Example.Host host;

        /// <summary>A loaded level scene with its camera and map, and the objects spawned into it (not yet started).</summary>
        GameObject[] Level(params string[] prefabs)
        {
            // A new host is started for each call, and the scene load is published and given two
            // frames before the layout is spawned, so the layout and the objects land in
            // Level_03_A.
            host = Start();
            host.Run("publish LoadSceneCommand {\"SceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            Example.Host.Spawn(Layout("Level.prefab"));
            // The returned array keeps the order of the arguments, which is why tests index the
            // results as o[0], o[1] and so on, and every name is resolved under "Prefabs/".
            return prefabs.Select(p => Example.Host.Spawn("Prefabs/" + p)).ToArray();
        }

        static IEnumerable<T> Managed<T>(string name) where T : uFrame.MVVM.ViewModels.ViewModel
        {
            // Looks up the manager registered for type T under the given name, so the string must
            // match the registered name as well as the type.
            return uFrameKernel.Container.Resolve<IViewModelManager<T>>(name).ViewModels;
        }

        [Fact]
        public void SpawnedObjectsAreSetUpThroughTheirControllers()
        {
            var o = Level("Characters/Player", "Characters/Lanyon", "Objects/LabKey", "Objects/EventTile");
            // Two frames let every spawned object run its controller setup before anything is
            // read.
            host.Run("frame 2");
            var player = o[0].GetComponent<BasePlayerView>().BasePlayer;
            var npc = o[1].GetComponent<BaseNPCViewBase>().BaseNPC;
            var item = o[2].GetComponent<BaseItemViewBase>();
            var tile = o[3].GetComponent<BaseEventTileView>().BaseEventTile;
            // The player's Speed of 3.5 is also pushed to the PolyNavAgent's maxSpeed. The tuple
            // lets one failure report all four values.
            Assert.Equal((ObjectType.Character, 3.5f, 0.35f, 3.5f), (player.ObjectType, player.Speed, player.MinMoveDistance, o[0].GetComponent<PolyNavAgent>().maxSpeed));
            Assert.Equal(2.5f, npc.Speed);
            Assert.Equal((ObjectType.Item, ObjectStatus.Normal), (item.BaseItem.ObjectType, item.BaseItem.ObjectStatus));
            Assert.Equal(ObjectType.Trigger, tile.ObjectType);
            Assert.Contains("[Initialize] EventTile", Log);
            // Characters are listed in spawn order. The event tile goes into neither collection.
            Assert.Equal(new[] { o[0], o[1] }, MMTools.GameManager.CharacterCollection);
            Assert.Equal(new[] { o[2] }, MMTools.GameManager.ItemCollection);
            // All four objects are counted under the base manager, while each derived manager
            // below holds only its own kind, so the player and the NPC appear under BaseCharacter
            // as well.
            Assert.Equal(4, Managed<BaseObjectViewModel>("BaseObject").Count());
            Assert.Equal(new BaseCharacterViewModel[] { player, npc }, Managed<BaseCharacterViewModel>("BaseCharacter"));
            Assert.Equal(new[] { player }, Managed<BasePlayerViewModel>("BasePlayer"));
            Assert.Equal(new[] { npc }, Managed<BaseNPCViewModel>("BaseNPC"));
            Assert.Equal(new[] { item.BaseItem }, Managed<BaseItemViewModel>("BaseItem"));
            Assert.Equal(new[] { tile }, Managed<BaseEventTileViewModel>("BaseEventTile"));

            // The status goes through the command, which both sets the view model and writes the
            // change to the log.
            item.ExecuteSetObjectStatus(ObjectStatus.Hidden);
            Assert.Equal(ObjectStatus.Hidden, item.BaseItem.ObjectStatus);
            Assert.Contains("ObjectStatusChanged : Hidden", Log);
            Assert.Same(o[0].GetComponent<BasePlayerView>(), MMTools.Player);
            // Objects can be looked up by their ObjectType together with their name.
            Assert.Same(o[1], MMTools.GetObject(ObjectType.Character, "Lanyon"));
            Assert.Same(o[2], MMTools.GetObject(ObjectType.Item, "LabKey"));
        }

        [Fact]
        public void SetupFallsBackWithoutAnActorAndListsAnObjectOnce()
        {
            var o = Level("Characters/Lanyon", "Objects/LabKey");
            var npc = o[0].GetComponent<BaseNPCViewBase>();
            var item = o[1].GetComponent<BaseItemViewBase>();
            // These are changed before the setup frame, so setup reads the unknown names and the
            // preset Hidden status.
            npc._Name = "Stranger";
            item._Name = "Box";
            item._ObjectStatus = ObjectStatus.Hidden;
            host.Run("frame 2");
            // A name missing from the dialogue database falls back to a speed of 3, not the 2.5
            // that Lanyon gets in the first test, and the miss is logged.
            Assert.Equal(3f, npc.BaseNPC.Speed);
            Assert.Contains("Could not find Stranger in dialogue database", Log);
            // The unmatched item gets ObjectType None but keeps the Hidden status it was given
            // before setup.
            Assert.Equal((ObjectType.None, ObjectStatus.Hidden), (item.BaseItem.ObjectType, item.BaseItem.ObjectStatus));
            // Running setup a second time must not add a duplicate entry to either collection.
            npc.ExecuteSetupObject(o[0]);
            item.ExecuteSetupObject(o[1]);
            Assert.Single(MMTools.GameManager.CharacterCollection);
            Assert.Single(MMTools.GameManager.ItemCollection);
        }

        [Fact]
        public void SetupCharacterLoadsTheBodyItsStatusNames()
        {
            var o = Level("Characters/Player", "Characters/Lanyon");
            host.Run("frame 2");
            var view = o[0].GetComponent<BasePlayerView>();
            var body = view.characterAutoAction;
            Assert.Equal(("Body", "Utterson", CharacterDirectionType.Down, true, "Idle"),
                (view.body.name, view.bodyType, body.characterDirectionType, body.isDirectionChangeAvailable, body.idleAnimationName));
            // The player has no CustomSetting child. The NPC at the end of this test does.
            Assert.Null(o[0].transform.Find("CustomSetting"));

            // Alpha is zeroed so the next setup can be seen restoring it to 1.
            body.alpha = 0f;
            // "Player_Walk" keeps the same bodyType, so the body is reused, and only the direction
            // (Right), alpha and idle animation are reapplied.
            view.SetupCharacter("Player_Walk");
            Assert.Same(body, view.characterAutoAction);
            Assert.Equal((CharacterDirectionType.Right, 1f, "Idle"), (body.characterDirectionType, body.alpha, body.idleAnimationName));
            // A key whose bodyType is empty logs a warning naming the object and the key, and
            // leaves the current body in place.
            view.SetupCharacter("Poole_Normal");
            Assert.Contains("Warning: bodyType is empty or null. please input bodyType. ObjectName : Player, Key : Poole_Normal", Log);
            Assert.Same(body, view.characterAutoAction);
            // A different bodyType replaces the body. The old one is destroyed after a frame,
            // which is why Unity's overloaded bool makes Assert.False(body) pass.
            view.SetupCharacter("Lanyon_Sit");
            host.Run("frame");
            Assert.False(body);
            Assert.Equal(("Lanyon", CharacterDirectionType.LeftDown, false, "Sit"),
                (view.bodyType, view.characterAutoAction.characterDirectionType, view.characterAutoAction.isDirectionChangeAvailable, view.characterAutoAction.idleAnimationName));
            // "Lanyon_Sit" turns off direction changes, so SetDirection leaves LeftDown unchanged.
            view.characterAutoAction.SetDirection(Vector3.up);
            Assert.Equal(CharacterDirectionType.LeftDown, view.characterAutoAction.characterDirectionType);

            o[1].GetComponent<BaseNPCViewBase>().SetupCharacter("Lanyon_Sit");
            Assert.NotNull(o[1].transform.Find("CustomSetting"));
        }

        [Fact]
        public void TouchingTheGroundWalksThePlayerThere()
        {
            var player = Level("Characters/Player")[0];
            host.Run("frame 2");
            var view = player.GetComponent<BasePlayerView>();
            Assert.True(Example.Host.Find("Player/Body").activeSelf);
            // In this scene the screen point (1000, 360) maps to world (5, 0, 0), where the touch
            // pointer is placed.
            host.Run("touch 1000 360");
            Assert.Equal(new Vector3(5, 0, 0), Example.Host.Find("TouchPointerUI").transform.position);
            host.Run("frame 10");
            // After ten frames the player is partway there, facing Right, with its obstacle turned
            // off while it moves.
            Assert.InRange(player.transform.position.x, 0.1f, 4f);
            Assert.False(view.characterAutoAction.polyNavObstacle.enabled);
            Assert.Equal(CharacterDirectionType.Right, view.characterAutoAction.characterDirectionType);
            // Two seconds is enough to arrive exactly at (5, 0, 0), and the obstacle is turned
            // back on.
            host.Run("wait 2");
            Assert.Equal(new Vector3(5, 0, 0), player.transform.position);
            Assert.True(view.characterAutoAction.polyNavObstacle.enabled);
        }

        [Fact]
        public void TouchesThatDoNotWalkAndLookingAndFadingOut()
        {
            var o = Level("Characters/Player", "Characters/Lanyon");
            host.Run("frame 2");
            var view = o[0].GetComponent<BasePlayerView>();
            // Five touches follow: on the trigger button, at another screen point, on Lanyon, with
            // control blocked, and on Lanyon after moving it to layer 8. The asserts check that
            // none of them moves the player or the pointer.
            host.Run("touch 1000 360 Player/TriggerIcon/Button");
            host.Run("touch 645 360");
            host.Run("touch 1000 360 Lanyon");
            view.BasePlayer.BlockControl = true;
            host.Run("touch 1000 360");
            o[1].layer = 8;
            host.Run("touch 1000 360 Lanyon");
            host.Run("frame 30");
            Assert.Equal(Vector3.zero, o[0].transform.position);
            Assert.Equal(Vector3.zero, Example.Host.Find("TouchPointerUI").transform.position);

            view.BasePlayer.BlockControl = false;
            host.Run("touch 280 360");
            host.Run("frame 20");
            // LookAt stops the walk. The x taken two frames later stays fixed, somewhere left of
            // the origin, and the player turns Right to face Lanyon.
            view.StartCoroutine(view.LookAt(o[1].transform));
            host.Run("frame 2");
            var x = o[0].transform.position.x;
            host.Run("frame 20");
            Assert.Equal(x, o[0].transform.position.x);
            Assert.InRange(x, -4.9f, -0.1f);
            Assert.Equal(CharacterDirectionType.Right, view.characterAutoAction.characterDirectionType);

            // A fade with true takes alpha to 0 and deactivates the object, but the character
            // stays in the collection.
            view.StartCoroutine(view.FadeOut(true, 0.5f));
            host.Run("wait 1");
            Assert.Equal(0f, view.characterAutoAction.alpha);
            Assert.False(o[0].activeSelf);
            Assert.Equal(2, MMTools.GameManager.CharacterCollection.Count);
            o[0].SetActive(true);
            // A fade with false removes the characters from the collection. The NPC is destroyed,
            // while the player object survives with isObjectInUse cleared.
            view.StartCoroutine(view.FadeOut(false, 0.2f));
            o[1].GetComponent<BaseNPCViewBase>().StartCoroutine(o[1].GetComponent<BaseNPCViewBase>().FadeOut(false, 0f));
            host.Run("wait 0.5");
            Assert.True(o[0] && !view.isObjectInUse);
            Assert.False(o[1]);
            Assert.Empty(MMTools.GameManager.CharacterCollection);
        }

        [Fact]
        public void AnUnlockedInnerPortalTakesThePlayerToTheNextLevelAsTheSameCharacter()
        {
            var player = Level("Characters/Player", "Objects/Portal")[0].GetComponent<BasePlayerView>();
            host.Run("frame 2");
            // The type is set before the portal is used, so the check after the transition can
            // show that it carries over.
            player.ExecuteSetPlayerCharacterType(new SetPlayerCharacterTypeCommand { CharacterType = FellowName.Lanyon });
            // Entry followed by stay is what fires the inner portal's scene transition.
            host.Run("trigger enter Portal/TriggerBox Player/TriggerBox");
            host.Run("trigger stay Portal/TriggerBox Player/TriggerBox");
            host.Run("frame 2");
            Assert.Contains("[SceneTransition] Level_03_A -> Level_03_C", Log);
            Assert.Contains("LoadingScene loaded", Log);
            var level = Object.FindObjectOfType<LevelScene>();
            Assert.Equal(("Level_03_C", "Level_03_A", "Level_03_C"), (level.sceneName, level.Settings.prevSceneName, PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurSceneName").AsString));
            // A player spawned in the new scene comes up as Lanyon with the Lanyon body.
            player = Example.Host.Spawn("Prefabs/Characters/Player").GetComponent<BasePlayerView>();
            host.Run("frame 2");
            Assert.Equal((FellowName.Lanyon, "Lanyon"), (player.BasePlayer.CharacterType, player.bodyType));
        }

        [Fact]
        public void PortalsFireOncePerNormalEntryToTheFirstLevelWhoseConditionHolds()
        {
            // Five portals follow the player. Unchanged portals lead to Level_03_B, per the last
            // asserts.
            var o = Level("Characters/Player", "Objects/Portal", "Objects/Portal", "Objects/Portal", "Objects/Portal", "Objects/Portal");
            var portals = o.Skip(1).Select(p => p.GetComponent<BasePortalView>()).ToArray();
            // A level parameter of "01_A" sends this portal to Level_01_A.
            portals[1]._LevelParameter = "01_A";
            // An empty parameter leaves no next scene, which logs an error instead of
            // transitioning.
            portals[2]._LevelParameter = "";
            // An outer portal logs its own transition message and never the scene transition one.
            portals[3]._Type = PortalType.Outer;
            portals[4].transform.position = new Vector3(2, 0, 0);
            host.Run("frame 2");
            var box = o[0].transform.Find("TriggerBox").GetComponent<Collider2D>();
            // Trigger messages are sent straight to each portal's TriggerBox with the player's
            // collider, so no physics step is needed.
            void Enter(int i, string message = "OnTriggerEnter2D") { portals[i].transform.Find("TriggerBox").SendMessage(message, box); }
            void Stay(int i) { Enter(i, "OnTriggerStay2D"); }

            // Entry happens during the Event status, so the stay after the switch back to Normal
            // must not fire.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            Enter(0);
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Normal\"}");
            Stay(0);
            Enter(2); Stay(2);
            Enter(3); Stay(3);
            Enter(4); Stay(4);
            Assert.DoesNotContain("[SceneTransition]", Log);
            Assert.Contains("Error: nextscene is null, should check nextscene", Log);
            Assert.Contains("[TransitionOuterLevel]", Log);

            // With Chapter set to 2, the portals' condition holds and transitions can fire.
            host.Run("lua Variable[\"Chapter\"] = 2");
            // One entry with two stays must produce exactly one transition line, as counted below.
            Enter(0); Stay(0); Stay(0);
            Enter(1); Stay(1);
            Assert.Single(Log.Split('\n'), l => l.StartsWith("[SceneTransition] Level_03_A -> Level_03_B"));
            Assert.Contains("[SceneTransition] Level_03_A -> Level_01_A", Log);
        }

        [Fact]
        public void SetPlayerCharacterTypeChangesTheTypeAndAnnouncesIt()
        {
            var player = Level("Characters/Player")[0].GetComponent<BasePlayerView>();
            host.Run("frame 2");
            var heard = new List<PlayerCharacterChangedEvent>();
            // Every published event is collected, so the test can check that exactly one was sent.
            uFrameKernel.EventAggregator.GetEvent<PlayerCharacterChangedEvent>().Subscribe(heard.Add);
            player.ExecuteSetPlayerCharacterType(new SetPlayerCharacterTypeCommand { CharacterType = FellowName.Lanyon });
            // The new type is also written to the dialogue database as the Player actor's
            // CharacterType field.
            Assert.Equal((FellowName.Lanyon, "Lanyon", "Lanyon"), (player.BasePlayer.CharacterType, player.bodyType,
                PixelCrushers.DialogueSystem.DialogueLua.GetActorField("Player", "CharacterType").AsString));
            Assert.Contains("CharacterTypeChanged : Lanyon", Log);
            Assert.Equal("Lanyon", heard.Single().nextPlayerName);
        }
    }
}
