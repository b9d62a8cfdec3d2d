using System.Linq;
using PixelCrushers.DialogueSystem;
using uFrame.Kernel;
using UniRx;

namespace Welravia
{
    /// <summary>
    /// The game's conversation side: answers a search for a valid conversation at once, through
    /// the sender's ConversationInfo, and plays the player's gossip as a bark.
    /// </summary>
    public class ConversationService : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();

            this.OnEvent<FindValidConversationCommand>().Subscribe(FindValidConversation).DisposeWith(this);

            this.OnEvent<StartPlayerGossipCommand>().Subscribe(command =>
            {
                DialogueManager.Bark(command.conversationTitle, command.speaker, command.barkHistory);
            })
            .DisposeWith(this);
        }

        /// <summary>
        /// The first entry of the named conversation whose condition holds; null when there is none.
        /// </summary>
        void FindValidConversation(FindValidConversationCommand command)
        {
            var conversation = DialogueManager.MasterDatabase.GetConversation(command.AvailableConversationList);
            var entry = conversation == null ? null : conversation.dialogueEntries.FirstOrDefault(e => Lua.IsTrue(e.conditionsString));
            command.Sender.ConversationInfo = entry == null ? null : new ConversationInfo
            {
                StartDialogueEntryID = entry.id,
                Type = entry.LookupValue("ConversationType").ConvertStringToEnum<ConversationType>(),
            };
        }
    }
}
