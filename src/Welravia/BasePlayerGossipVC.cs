/*
 * Shows a tap icon over the player when a touch-gossip conversation titled "GossipTouch/" plus the
 * current character's name exists, and starts it as a bark when the icon is tapped. Awake finds
 * the view and icon, and Initialize must be called afterwards to subscribe to events and build the
 * title. Two cached checks, one for whether the conversation exists and one for whether a valid
 * entry was found, keep the database and the search from being queried again on each refresh.
 * Game-data resets, character changes, a return to Normal status and bark end clear those caches.
 * Start entries already barked are skipped until the next level start.
 */
using DG.Tweening;
using PixelCrushers.DialogueSystem;
using System.Collections.Generic;
using uFrame.Kernel;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// Base player gossip vc.
    /// </summary>
    public class BasePlayerGossipVC : BasePlayerGossipVCBase, IConversationTrigger
    {
        /// <summary>
        /// The conversation info.
        /// </summary>
        public ConversationInfo ConversationInfo { get; set; }

        /// <summary>
        /// Makes Initialize run its subscriptions only once, so repeated calls do not add duplicate
        /// handlers.
        /// </summary>
        bool _isInitialized;
        bool _isGossiping;
        /// <summary>
        /// Cached result of the database lookup, valid only while _didCheckedEventExists is true.
        /// </summary>
        bool _hasPlayerGossip;
        bool _didCheckedEventExists;
        /// <summary>
        /// While true, HasValidPlayerGossip reuses the current ConversationInfo instead of
        /// publishing a new search.
        /// </summary>
        bool _didCheckedValidGossipExists;
        /// <summary>
        /// Title passed to the start command, or null when the database has no conversation with
        /// the current title.
        /// </summary>
        string _availablePlayerGossipName;
        TriggerIconNewVC _triggerIconVC;
        BasePlayerView _basePlayerView;
        string _gossipTouchConversationTitle;
        /// <summary>
        /// The same history object goes with every start command, so sequential bark order carries
        /// over between gossips.
        /// </summary>
        BarkHistory _playerGossipBarkHistory = new BarkHistory(BarkOrder.Sequential);
        /// <summary>
        /// Start entry IDs that have already barked since the last level start.
        /// </summary>
        List<int> _usedGossipIDList = new List<int>();

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            View = transform.GetComponent<BasePlayerView>();
            _basePlayerView = View as BasePlayerView;
            // A child named "TriggerIcon" must exist, otherwise Find returns null and this line
            // throws.
            _triggerIconVC = transform.Find("TriggerIcon").GetComponent<TriggerIconNewVC>();
        }

        /// <summary>
        /// Initialize this instance.
        /// 
        /// 초기화를 분리한 이유 :
        /// BasePlayerService.CreatePlayerCharacter()에서 instance.isObjectInUse = true 로 바꿀 때 이벤트가 발생하면서 각각의 이벤트 처리
        /// 과정 중에 BasePlayerService.IsObjectInUse 등을 호출하는데 이때 Base[Player|NPC]Service.Awake()이 호출되어 있지 않아서 null
        /// 참조가 발생.
        /// </summary>
        public void Initialize()
        {
            Debug.Log($"Initialize. _isInitialized : {_isInitialized}", transform.gameObject);
            if (_isInitialized == false)
            {
                SubscribeEvent();
                // The title is rebuilt with the same prefix when the player character changes.
                _gossipTouchConversationTitle = $"GossipTouch/{BasePlayer.NameInDB}";
                // Set last, so a failure while subscribing leaves the instance uninitialized.
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Starts the player gossip.
        /// </summary>
        void StartPlayerGossip()
        {
            Debug.Log("[StartPlayerGossip]");
            StartPlayerGossipCommand command = new StartPlayerGossipCommand();
            command.conversationTitle = _availablePlayerGossipName;
            command.speaker = transform;
            command.barkHistory = _playerGossipBarkHistory;
            _basePlayerView.Publish(command);
        }

        /// <summary>
        /// Checks the and set trigger icon active.
        /// </summary>
        public void CheckAndSetTriggerIconActive()
        {
            // Shows or hides the icon from the current state. The icon object handles the
            // animation.
            _triggerIconVC.SetTriggerIconActive(CanShowTriggerIcon());
        }

        /// <summary>
        /// Determines if this instance can show trigger icon.
        /// </summary>
        /// <returns><c>true</c> if this instance can show trigger icon; otherwise, <c>false</c>.</returns>
        bool CanShowTriggerIcon()
        {
            // Hidden outside Normal status and while a bark is running, even when valid gossip
            // exists.
            return MMTools.GameManager.GameStatus == GameStatus.Normal
                && _isGossiping == false
                && HasValidPlayerGossip();
        }

        /// <summary>
        /// Determines whether this instance has player gossip.
        /// </summary>
        /// <returns><c>true</c> if this instance has player gossip; otherwise, <c>false</c>.</returns>
        bool HasPlayerGossip()
        {
            // Queries the master database once per reset. OnResetGameData clears this flag, which
            // forces a new lookup against the current title.
            if (_didCheckedEventExists == false)
            {
                _hasPlayerGossip = (DialogueManager.MasterDatabase.GetConversation(_gossipTouchConversationTitle) != null);
                if (_hasPlayerGossip)
                {
                    _availablePlayerGossipName = _gossipTouchConversationTitle;
                }
                else
                {
                    _availablePlayerGossipName = null;
                }
                _didCheckedEventExists = true;
            }

            return _hasPlayerGossip;
        }

        /// <summary>
        /// Determines whether this instance has valid player gossip.
        /// </summary>
        /// <returns><c>true</c> if this instance has valid player gossip; otherwise, <c>false</c>.</returns>
        bool HasValidPlayerGossip()
        {
            // With no matching conversation, this skips the search and clears ConversationInfo, so
            // any stale result is discarded.
            if (HasPlayerGossip())
            {
                Debug.Log("has available player gossip", transform.gameObject);
                if (_didCheckedValidGossipExists == false)
                {
                    FindValidConversationCommand command = new FindValidConversationCommand();
                    command.AvailableConversationList = _availablePlayerGossipName;
                    command.Sender = this;
                    _basePlayerView.Publish(command);
                    // ConversationInfo is read right after publishing, so only a value assigned
                    // during the Publish call, or one left from before, is seen here.
                    if (ConversationInfo != null)
                    {
                        Debug.LogFormat(transform.gameObject, "Found valid gossip. conversationTitle : {0}, StartDialogueEntryID : {1}",
                        _gossipTouchConversationTitle, ConversationInfo.StartDialogueEntryID);
                        // An entry that already barked this level is dropped, which keeps the icon
                        // hidden for it until the level restarts.
                        if (_usedGossipIDList.Contains(ConversationInfo.StartDialogueEntryID))
                        {
                            ConversationInfo = null;
                        }
                        else
                        {
                            // Points the icon at this entry and makes a tap publish the start
                            // command.
                            _triggerIconVC.SetupTriggerIcon(
                                                             ConversationInfo,
                                                             delegate
                            {
                                StartPlayerGossip();
                            });
                        }
                    }
                    else
                    {
                        Debug.Log("Didn't find valid gossip", transform.gameObject);
                    }
                    // Set even when nothing was found, so a failed search is not repeated until a
                    // reset or status change clears the flag.
                    _didCheckedValidGossipExists = true;
                }
                else
                {
                    Debug.Log("Has already checked valid gossip", transform.gameObject);
                }
            }
            else
            {
                Debug.Log("Has not available player gossip", transform.gameObject);
                ConversationInfo = null;
            }
            // For example, a second call with the flag still set returns the earlier result
            // without publishing again.
            return (ConversationInfo != null);
        }

        /// <summary>
        /// Subscribes the event.
        /// </summary>
        void SubscribeEvent()
        {
            // Forgets used entries when a level starts, but only for the player view that is in
            // use.
            _basePlayerView.OnEvent<LevelStartReadyEvent>().Where(_ => _basePlayerView.isObjectInUse).Where(a => a.State == LevelStartReadyEventState.Start).Subscribe(_ =>
            {
                _usedGossipIDList.Clear();
            }).DisposeWith(_basePlayerView);
            // Not filtered on isObjectInUse. The title changes to the next character's
            // conversation, and the caches are cleared so the next check looks it up.
            _basePlayerView.OnEvent<PlayerCharacterChangedEvent>().Subscribe(a =>
            {
                _gossipTouchConversationTitle = $"GossipTouch/{a.nextPlayerName}";
                OnResetGameData();
            }).DisposeWith(_basePlayerView);
            _basePlayerView.OnEvent<ResetGameDataCommand>().Subscribe(_ =>
            {
                OnResetGameData();
            }).DisposeWith(_basePlayerView);
            // When status leaves Normal, CanShowTriggerIcon fails on its first condition, so the
            // icon hides and the cached result is kept.
            _basePlayerView.OnEvent<GameStatusChangedEvent>().Where(_ => _basePlayerView.isObjectInUse).Where(a => a.Status != GameStatus.Normal).Subscribe(_ =>
            {
                CheckAndSetTriggerIconActive();
            }).DisposeWith(_basePlayerView);
            // When status returns to Normal, the search is forced to run again, since conditions
            // may have changed meanwhile.
            _basePlayerView.OnEvent<GameStatusChangedEvent>().Where(_ => _basePlayerView.isObjectInUse).Where(a => a.Status == GameStatus.Normal).Subscribe(_ =>
            {
                _didCheckedValidGossipExists = false;
                CheckAndSetTriggerIconActive();
            }).DisposeWith(_basePlayerView);
            // Only debug builds re-run the search after debug edits to event conditions.
            if (UnityEngine.Debug.isDebugBuild)
            {
                _basePlayerView.OnEvent<EventConditionDataChangedFromDebugEvent>().Where(_ => _basePlayerView.isObjectInUse).Subscribe(_ =>
                {
                    _didCheckedValidGossipExists = false;
                    CheckAndSetTriggerIconActive();
                }).DisposeWith(_basePlayerView);
            }
        }

        /// <summary>
        /// Clears both cache flags and the result, so the next check repeats both the database
        /// lookup and the search.
        /// </summary>
        void OnResetGameData()
        {
            ConversationInfo = null;
            _didCheckedEventExists = false;
            _didCheckedValidGossipExists = false;
        }

        /// <summary>
        /// Raises the bark start event.
        /// </summary>
        /// <param name="actor">Actor.</param>
        void OnBarkStart(Transform actor)
        {
            Debug.Log("OnBarkStart", transform.gameObject);
            _isGossiping = true;
            // Dereferences ConversationInfo, so a valid entry must be set when a bark starts.
            // Recording its ID keeps it from being offered again this level.
            _usedGossipIDList.Add(ConversationInfo.StartDialogueEntryID);
            _triggerIconVC.SetTriggerIconActive(false);
        }

        /// <summary>
        /// Raises the bark end event.
        /// </summary>
        /// <param name="actor">Actor.</param>
        void OnBarkEnd(Transform actor)
        {
            Debug.Log("OnBarkEnd", transform.gameObject);
            _isGossiping = false;
            // Forces a new search. The entry that just barked is now in the used list, so the icon
            // only reappears for a different entry.
            _didCheckedValidGossipExists = false;
            CheckAndSetTriggerIconActive();
        }
    }
}
