/*
 * Exercises the sequencer commands that start minigames. Each test plays a sequence string through
 * the example host and runs one engine frame. It then publishes FinishMinigameCommand and checks
 * three things: the game status, whether an MMSequencerCommand component still exists, and the
 * StartMinigameCommand events caught by the constructor's subscription. The `started` list lives
 * for the whole test but Play clears it, so assertions on it only see the commands of the latest
 * sequence.
 */
using System.Collections.Generic;
using System.Linq;
using PixelCrushers.DialogueSystem;
using PixelCrushers.DialogueSystem.SequencerCommands;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using Xunit;

namespace Welravia.Tests
{
    public class SequencerTests : EngineTest
    {
        readonly Example.Host host;
        /// <summary>
        /// Holds every StartMinigameCommand published on the uFrame aggregator, in publish order,
        /// because the constructor passes Add as the handler.
        /// </summary>
        readonly List<StartMinigameCommand> started = new List<StartMinigameCommand>();

        public SequencerTests()
        {
            host = Start();
            // The subscription is made after Start so it listens on the engine this test instance
            // just started; it is never disposed, so it records until the test ends.
            uFrameKernel.EventAggregator.GetEvent<StartMinigameCommand>().Subscribe(started.Add);
        }

        /// <summary>Plays the sequence as a conversation would and runs a frame so the command starts.</summary>
        void Play(string sequence)
        {
            started.Clear();
            host.Run("sequence " + sequence);
            Engine.Frame();
        }

        /// <summary>
        /// The frame after publishing lets a running command react to the finish before the caller
        /// reads Status or Running.
        /// </summary>
        void Finish() { host.Run("publish FinishMinigameCommand"); Engine.Frame(); }

        static GameStatus Status { get { return MMTools.GameManager.GameStatus; } }
        /// <summary>
        /// The tests read the presence of any MMSequencerCommand in the scene as "a minigame
        /// command is still running".
        /// </summary>
        static bool Running { get { return Object.FindObjectOfType<MMSequencerCommand>() != null; } }

        /// <summary>
        /// Packs the five published fields into one tuple so a single Assert.Equal checks a whole
        /// command; a missing password compares as null.
        /// </summary>
        static (MinigameCategory, int, float, int, string) Fields(StartMinigameCommand c)
        {
            return (c.MinigameCategory, c.MinigameNumber, c.Timer, c.Goal, c.Password);
        }

        [Fact]
        public void PuzzleMinigameRunsInMinigameStatusUntilFinished()
        {
            // Starting from Event rather than Normal shows that finishing a puzzle returns to the
            // status held before it, not to a fixed one.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Event\"}");
            Play("PuzzleMinigame(30)");
            Assert.Equal(GameStatus.Minigame, Status);
            // Puzzle commands publish a goal of 1, while every other category in these tests
            // publishes 0.
            Assert.Equal((MinigameCategory.Puzzle, 0, 30f, 1, (string)null), Fields(started.Single()));
            Finish();
            Assert.Equal(GameStatus.Event, Status);
            Assert.False(Running);
            // A second finish after the command is gone must change nothing, so the Popup status
            // set here has to survive it.
            host.Run("publish GameStatusChangeCommand {\"NextStatus\":\"Popup\"}");
            Finish();
            Assert.Equal(GameStatus.Popup, Status);
        }

        [Fact]
        public void RunawayMakeDrugChaseAndStartMinigameSwitchTheStatusUntilFinished()
        {
            // Each tuple holds the sequence text, category, number and timer; arguments left out
            // arrive as 0.
            foreach (var (sequence, category, number, timer) in new[] {
                ("RunawayMinigame()", MinigameCategory.Runaway, 0, 0f),
                ("MakeDrugMinigame(2, 45)", MinigameCategory.MakeDrug, 2, 45f),
                ("ChasingMinigame(1)", MinigameCategory.Chase, 1, 0f) })
            {
                Play(sequence);
                Assert.Equal(GameStatus.Minigame, Status);
                Assert.Equal((category, number, timer, 0, (string)null), Fields(started.Single()));
                Finish();
                Assert.Equal((GameStatus.Normal, false), (Status, Running));
            }
            // StartMinigame() switches to Minigame and keeps running, but it publishes no
            // StartMinigameCommand, so `started` stays empty.
            Play("StartMinigame()");
            Assert.Equal((GameStatus.Minigame, true), (Status, Running));
            Assert.Empty(started);
            Finish();
            Assert.Equal((GameStatus.Normal, false), (Status, Running));
            Assert.Contains("RunawayMinigame End", Log);
            Assert.Contains("StartMinigame End", Log);
        }

