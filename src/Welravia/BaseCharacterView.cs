/*
 * Builds and drives a character's visible body and its movement. SetupCharacter reads an
 * object-status record by key, builds or reuses the body prefab, sets its idle animation, attaches
 * an optional custom-setting prefab and starts the trigger-setup coroutine. SetupBody has to run
 * first, because it assigns body, characterAutoAction and _polygonCollider2D, which the animation,
 * movement, fade and visibility methods use. Movement goes through the PolyNavAgent found in
 * Awake: Move turns off the body's nav obstacle and sets a destination, and the arrival callback
 * OnReached calls StopMove, which turns the obstacle back on. ResetObject marks a pooled character
 * as not in use and destroys one that was not pooled.
 */
using System;
using System.Collections;
using PolyNav;
using PixelCrushers.DialogueSystem;
using SmoothMoves;
using UnityEngine;
using uFrame.Kernel;
using uFrame.MVVM;
using uFrame.MVVM.Views;


namespace Welravia
{
    /// <summary>
    /// BaseNPCView의 필드 변수 수정사항을 SwapCharacterInfo에 추가해줘야 함
    /// </summary>
    public struct SwapCharacterInfo
    {
        public string name;

        public string bodyType;
        public Transform body;

        public Vector3 isoPosition;

        /// <summary>
        /// Takes a snapshot of the view's current name, body type, body and iso position. Transform
        /// is a class, so body refers to the same Transform as the view rather than a copy of it;
        /// destroying that body later also leaves this field pointing at a destroyed object.
        /// </summary>
        public SwapCharacterInfo(BaseCharacterView view)
        {
            name = view.BaseCharacter.Name;

            bodyType = view.bodyType;
            body = view.body;

            isoPosition = view.IsoObject.Position;
        }
    }
    
    public class BaseCharacterView : BaseCharacterViewBase
    {
        /// <summary>
        /// bodyType and body are set only at runtime by SetupBody and are not serialized, so a
        /// prefab or scene never carries them. body stays null until the first SetupBody that
        /// builds a body.
        /// </summary>
        [NonSerialized]
        public string bodyType;
        [NonSerialized]
        public Transform body;
        [NonSerialized]
        public CharacterAutoAction characterAutoAction;

        protected BoneAnimation _boneAni;
        protected PolyNavAgent _polyNav;
        protected Vector3 _nextWorldPos;

        protected PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI _barkUI;
        protected PolygonCollider2D _polygonCollider2D;

        /// <summary>
        /// Set to true in Awake; nothing in this class changes it afterwards.
        /// </summary>
        public bool FacingLeft { get; set; }

        protected bool _isTriggerIconAndTriggerBoxAndGossipUISetup;

        protected OverrideActorName _overrideActorName;

