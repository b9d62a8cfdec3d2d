/*
 * Tests the gossip trigger icon shown over characters and objects, the grow, bob and fade
 * animation of TriggerIconNewVC, and the Behavior Designer tasks that turn a character. Level
 * loads Level_03_A, spawns the layout and the requested prefabs, runs two frames so they start,
 * and only then begins collecting StartPlayerGossipCommand into gossips. Changing the status to
 * Normal is what lets the player icon show a valid gossip entry. After one bark per level, the
 * icon stays off until a LevelStartReadyEvent in state Start. Clicks go through the host by object
 * path, and the assertions read icon visibility, sprite names, facing direction and the Log.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Welravia.Tests
{
    public class GossipTests : EngineTest
    {
        /// <summary>
        /// Set by Level, so each test must call Level before using the host or the Status helper.
        /// </summary>
        Example.Host host;
        /// <summary>
        /// Only holds commands published after Level subscribed, not any from start-up or spawning.
        /// </summary>
        readonly List<StartPlayerGossipCommand> gossips = new List<StartPlayerGossipCommand>();

        /// <summary>A level scene with the objects spawned into it and started.</summary>
        GameObject[] Level(params string[] prefabs)
        {
            host = Start();
            host.Run("publish LoadSceneCommand {\"SceneName\":\"Level_03_A\"}");
            host.Run("frame 2");
            Example.Host.Spawn(Layout("Level.prefab"));
            // The spawned objects come back in the order the prefab names were given, so the tests
            // index them by that order.
            var objects = prefabs.Select(p => Example.Host.Spawn("Prefabs/" + p)).ToArray();
            host.Run("frame 2");
            uFrameKernel.EventAggregator.GetEvent<StartPlayerGossipCommand>().Subscribe(gossips.Add);
            return objects;
        }

        /// <summary>
        /// Builds the same JSON text command the host accepts for a status change.
        /// </summary>
        void Status(string status) { host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"" + status + "\"}"); }

        /// <summary>
        /// Whether the Canvas is enabled tells if the icon is shown. The sprite name of the Button
        /// image tells which kind of icon it is.
        /// </summary>
        static Canvas Icon(GameObject owner) { return owner.transform.Find("TriggerIcon").GetComponent<Canvas>(); }
        static Image IconImage(GameObject owner) { return owner.transform.Find("TriggerIcon/Button").GetComponent<Image>(); }
        /// <summary>
        /// Reads the direction the character faces from its CharacterAutoAction component.
        /// </summary>
        static CharacterDirectionType Facing(GameObject character) { return character.GetComponent<BaseCharacterView>().characterAutoAction.characterDirectionType; }

        [Fact]
        public void TheGossipIconBarksAValidEntryOncePerLevel()
        {
            var player = Level("Characters/Player")[0];
            Status("Normal");
            Assert.True(Icon(player).enabled);
            // A player with a valid entry in Normal status shows the direction speech-balloon
            // icon.
            Assert.Equal("TriggerIcon_SpeechBallon_Direction", IconImage(player).sprite.name);

            // Clicking publishes a single gossip command titled "GossipTouch/" plus the character
            // name, with the player's transform as speaker and a bark history. The player's own
            // icon logs no LookAt, and the icon hides once clicked.
            host.Run("click Player/TriggerIcon/Button");
            var gossip = gossips.Single();
            Assert.Equal(("GossipTouch/Player", player.transform), (gossip.conversationTitle, gossip.speaker));
            Assert.NotNull(gossip.barkHistory);
            Assert.Contains("Bark Player: Poole looked worried today.", Log);
            Assert.DoesNotContain("LookAt", Log);
            Assert.False(Icon(player).enabled);
            var bubble = player.transform.Find("BarkUI").gameObject;
            // The bark bubble follows the status: it hides in Event and comes back in Normal.
            Status("Event");
            Assert.False(bubble.activeSelf);
            Status("Normal");
            Assert.True(bubble.activeSelf);
            // After 2.5 seconds the bark has ended. The icon stays off, because the gossip is used
            // once per level.
            host.Run("wait 2.5");
            Assert.Contains("OnBarkEnd", Log);
            Assert.False(Icon(player).enabled);
            Assert.False(bubble.activeSelf);

            // A new level start makes the gossip available again, but the icon only returns in
            // Normal. A click during Event is refused by the host and publishes nothing.
            host.Run("publish LevelStartReadyEvent {\"State\":\"Start\"}");
            Status("Event");
            Assert.False(Icon(player).enabled);
            host.Run("click Player/TriggerIcon/Button");
            Assert.Contains("Player/TriggerIcon/Button is not active and interactable", Log);
            Assert.Single(gossips);
            Status("Normal");
            Assert.True(Icon(player).enabled);
            host.Run("click Player/TriggerIcon/Button");
            Assert.Equal(2, gossips.Count);
        }

        [Fact]
        public void TheGossipFollowsConditionsCharacterChangesAndResets()
        {
            var player = Level("Characters/Player")[0];
            // Chapter 0 leaves no valid entry, so the icon stays off and the search logs that it
            // found none.
            host.Run("lua Variable[\"Chapter\"] = 0");
            Status("Normal");
            Assert.False(Icon(player).enabled);
            Assert.Contains("Didn't find valid gossip", Log);

            host.Run("lua Variable[\"Chapter\"] = 2");
            Status("Normal");
            // Chapter 2 has a valid entry of quest type, so the quest balloon sprite is used.
            Assert.Equal("TriggerIcon_SpeechBallon_Quest", IconImage(player).sprite.name);
            // Making the entry invalid between showing and clicking makes the bark fail. The icon
            // stays on, so a failed bark does not use up the level's gossip.
            host.Run("lua Variable[\"Chapter\"] = 0");
            host.Run("click Player/TriggerIcon/Button");
            Assert.Contains("Dialogue System: Player has no valid bark in GossipTouch/Player", Log);
            Assert.True(Icon(player).enabled);
            host.Run("lua Variable[\"Chapter\"] = 2");
            host.Run("click Player/TriggerIcon/Button");
            Assert.Contains("Bark Player: The laboratory light is on again.", Log);

            host.Run("wait 2.5");
            // After a character change, the title uses the new name "Lanyon". The clicked object
            // and the bark speaker keep the name Player.
            host.Run("publish PlayerCharacterChangedEvent {\"nextPlayerName\":\"Lanyon\"}");
            host.Run("publish LevelStartReadyEvent {\"State\":\"Start\"}");
            Status("Normal");
            host.Run("click Player/TriggerIcon/Button");
            Assert.Equal("GossipTouch/Lanyon", gossips.Last().conversationTitle);
            Assert.Contains("Bark Player: Jekyll has not been seen for days.", Log);

            host.Run("wait 2.5");
            host.Run("publish PlayerCharacterChangedEvent {\"nextPlayerName\":\"Poole\"}");
            // Once game data is reset, Poole has no gossip available, so the icon stays off.
            host.Run("publish ResetGameDataCommand");
            Status("Normal");
            Assert.False(Icon(player).enabled);
            Assert.Contains("Has not available player gossip", Log);
        }

        [Fact]
        public void IconsGrowBobFadeAndTurnThePlayerToTheirOwner()
        {
            var o = Level("Characters/Player", "Characters/Lanyon", "Objects/LabKey");
            var npcIcon = o[1].GetComponentInChildren<TriggerIconNewVC>();
            npcIcon.SetTriggerIconActive(true);
            // Six frames after activation the icon has grown past 0.01. After a second it has
            // settled at exactly 0.01, while bobbing has moved its height.
            host.Run("frame 6");
            Assert.True(npcIcon.transform.localScale.x > 0.01f);
            var y = npcIcon.transform.position.y;
            host.Run("wait 1");
            Assert.Equal(new Vector3(0.01f, 0.01f, 0.01f), npcIcon.transform.localScale);
            Assert.NotEqual(y, npcIcon.transform.position.y);
            // Clicking an NPC icon logs LookAt with the owner's name and, two frames later, turns
            // the player to face Right.
            host.Run("click Lanyon/TriggerIcon/Button");
            host.Run("frame 2");
            Assert.Contains("LookAt : Lanyon", Log);
            Assert.Equal(CharacterDirectionType.Right, Facing(o[0]));

            var itemIcon = o[2].GetComponentInChildren<TriggerIconNewVC>();
            // The Quest type gives an object the plain quest sprite, not the speech-balloon one
            // used for characters.
            itemIcon.SetupTriggerIcon(new ConversationInfo { Type = ConversationType.Quest }, null);
            Assert.Equal("TriggerIcon_Quest", IconImage(o[2]).sprite.name);
            itemIcon.SetTriggerIconActive(true);
            host.Run("wait 1");
            // Hiding fades: at 0.35 seconds the icon is still shown, with partial alpha. By 0.75
            // seconds it is hidden, and its scale shrinks to 0.006 in x and y only.
            itemIcon.SetTriggerIconActive(false);
            host.Run("wait 0.35");
            Assert.True(Icon(o[2]).enabled);
            Assert.InRange(IconImage(o[2]).color.a, 0.1f, 0.9f);
            host.Run("wait 0.4");
            Assert.False(Icon(o[2]).enabled);
            Assert.Equal(new Vector3(0.006f, 0.006f, 0.01f), itemIcon.transform.localScale);
        }

        [Fact]
        public void IconSpritesAndInterruptedFades()
        {
            var o = Level("Characters/Lanyon", "Objects/LabKey");
            var npcIcon = o[0].GetComponentInChildren<TriggerIconNewVC>();
            npcIcon.SetupTriggerIcon(new ConversationInfo { Type = ConversationType.Direction }, null);
            Assert.Equal("TriggerIcon_SpeechBallon_Direction", IconImage(o[0]).sprite.name);
            npcIcon.SetTriggerIconActive(true);
            // Hiding in the same frame as showing skips the fade: the icon is off at once, with
            // the hidden scale.
            npcIcon.SetTriggerIconActive(false);
            Assert.Equal((false, new Vector3(0.006f, 0.006f, 0.01f)), (Icon(o[0]).enabled, npcIcon.transform.localScale));
            o[0].GetComponent<BaseObjectView>().BaseObject.ObjectType = ObjectType.Trigger;
            // An owner of type Trigger makes SetupTriggerIcon log a warning and clear the sprite,
            // whatever the conversation type.
            npcIcon.SetupTriggerIcon(new ConversationInfo(), null);
            Assert.Contains("This ObjectType is Trigger. Please Check this object Type.", Log);
            Assert.Null(IconImage(o[0]).sprite);

            var itemIcon = o[1].GetComponentInChildren<TriggerIconNewVC>();
            itemIcon.SetTriggerIconActive(true);
            itemIcon.SetTriggerIconActive(false);
            // While the icon fades out, its button is not interactable.
            host.Run("frame 5");
            Assert.False(IconImage(o[1]).GetComponent<Button>().interactable);
            // Showing it again in the middle of a fade turns it on at once, at full alpha.
            itemIcon.SetTriggerIconActive(true);
            Assert.Equal((true, 1f), (Icon(o[1]).enabled, IconImage(o[1]).color.a));
            itemIcon.SetTriggerIconActive(false);
            host.Run("frame 5");
            // Five frames into a second fade the icon is still shown.
            Assert.True(Icon(o[1]).enabled);
            // Deactivating the owner hides the icon at once, without waiting for the fade.
            o[1].SetActive(false);
            Assert.False(Icon(o[1]).enabled);
        }

        [Fact]
        public void ActivateBehaviorTreeEnablesTheTreesThatTurnACharacter()
        {
            var o = Level("Characters/Player", "Characters/Lanyon");
            var tree = o[1].AddComponent<BehaviorTree>();
            tree.enabled = false;
            // Index 4 is Up in the eight-way order checked in the next test. The tree starts
            // disabled, so the player keeps facing Down until the tree is activated.
            tree.AddTask(new SetCharacterDirectionByName { targetName = new SharedString { Value = "Player" }, directionIndex = new SharedInt { Value = 4 } });
            host.Run("frame 2");
            Assert.Equal(CharacterDirectionType.Down, Facing(o[0]));
            // The sequencer command enables the behavior trees on Lanyon, and within two frames
            // the task turns the player Up.
            host.Run("sequence ActivateBehaviorTree(Character, Lanyon)");
            host.Run("frame 2");
            Assert.True(tree.enabled);
            Assert.Equal(CharacterDirectionType.Up, Facing(o[0]));
        }

        [Fact]
        public void DirectionTasksTurnEightWaysAndFailWithoutACharacterOrBody()
        {
            var o = Level("Characters/Player", "Characters/Lanyon");
            // Runs a task outside any tree, calling OnAwake and then OnUpdate. IsNone marks the
            // shared target as unset.
            TaskStatus Turn(GameObject target, int index, bool none = false)
            {
                var task = new SetCharacterDirection { target = new SharedGameObject { Value = target, IsNone = none }, directionIndex = new SharedInt { Value = index } };
                task.OnAwake();
                return task.OnUpdate();
            }
            // The Select is lazy, so the turns happen in index order while string.Join enumerates
            // them. Indices 0 to 7 go round from Down through Left and Up to RightDown.
            var faced = Enumerable.Range(0, 8).Select(i => { Turn(o[0], i); return Facing(o[0]); });
            Assert.Equal("Down,LeftDown,Left,LeftUp,Up,RightUp,Right,RightDown", string.Join(",", faced));
            // Index 8 is out of range. The task logs it and still reports Success, and the player
            // keeps RightDown from index 7.
            Assert.Equal(TaskStatus.Success, Turn(o[0], 8));
            Assert.Contains("wrong direction input : 8", Log);
            Assert.Equal(CharacterDirectionType.RightDown, Facing(o[0]));
            // An unset target, a character without a CharacterAutoAction and an unknown name each
            // make the task fail and log a message. The by-name task reaches that failure without
            // OnAwake.
            Assert.Equal(TaskStatus.Failure, Turn(null, 0, true));
            Assert.Contains("character not exist : null", Log);
            Assert.Equal(TaskStatus.Failure, Turn(o[1], 0));
            Assert.Contains("no CharacterAutoAction component : Lanyon", Log);
            var byName = new SetCharacterDirectionByName { targetName = new SharedString { Value = "Nobody" }, directionIndex = new SharedInt() };
            Assert.Equal(TaskStatus.Failure, byName.OnUpdate());
            Assert.Contains("character not exist : Nobody", Log);

            var started = new List<StartMinigameCommand>();
            uFrameKernel.EventAggregator.GetEvent<StartMinigameCommand>().Subscribe(started.Add);
            // The arguments after the minigame name become the password string "1885" and minigame
            // number 3. The command is published, and "Cant find target" is logged as well.
            host.Run("sequence ActivateBehaviorTree(Item, Minigame_FindPassword, 1885, 3)");
            host.Run("frame");
            var c = started.Single();
            Assert.Equal((MinigameCategory.FindPassword, "1885", 3), (c.MinigameCategory, c.Password, c.MinigameNumber));
            Assert.Contains("Cant find target", Log);
        }
    }
}