        [Fact]
        public void TouchAndLetterMinigamesLeaveTheStatus()
        {
            // Unlike the cases above, Touch and Letter commands run while the status stays Normal.
            foreach (var (sequence, category, number, timer) in new[] {
                ("TouchMinigame(3, 10)", MinigameCategory.Touch, 3, 10f), ("TouchMinigame()", MinigameCategory.Touch, 0, 0f),
                ("LetterMinigame(4)", MinigameCategory.ReadLetter, 4, 0f), ("LetterMinigame()", MinigameCategory.ReadLetter, 0, 0f) })
            {
                Play(sequence);
                Assert.Equal((category, number, timer, 0, (string)null), Fields(started.Single()));
                Assert.Equal((GameStatus.Normal, true), (Status, Running));
                Finish();
                Assert.False(Running);
            }
        }

        [Fact]
        public void FindPasswordMinigameStopsOnTheStartButton()
        {
            // The second argument becomes the password string rather than a timer, so the timer
            // stays at 0.
            Play("FindPasswordMinigame(5, 1234)");
            Assert.Equal((MinigameCategory.FindPassword, 5, 0f, 0, "1234"), Fields(started.Single()));
            Finish();
            // A finish alone does not end this command; only the start-button callback followed by
            // a frame does.
            Assert.True(Running);
            FindPasswordMinigameUIView.OnStartButtonClickCallback();
            Engine.Frame();
            Assert.False(Running);
        }

        [Fact]
        public void ShowPasswordHintCancelsTheConversationWhenClosedUnsolved()
        {
            var popups = new List<ShowPasswordMiniGamePopupCommand>();
            uFrameKernel.EventAggregator.GetEvent<ShowPasswordMiniGamePopupCommand>().Subscribe(popups.Add);
            // Reflection sets CurrentConversationState so that each case starts with a live
            // conversation whose clearing can be observed.
            var conversation = typeof(DialogueManager).GetProperty("CurrentConversationState");
            // Each case is the hint type, whether a MinigameSuccessEvent comes before closing, and
            // whether the conversation should end; only an unsolved Lock cancels it.
            foreach (var (type, solved, canceled) in new[] { ("Lock", false, true), ("Lock", true, false), ("Note", true, false), ("Note", false, false) })
            {
                // The flag is reset per case because a cancelling case leaves it true for the next
                // one.
                DialogueLua.SetVariable("IsConversationCanceled", false);
                conversation.SetValue(null, new ConversationState());
                Play("ShowPasswordHint(Hint_01, " + type + ")");
                Assert.Equal(("Hint_01", type), (popups.Last().gdeKey, popups.Last().hintType));
                if (solved) host.Run("publish MinigameSuccessEvent");
                // Closing the popup through its own callback ends the command, and the following
                // frame lets it finish.
                popups.Last().CloseCallback();
                Engine.Frame();
                Assert.False(Running);
                Assert.Equal(canceled, DialogueLua.GetVariable("IsConversationCanceled").AsBool);
                Assert.Equal(canceled, DialogueManager.CurrentConversationState == null);
            }
        }

        [Fact]
        public void ParametersDefaultToZeroAndSubscriptionsEndWithTheirCommand()
        {
            // "two" is not a number, so MakeDrug's number falls back to 0. The semicolon runs both
            // commands in one Play, and they are recorded in that order.
            Play("MakeDrugMinigame(two); PuzzleMinigame()");
            Assert.Equal(new[] { (MinigameCategory.MakeDrug, 0, 0f, 0, (string)null), (MinigameCategory.Puzzle, 0, 0f, 1, (string)null) },
                started.Select(Fields));
            Finish();
            Assert.Equal((GameStatus.Normal, false), (Status, Running));

            Play("ChasingMinigame(1)");
            // Destroying the command by hand checks that its finish subscription goes with it: the
            // later finish finds no listener and the status stays Minigame.
            Object.Destroy(Object.FindObjectOfType<MMSequencerCommand>());
            Engine.Frame();
            Finish();
            Assert.Equal(GameStatus.Minigame, Status);

            // With two FindPassword commands running, one start-button click plus a frame must
            // leave exactly one of them alive.
            Play("FindPasswordMinigame(1, 11); FindPasswordMinigame(2, 22)");
            FindPasswordMinigameUIView.OnStartButtonClickCallback();
            Engine.Frame();
            Assert.Single(Object.FindObjectsOfType<SequencerCommandFindPasswordMinigame>());
        }
    }
}
