/*
 * Runs IAP quest events over the event bus and keeps all of its state in Dialogue System Lua
 * variables. Setup wires five subscriptions. Unlocking flags the quest and, unless the unlock came
 * from the debug UI, queues a popup action. Playing snapshots the main-story position into the
 * *JustBeforeIAPQuestEvent variables, publishes a Start event and moves to the event's level.
 * Returning or cancelling copies that snapshot back into the LastSaved* variables and
 * CurQuestDate, empties it and announces End or Cancel, so PlayIAPQuestEvent must have run before
 * either.
 */
using System;
using System.Linq;
using uFrame.IOC;
using uFrame.Kernel;
using UniRx;
using UnityEngine;

namespace Welravia
{
    public class IAPEventService : IAPEventServiceBase
    {
        public override void Setup()
        {
            base.Setup();

            // Each subscription is tied to the service with DisposeWith, so disposing the service
            // ends all five.
            this.OnEvent<UnlockIAPQuestEventCommand>()
                .Subscribe(OnUnlockIAPQuestEvent)
                .DisposeWith(this);

            // The service hears its own Start event, published by PlayIAPQuestEvent, and responds
            // by refreshing quests.
            this.OnEvent<IAPQuestEventEvent>()
                .Where(a => a.State == IAPQuestEventState.Start)
                .Subscribe(_ =>
                {
                    OnIAPEventStart();
                })
                .DisposeWith(this);

            // Leaving for the main menu while JHTools.IsOnIAPQuestEvent reports true cancels the
            // event without a scene transition back.
            this.OnEvent<GameStatusChangedEvent>()
                .Where(a => a.Status == GameStatus.GameToMainMenu && JHTools.IsOnIAPQuestEvent())
                .Subscribe(_ =>
                {
                    OnIAPEventCancel();
                })
                .DisposeWith(this);

            this.OnEvent<PlayIAPQuestEventCommand>()
                .Subscribe(PlayIAPQuestEvent)
                .DisposeWith(this);

            this.OnEvent<ReturnToMainStoryCommand>()
                .Subscribe(a => ReturnToMainStory(a.IsCanceled))
                .DisposeWith(this);
        }

        private void OnUnlockIAPQuestEvent(UnlockIAPQuestEventCommand command)
        {
            // Set even when ByDebugUI is true, so a debug unlock changes quest data but queues no
            // popup.
            PixelCrushers.DialogueSystem.DialogueLua.SetQuestField(command.QuestMainName, "IsEventUnlocked", true);

            if (!command.ByDebugUI)
            {
                // The popup is only built here; it is published later, when the queued status
                // action runs.
                ShowModalPopupCommand modalPopupCommand = new ShowModalPopupCommand();
                // The header reads "<localized additional-cases text>: <the quest's localized
                // EventName>".
                modalPopupCommand.Header = string.Format("{0}: {1}",
                    ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_AdditionalCases),
                    PixelCrushers.DialogueSystem.DialogueLua.GetLocalizedQuestField(command.QuestMainName, "EventName").AsString);

                // The first paragraph's key is built from the quest name: quest "Case7" gives
                // "Local_HiddenQuest_AdditionalMessage_Case7".
                modalPopupCommand.Description = string.Format("{0}\n\n{1}", 
                    ResourceManager.GetLocalizedText("Local_HiddenQuest_AdditionalMessage_" + command.QuestMainName),
                    ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Timeline_CanPurchaseItInTimeline_Description));

                // Button 1 opens the timeline; button 2 only publishes the new-notice command.
                modalPopupCommand.Button1Callback = () =>
                {
                    Publish(new OpenTimelineUICommand());
                };
                modalPopupCommand.Button1Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Move);

                modalPopupCommand.Button2Callback = () =>
                {
                    Publish(new ShowTimelineUINewNoticeCommand());
                };
                modalPopupCommand.Button2Description = ResourceManager.GetLocalizedText(GameDataEditor.GDEItemKeys.Game_LocalizedText_Local_Close);

                NormalStatusActionInfo iapQuestEventInfo = new NormalStatusActionInfo();
                iapQuestEventInfo.NormalStatusActionType = NormalStatusActionType.IAPQuestOpen;
                // The lambda captures modalPopupCommand, so publishing the popup waits until
                // whatever handles normal status actions invokes it.
                iapQuestEventInfo.Action = () =>
                {
                    Publish(modalPopupCommand);
                };