        protected override void OnEnable()
        {
            base.OnEnable();
            if (_polyNav != null)
            {
                // Each time the character is enabled, primeGoal is reset to the spot where it now
                // stands.
                _polyNav.primeGoal = transform.position;
                // Re-subscribes the handlers that OnDisable removed; those Awake attached are
                // removed first, so each handler stays attached once.
                _polyNav.OnDestinationReached -= OnDestinationReached;
                _polyNav.OnDestinationInvalid -= OnDestinationInvalid;
                _polyNav.OnDestinationReached += OnDestinationReached;
                _polyNav.OnDestinationInvalid += OnDestinationInvalid;
            }

            // Looks for a PolyNav2D in the scene on every enable; if none is found, the agent
            // keeps whatever map it already had.
            PolyNav2D mapInScene = FindObjectOfType<PolyNav2D>();
            if (mapInScene != null && _polyNav != null)
            {
                _polyNav.map = mapInScene;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (_polyNav != null)
            {
                // Detaching here means a disabled character gets no destination callbacks;
                // OnEnable attaches the handlers again.
                _polyNav.OnDestinationReached -= OnDestinationReached;
                _polyNav.OnDestinationInvalid -= OnDestinationInvalid;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_polyNav != null)
            {
                _polyNav.OnDestinationReached -= OnDestinationReached;
                _polyNav.OnDestinationInvalid -= OnDestinationInvalid;
            }
        }

        public override void Awake()
        {
            base.Awake();
            FacingLeft = true;

            _polyNav = GetComponent<PolyNavAgent>();
            // Requires a child named BarkUI: transform.Find returns null without one, and the
            // chained GetComponent call then throws.
            _barkUI = transform.Find("BarkUI").GetComponent<PixelCrushers.DialogueSystem.TextMeshPro.TextMeshProBarkUI>();

            _overrideActorName = transform.GetOrAddComponent<OverrideActorName>();

            if (_polyNav != null)
            {
                _polyNav.OnDestinationReached += OnDestinationReached;
                _polyNav.OnDestinationInvalid += OnDestinationInvalid;
            }
        }

        public override void SpeedChanged(float speed)
        {
            Debug.Log($"speed : {speed}", this.gameObject);
            // The new speed becomes the agent's maxSpeed; without an agent the value is only
            // logged.
            if (_polyNav != null) _polyNav.maxSpeed = speed;
        }

        public virtual IEnumerator Move(Vector2 pos)
        {
            // When the body has a polygon collider, its nav obstacle is switched off and one frame
            // passes before the destination is set. StopMove re-enables the obstacle under the
            // same check, so the two conditions must stay matched.
            if (_polygonCollider2D != null)
            {
                characterAutoAction.polyNavObstacle.enabled = false;
                yield return null;
            }

            characterAutoAction.updateAnimation = true;
            // OnReached is passed as the completion callback, so the end of every move runs
            // StopMove.
            _polyNav.SetDestination(pos, OnReached);
        }

        public virtual void StopMove()
        {
            // Both steps are guarded, so calling this without an agent or without a collider skips
            // only that step.
            if (_polyNav != null) _polyNav.Stop();
            if (_polygonCollider2D != null)
            {
                characterAutoAction.polyNavObstacle.enabled = true;
            }
        }

        /// <summary>
        /// Empty virtual hook; this class does nothing with the snapshot.
        /// </summary>
        public virtual void SwapCharacter(SwapCharacterInfo dest)
        {
        }

        public virtual IEnumerator LookAt(Transform target)
        {
            // target must not be null, because its name is read first. Movement stops, the
            // coroutine waits for the end of the frame, and then the body turns toward
            // target.position; with no characterAutoAction it only stops.
            Debug.Log($"LookAt : {target.name}", gameObject);
            StopMove();
            yield return new WaitForEndOfFrame();
            
            if (characterAutoAction != null)
            {
                characterAutoAction.SetDirection(target.position);
            }
        }

        public override IEnumerator FadeIn(float duration = 1.5f)
        {
            Debug.Log($"{nameof(FadeIn)}", gameObject);
            // Waits one frame, then runs the body's fade-in and finishes only when that coroutine
            // does; characterAutoAction must already exist from SetupBody.
            yield return null;
            yield return StartCoroutine(characterAutoAction.FadeIn(duration));
        }

        /// <summary>
        /// For a NPC on the map, use ResetObject() instead of dontDestroy property.
        /// </summary>
        public override IEnumerator FadeOut(bool dontDestroy = false, float duration = 1.5f)
        {
            Debug.LogFormat(this.gameObject, $"dontDestroy : {dontDestroy}, duration : {duration}");
            // A duration of zero or less skips the fade. For example, FadeOut(true, 0) deactivates
            // the object at once.
            if (duration > 0) yield return StartCoroutine(characterAutoAction.FadeOut(duration));

            if (dontDestroy == true) gameObject.SetActive(false);
            else ResetObject();
        }

        public override void SetVisible(bool visible)
        {
            Debug.Log($"SetVisible : {visible}", gameObject);

            if (visible) characterAutoAction.SetVisible();
            else characterAutoAction.SetInvisible();
        }

        public virtual void SetupCharacter(string statusKey)
        {
            Debug.Log($"[SetupCharacter]", gameObject);
            Debug.Log($"statusKey : {statusKey}", gameObject);
            // Builds the status record from statusKey; the three setup steps below all read from
            // this one record.
            var gdeGameObjectStatus = new GameDataEditor.GDEGame_ObjectStatusDataData(statusKey);

            // 생성된 캐릭터들은 해당 bool을 true로 만들어주자.
            _isObjectPoolObj = true;

            // 1. SetupBody
            SetupBody(gdeGameObjectStatus);
            SetupAnimationClip(gdeGameObjectStatus);

            SetupCustomSetting(gdeGameObjectStatus);

            // StartCoroutine cannot run on an inactive GameObject, so the trigger setup is skipped
            // while the object is inactive. SetupObjectExecuted is the other path that starts it.
            if (gameObject.activeSelf)
            {
                StartCoroutine(SetupTriggerIconAndTriggerBoxAndGossipUI());
            }
        }

        public override void SetupObjectExecuted(SetupObjectCommand command)
        {
            base.SetupObjectExecuted(command);

            // OnSetupObject에 _codex값을 할당하기 전에 StartCoroutine으로 호출하여 _codex값이 같은 프레임에서 반영되지 않음.
            StartCoroutine(SetupTriggerIconAndTriggerBoxAndGossipUI());
        }

        protected virtual void SetupCustomSetting(GameDataEditor.GDEGame_ObjectStatusDataData gdeGameObjectStatus)
        {
            Debug.Log($"[SetupCustomSetting]", gameObject);

            // The path is built from this GameObject's name, so a custom setting exists only if a
            // prefab with that name is under Prefabs/Characters/CustomSettings. A missing prefab
            // means none is added. Each call instantiates a new child and does not remove earlier
            // CustomSetting children.
            var customSettingPrefab = Resources.Load<GameObject>("Prefabs/Characters/CustomSettings/" + name);

            if (customSettingPrefab == null)
            {
                return;
            }

            var obj = Instantiate(customSettingPrefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to this
            // character.
            obj.transform.SetParent(transform, false);
            obj.name = "CustomSetting";
        }

        protected virtual void SetupBody(GameDataEditor.GDEGame_ObjectStatusDataData gdeGameObjectStatus)
        {
            Debug.Log($"SetupBody. bodyType : {gdeGameObjectStatus.bodyType}", gameObject);
            // If bodyType is empty, the old body and the animation stay as they are;
            // SetupAnimationClip then works on whatever body already exists, and skips with none.
            if (string.IsNullOrEmpty(gdeGameObjectStatus.bodyType))
            {
                Debug.LogWarningFormat("bodyType is empty or null. please input bodyType. ObjectName : {0}, Key : {1}", name, gdeGameObjectStatus.Key);
                return;
            }

            Debug.LogFormat(gameObject, "curBody : {0}, nextBody : {1}", bodyType, gdeGameObjectStatus.bodyType);

            if (body != null)
            {
                // A matching body type keeps the body and only resets it and refreshes its
                // direction settings. For example, a current "A" with a requested "A" returns
                // here, while a requested "B" destroys the old body and builds a new one.
                if (string.Equals(bodyType, gdeGameObjectStatus.bodyType))
                {
                    characterAutoAction.Reset();

                    // 변경하려는 바디타입과 기존 바디타입이 같더라도 characterDirectionType이 바뀌어야 할 수 있다.
                    characterAutoAction.characterDirectionType = gdeGameObjectStatus.directionType.ConvertStringToEnum<CharacterDirectionType>();

                    // 변경하려는 바디타입과 기존 바디타입이 같더라도 isDirectionChangeAvailable이 바뀌어야 할 수 있다. 
                    characterAutoAction.isDirectionChangeAvailable = gdeGameObjectStatus.isDirectionChangeAvailable;
                    return;
                }
                else
                {
                    // Destroy takes effect at the end of the frame, so the old body is still a
                    // child while the new one is created below.
                    Destroy(body.gameObject);
                }
            }

            Debug.Log($"Instantiate Body : {gdeGameObjectStatus.bodyType}", gameObject);
            // The prefab is loaded through ResourceManager with the World cache lifetime. It must
            // carry a CharacterAutoAction, because Reset is called on that component right after
            // instantiation.
            var bodyPrefab = ResourceManager.Load<GameObject>("Prefabs/Characters/Bodies/", gdeGameObjectStatus.bodyType, ResourceManager.CacheLifeTime.World);
            var instance = Instantiate(bodyPrefab);
            body = instance.transform;
            body.SetParent(transform, false);

            _boneAni = body.GetComponent<BoneAnimation>();
            characterAutoAction = body.GetComponent<CharacterAutoAction>();
            characterAutoAction.Reset();

            // 바디타입이 변경된 경우 characterDirectionType도 변경해줘야 함.
            characterAutoAction.characterDirectionType = gdeGameObjectStatus.directionType.ConvertStringToEnum<CharacterDirectionType>();
            // 바디타입이 변경된 경우 isDirectionChangeAvailable도 변경해줘야 함.
            characterAutoAction.isDirectionChangeAvailable = gdeGameObjectStatus.isDirectionChangeAvailable;

            // bodyType is updated only after a new body is built, so the comparison above always
            // reflects the body that is actually attached.
            bodyType = gdeGameObjectStatus.bodyType;

            // This is null when the body has no PolygonCollider2D, and then Move and StopMove
            // leave the nav obstacle alone.
            _polygonCollider2D = body.GetComponent<PolygonCollider2D>();
            body.name = "Body";

            Debug.Log("InstantiateBody Succuess", gameObject);
        }

        protected virtual void SetupAnimationClip(GameDataEditor.GDEGame_ObjectStatusDataData gdeGameObjectStatus)
        {
            Debug.Log($"[SetupAnimationClip] {gdeGameObjectStatus.defaultAnimationName}", gameObject);

            // With no default animation name, or no body yet, the current idle animation is left
            // unchanged.
            if (string.IsNullOrEmpty(gdeGameObjectStatus.defaultAnimationName) || characterAutoAction == null)
            {
                Debug.Log($"default animation is empty : {gdeGameObjectStatus.Key}", gameObject);
                return;
            }

            characterAutoAction.SetIdleAnimation(gdeGameObjectStatus.defaultAnimationName);
            Debug.Log($"characterAutoAction.IdleAnimClipName : {gdeGameObjectStatus.defaultAnimationName}", gameObject);
        }
        protected virtual IEnumerator SetupTriggerIconAndTriggerBoxAndGossipUI()
        {
            // Finishes at once in this class. Being a virtual coroutine, it is the place where a
            // derived view can add its trigger setup.
            yield break;
        }

        /// <summary>
        /// Empty virtual hooks for the start of a bark, its end and each bark line.
        /// </summary>
        public virtual void OnBarkStart(Transform actor)
        {
        }

        public virtual void OnBarkEnd(Transform actor)
        {
        }

        public virtual void OnBarkLine(Subtitle subtitle)
        {
        }

        public void OnReached(bool isReached)
        {
            // isReached is ignored: both true and false stop the agent and re-enable the obstacle.
            StopMove();
        }

        /// <summary>
        /// Empty handlers; these are what Awake, OnEnable, OnDisable and OnDestroy attach to and
        /// detach from the agent's events.
        /// </summary>
        public void OnDestinationReached()
        {
        }

        public void OnDestinationInvalid()
        {
        }

        public override void OnGameStatusNormalChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusNormalChanged(data);

            // Normal상태<->Event상태는 SceneReloadHandle컴포넌트에서 상태를 변경하는 행동(behaviour)을 실행함.
            // 그런데 OnGameStatusEventChanged에서 _barkUI.Hide()를 호출하여
            // 이벤트 상태(Magpie등장 대기시점)로 진입할 때 BarkUI가 사라진다.
            // 이벤트 상태에서 Normal상태로 돌아올 때(SceneReload 대기시점) Barkui가 다시 출력되도록 수정함. (2021.10.12)
            if (_barkUI != null && _barkUI.IsPlaying) _barkUI.Show();
        }

        public override void OnGameStatusEventChanged(GameStatusChangedEvent data)
        {
            base.OnGameStatusEventChanged(data);

            // 대화시스템에서 Barkui가 사용된 적이 있다면 
            // (이 객체가 BarkUI컴포넌트를 들고 있고) BarkUI컴포넌트가 들고 있는 _BarkFlags가 0이 아니면(몇몇 값은 들고 있으면)
            // SceneReload에서 설정한 바닐라 월드로 돌아올 때 BarkUI가 보임
            // 그래서 이벤트타일이 설정된 시점에서 BarkUI를 감추도록 수정
            if (_barkUI != null)
            {
                _barkUI.Hide();
            }
        }

        public override void ResetObject()
        {
            base.ResetObject();
            Debug.Log("ResetObjectForPooling", this.gameObject);
            Debug.LogFormat(this.gameObject, "isObjectPoolObj : {0}, isObjectInUse : {1}", _isObjectPoolObj, isObjectInUse);

            // The character is removed from the game manager's character collection in both
            // branches below.
            this.Publish(new RemoveItemInGameManagerCollectionCommand
            {
                CollectionType = CollectionType.Character,
                Item = this.gameObject
            });

            // pooling되는 객체
            if (_isObjectPoolObj)
            {
                // A pooled character (_isObjectPoolObj, which SetupCharacter sets to true) stays
                // in the scene: its movement stops and it is marked not in use, but it is not
                // deactivated here. Any other character is destroyed.
                StopMove();
                isObjectInUse = false;
            }
            // 생성자를 통해서 생성된 객체
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