                AddActionToNormalStatusActionCommand addActionToNormalStatusActionCommand = new AddActionToNormalStatusActionCommand();
                addActionToNormalStatusActionCommand.NormalStatusActionInfo = iapQuestEventInfo;
                Publish(addActionToNormalStatusActionCommand);
            }
        }

        private void PlayIAPQuestEvent(PlayIAPQuestEventCommand command)
        {
            Debug.Log("iapEventMainName : " + command.IAPQuestEventMainName);

            // Read before any variable is overwritten; this is the scene the transition below
            // unloads.
            string curSceneName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurSceneName").AsString;
            string lastQuestMainName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestMainName").AsString;
            // When the last saved quest has succeeded, the snapshot is taken from quest data
            // instead of from the live scene and player position.
            if (PixelCrushers.DialogueSystem.QuestLog.GetQuestState(lastQuestMainName) == PixelCrushers.DialogueSystem.QuestState.Success)
            {
                // Only the first listed level counts: an Entry_1_Level of "3,7" gives "Level_3",
                // and an empty field gives just "Level_".
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("SceneNameJustBeforeIAPQuestEvent", "Level_" + PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(lastQuestMainName, "Entry_1_Level").AsString.Split(',')[0]);
                // In this branch the snapshot stores Vector3.zero, not the player's current
                // position.
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("PlayerPositionJustBeforeIAPQuestEvent", Vector3.zero);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestDateJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(lastQuestMainName, "Entry_1_Date").AsString);

                int questGameOrder = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(lastQuestMainName, "QuestGameOrder").AsInt;
                // The snapshot's last quest is the one before it in game order, skipping IAP
                // quests. Its full name appends the entry count, so "Case4" with 3 entries becomes
                // "Case4_3".
                string prevQuestName = DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuest(questGameOrder).Name;
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameJustBeforeIAPQuestEvent", prevQuestName);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameJustBeforeIAPQuestEvent", prevQuestName + "_" + PixelCrushers.DialogueSystem.QuestLog.GetQuestEntryCount(prevQuestName));

                PixelCrushers.DialogueSystem.Item prevQuestExceptExperimentJournal = DSHelper.GetPrevItemInOrderOfQuestExceptIAPQuestAndExperimentJournal(questGameOrder);
                // If there is no earlier quest outside IAP quests and the experiment journal,
                // empty strings are stored instead.
                if (prevQuestExceptExperimentJournal == null)
                {
                    PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent", string.Empty);
                    PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent", string.Empty);
                }
                else
                {
                    string prevQuestNameExceptExperimentJournalStr = prevQuestExceptExperimentJournal.Name;
                    PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent", prevQuestNameExceptExperimentJournalStr);
                    PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent", prevQuestNameExceptExperimentJournalStr + "_" + PixelCrushers.DialogueSystem.QuestLog.GetQuestEntryCount(prevQuestNameExceptExperimentJournalStr));
                }

                // The succeeded quest's events are reset only after all its fields above have been
                // read.
                DSHelper.ResetAllEventsInQuest(lastQuestMainName);
            }
            else
            {
                // Otherwise the snapshot is the live state: the current scene, player position and
                // quest date, plus the LastSaved* quest names as they stand.
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("SceneNameJustBeforeIAPQuestEvent", curSceneName);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("PlayerPositionJustBeforeIAPQuestEvent", MMTools.Player.IsoObject.Position);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestDateJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurQuestDate").AsString);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestMainName").AsString);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestFullName").AsString);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestMainNameExceptExperimentJournal").AsString);
                PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastSavedQuestFullNameExceptExperimentJournal").AsString);
            }

            // Stored in both branches so ReturnToMainStory and OnIAPEventCancel can give the
            // player back the character they had.
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("PlayerCharacterTypeJustBeforeIAPQuestEvent", PixelCrushers.DialogueSystem.DialogueLua.GetActorField("Player", "CharacterType").AsString);
            // Read back later to name the event in End or Cancel events and to pick the quest
            // reset on cancel.
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("CurIAPQuestEventMainName", command.IAPQuestEventMainName);

            // A previously failed event quest has its events reset before it is replayed.
            if (PixelCrushers.DialogueSystem.QuestLog.GetQuestState(command.IAPQuestEventMainName) == PixelCrushers.DialogueSystem.QuestState.Failure)
            {
                DSHelper.ResetAllEventsInQuest(command.IAPQuestEventMainName);
            }

            // The same first-entry rule as above, applied to the event quest's own Entry_1_Level
            // list.
            string nextSceneName = "Level_" + PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(command.IAPQuestEventMainName, "Entry_1_Level").AsString.Split(',')[0];
            Debug.LogFormat("curSceneName : {0}, nextSceneName : {1}", curSceneName, nextSceneName);

            string nextPlayerCharacterType = PixelCrushers.DialogueSystem.DialogueLua.GetQuestField(command.IAPQuestEventMainName, "StartPlayerCharacterType").AsString;
            Debug.Log("nextPlayerCharacterType : " + nextPlayerCharacterType);
            // An event quest with no StartPlayerCharacterType starts the player as Utterson.
            if (string.IsNullOrEmpty(nextPlayerCharacterType))
            {
                nextPlayerCharacterType = FellowName.Utterson.ToString();
            }

            // The order is: the timeline closes, then the Start event triggers a quest refresh,
            // then the transition unloads curSceneName for the event level behind a hint loading
            // screen.
            uFrameKernel.EventAggregator.Publish(new CloseTimelineUICommand());
            uFrameKernel.EventAggregator.Publish(new IAPQuestEventEvent() { IAPQuestEventMainName = command.IAPQuestEventMainName, State = IAPQuestEventState.Start });
            uFrameKernel.EventAggregator.Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = curSceneName,
                LoadSceneName = nextSceneName,
                LoadingType = LoadingType.Hint,
                SceneSettings = new LevelSceneSettings() { prevSceneName = curSceneName, playerCharacterType = MMTools.ConvertStringToEnum<FellowName>(nextPlayerCharacterType) },
                IsFadeOut = true,
            });
        }

        /// <summary>
        /// Ends a played event. It reads the snapshot, restores the main-story variables and clears
        /// the snapshot. Then it announces End or Cancel and transitions back to the saved scene
        /// with the saved character and position.
        /// </summary>
        private void ReturnToMainStory(bool isCanceled)
        {
            Debug.Log("ReturnToMainStory");
            Debug.Log("isCanceled : " + isCanceled);

            // All snapshot values are read first because ClearIAPEventData below sets them to
            // empty.
            string curSceneName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurSceneName").AsString;
            string sceneNameJustBeforeIAPQuestEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("SceneNameJustBeforeIAPQuestEvent").AsString;
            string playerCharacterTypeJustBeforeIAPQuestEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("PlayerCharacterTypeJustBeforeIAPQuestEvent").AsString;
            // The position was stored with SetVariable and comes back as a string, which
            // StringExtension.ToVector3 parses.
            Vector3 playerPositionJustBeforeIAPQuestEvent = StringExtension.ToVector3(PixelCrushers.DialogueSystem.DialogueLua.GetVariable("PlayerPositionJustBeforeIAPQuestEvent").AsString);
            string curIAPQuestEventMainName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString;

            // The restore must come before the clear, since it reads the same variables that
            // ClearIAPEventData empties.
            RestoreDialogueVariable();
            ClearIAPEventData(isCanceled);

            // Cancel and End differ only in the state published here and in the quest reset done
            // inside ClearIAPEventData.
            if (isCanceled)
            {
                uFrameKernel.EventAggregator.Publish(new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPQuestEventMainName, State = IAPQuestEventState.Cancel });
            }
            else
            {
                uFrameKernel.EventAggregator.Publish(new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPQuestEventMainName, State = IAPQuestEventState.End });
            }

            // Unlike the trip out, this uses a black-screen load and passes the saved position;
            // after a succeeded last quest, that position is Vector3.zero.
            uFrameKernel.EventAggregator.Publish(new SceneTransitionCommand()
            {
                UnloadSceneName = curSceneName,
                LoadSceneName = sceneNameJustBeforeIAPQuestEvent,
                LoadingType = LoadingType.BlackScreen,
                SceneSettings = new LevelSceneSettings() { prevSceneName = curSceneName, playerCharacterType = MMTools.ConvertStringToEnum<FellowName>(playerCharacterTypeJustBeforeIAPQuestEvent), playerPos = playerPositionJustBeforeIAPQuestEvent },
                IsFadeOut = true,
            });
        }

        /// <summary>
        /// Discards the event run. On cancel it resets the event quest's events, then it refreshes
        /// quests and empties every snapshot variable and CurIAPQuestEventMainName. Callers must
        /// read and restore anything they need before calling it.
        /// </summary>
        private void ClearIAPEventData(bool isCanceled)
        {
            Debug.Log("isCanceled : " + isCanceled);

            string lastQuestFullNameJustBeforeIAPEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestFullNameJustBeforeIAPQuestEvent").AsString;
            Debug.Log("lastQuestFullNameJustBeforeIAPEvent : " + lastQuestFullNameJustBeforeIAPEvent);
            string curIapQuestEventMainName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString;
            if (isCanceled)
            {
                // Only cancellation resets the event quest; after a normal end, its quest state is
                // left as the run left it.
                DSHelper.ResetAllEventsInQuest(curIapQuestEventMainName);
            }
            Publish(new RefreshQuestCommand() { Argument = null });

            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("CurIAPQuestEventMainName", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("SceneNameJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("PlayerCharacterTypeJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("PlayerPositionJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestDateJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent", string.Empty);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent", string.Empty);
        }

        /// <summary>
        /// Runs on the Start event, after PlayIAPQuestEvent has already stored
        /// CurIAPQuestEventMainName and the snapshot.
        /// </summary>
        private void OnIAPEventStart()
        {
            Publish(new RefreshQuestCommand() { Argument = null });
        }

        /// <summary>
        /// Cancels an event when the game returns to the main menu. No scene transition carries the
        /// character type here, so it is written back to the Player actor directly before the
        /// shared restore and clear steps.
        /// </summary>
        private void OnIAPEventCancel()
        {
            string playerCharacterTypeJustBeforeIAPQuestEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("PlayerCharacterTypeJustBeforeIAPQuestEvent").AsString;
            PixelCrushers.DialogueSystem.DialogueLua.SetActorField("Player", "CharacterType", playerCharacterTypeJustBeforeIAPQuestEvent);
            // Read before ClearIAPEventData empties it, so the Cancel event still names the quest.
            string curIAPQuestEventMainName = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("CurIAPQuestEventMainName").AsString;

            RestoreDialogueVariable();
            ClearIAPEventData(true);

            Publish(new IAPQuestEventEvent() { IAPQuestEventMainName = curIAPQuestEventMainName, State = IAPQuestEventState.Cancel });
        }

        /// <summary>
        /// Copies the four snapshot quest names back into the LastSaved* variables and the snapshot
        /// date into CurQuestDate, undoing changes made during the event run. It reads the
        /// snapshot, so it must run before ClearIAPEventData.
        /// </summary>
        private void RestoreDialogueVariable()
        {
            string lastQuestMainNameJustBeforeIAPEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestMainNameJustBeforeIAPQuestEvent").AsString;
            string lastQuestFullNameJustBeforeIAPEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestFullNameJustBeforeIAPQuestEvent").AsString;
            string lastQuestMainNameExceptExperimentJournalJustBeforeIAPEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestMainNameExceptExperimentJournalJustBeforeIAPQuestEvent").AsString;
            string lastQuestFullNameExceptExperimentJournalJustBeforeIAPEvent = PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestFullNameExceptExperimentJournalJustBeforeIAPQuestEvent").AsString;

            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastSavedQuestMainName", lastQuestMainNameJustBeforeIAPEvent);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastSavedQuestFullName", lastQuestFullNameJustBeforeIAPEvent);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastSavedQuestMainNameExceptExperimentJournal", lastQuestMainNameExceptExperimentJournalJustBeforeIAPEvent);
            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("LastSavedQuestFullNameExceptExperimentJournal", lastQuestFullNameExceptExperimentJournalJustBeforeIAPEvent);

            PixelCrushers.DialogueSystem.DialogueLua.SetVariable("CurQuestDate", PixelCrushers.DialogueSystem.DialogueLua.GetVariable("LastQuestDateJustBeforeIAPQuestEvent").AsString);
        }
    }
}
