/*
 * Fills and shows a general-purpose modal popup from a ShowModalPopupCommand: a header as a sprite
 * or text, a description with alignment and margins, up to two footer lines and up to three
 * buttons, followed by ExecuteShow. A ShowPredefinedPopupCommand is turned into a
 * ShowModalPopupCommand with localized texts and published again, so it reaches ShowModalPopup
 * through the same subscription. Each visible button closes the popup and then runs its own
 * callback. A CloseModalPopupCommand closes the popup directly. One set of widgets is reused, so
 * the Set methods overwrite or hide what they fill to keep content from the previous popup from
 * showing.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using GameDataEditor;
using TMPro;
using uFrame.Kernel;

namespace Welravia
{
    public class BaseModalPopupUIView : BaseModalPopupUIViewBase
    {
        private GameObject _goBackPanel;

        private Image _imgHeader;

        private TextMeshProUGUI _textHeader;
        private TextMeshProUGUI _textDescription;
        private TextMeshProUGUI _textFooter1;
        private TextMeshProUGUI _textFooter2;

        private Button _btnButton1;
        private Button _btnButton2;
        private Button _btnButton3;

        private TextMeshProUGUI _textButton1;
        private TextMeshProUGUI _textButton2;
        private TextMeshProUGUI _textButton3;
        
        private Transform _spaceFooterStart;
        private Transform _spaceFooterEnd;

        protected override void Awake()
        {
            base.Awake();

            // Every later lookup is relative to PnlPopupUI. Slash-separated paths such as
            // "Header/Header/Text" walk down nested children.
            _goBackPanel = uiContainer.transform.Find("PnlPopupUI").gameObject;

            _imgHeader = _goBackPanel.transform.Find("ImgHeader").GetComponent<Image>();

            _textHeader = _goBackPanel.transform.Find("Header/Header/Text").GetComponent<TextMeshProUGUI>();
            _textDescription = _goBackPanel.transform.Find("TextDesc").GetComponent<TextMeshProUGUI>();
            _textFooter1 = _goBackPanel.transform.Find("TextFooter1").GetComponent<TextMeshProUGUI>();
            _textFooter2 = _goBackPanel.transform.Find("TextFooter2").GetComponent<TextMeshProUGUI>();
            _spaceFooterStart = _goBackPanel.transform.Find("SpaceFooterStart");
            _spaceFooterEnd = _goBackPanel.transform.Find("SpaceFooterEnd");

            _btnButton1 = _goBackPanel.transform.Find("BtnGroup/BtnButton1").GetComponent<Button>();
            _btnButton2 = _goBackPanel.transform.Find("BtnGroup/BtnButton2").GetComponent<Button>();
            _btnButton3 = _goBackPanel.transform.Find("BtnGroup/BtnButton3").GetComponent<Button>();

            _textButton1 = _btnButton1.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _textButton2 = _btnButton2.transform.Find("Text").GetComponent<TextMeshProUGUI>();
            _textButton3 = _btnButton3.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        }

        protected override void Initialize()
        {
            base.Initialize();

            BaseModalPopupUI.PopupType = PopupType.OnScreen;
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            this.OnEvent<ShowModalPopupCommand>().Subscribe(a =>
            {
                ShowModalPopup(a);
            }).DisposeWith(this);
			
			// Commands published by ShowPredefinedPopup come back through the
			// ShowModalPopupCommand subscription above.
			this.OnEvent<ShowPredefinedPopupCommand>().Subscribe(ShowPredefinedPopup).DisposeWith(this);

            this.OnEvent<CloseModalPopupCommand>().Subscribe(_ =>
            {
                ExecuteClose();
            }).DisposeWith(this);
        }
		
		public void ShowModalPopup(ShowModalPopupCommand command)
		{
			// All content is set before ExecuteShow, so the popup never appears with stale or
			// half-filled widgets.
			SetHeader(command);
			SetDescription(command);
			SetFooter(command);
			SetButton(command);
			
			ExecuteShow();
		}

		private void SetHeader(ShowModalPopupCommand command)
		{
			// A sprite key takes priority over Header. When a key is given, the header text is
			// hidden and its old text is left in place.
			if (!string.IsNullOrEmpty(command.HeaderImgSpriteKey))
			{
				_imgHeader.sprite = ResourceManager.GetSpriteByGDEKey(command.HeaderImgSpriteKey, ResourceManager.CacheLifeTime.None);

				_imgHeader.gameObject.SetActive(true);
				_textHeader.gameObject.SetActive(false);
			}
			else
			{
				_imgHeader.gameObject.SetActive(false);

				_textHeader.text = command.Header;
				_textHeader.gameObject.SetActive(true);
			}
		}

		private void SetDescription(ShowModalPopupCommand command)
		{
			_textDescription.text = command.Description;

			// The description is always anchored to the bottom edge: Left becomes BottomLeft,
			// Right becomes BottomRight, and Center or any other value becomes Bottom.
			switch (command.AlignmentType)
			{
				case AlignmentType.Left:
					_textDescription.alignment = TextAlignmentOptions.BottomLeft;
					break;
				case AlignmentType.Right:
					_textDescription.alignment = TextAlignmentOptions.BottomRight;
					break;
				case AlignmentType.Center:
					_textDescription.alignment = TextAlignmentOptions.Bottom;
					break;
				default:
					_textDescription.alignment = TextAlignmentOptions.Bottom;
					break;
			}

			_textDescription.margin = command.Margins;
		}

		private void SetFooter(ShowModalPopupCommand command)
		{
			Debug.LogFormat("footer1 : {0}, footer2 : {1}", command.Footer1, command.Footer2);
			// Both spacers are shown when at least one footer has text. Example: Footer1 "" and
			// Footer2 "x" turns both spacers on, hides footer 1 and shows "x" in footer 2.
			if (string.IsNullOrEmpty(command.Footer1) && string.IsNullOrEmpty(command.Footer2))
			{
				_spaceFooterStart.gameObject.SetActive(false);
				_spaceFooterEnd.gameObject.SetActive(false);
			}
			else
			{
				_spaceFooterStart.gameObject.SetActive(true);
				_spaceFooterEnd.gameObject.SetActive(true);
			}

			if (string.IsNullOrEmpty(command.Footer1))
			{
				_textFooter1.gameObject.SetActive(false);
			}
			else
			{
				_textFooter1.text = command.Footer1;
				_textFooter1.gameObject.SetActive(true);
			}

			if (string.IsNullOrEmpty(command.Footer2))
			{
				_textFooter2.gameObject.SetActive(false);
			}
			else
			{
				_textFooter2.text = command.Footer2;
				_textFooter2.gameObject.SetActive(true);
			}
		}

		private void SetButton(ShowModalPopupCommand command)
		{
			// A button appears only when its description is non-empty; SetButtonCallback is what
			// activates it.
			if (string.IsNullOrEmpty(command.Button1Description))
			{
				_btnButton1.gameObject.SetActive(false);
			}
			else
			{
				_textButton1.text = command.Button1Description;
				SetButtonCallback(_btnButton1, command.Button1Callback);
			}

			if (string.IsNullOrEmpty(command.Button2Description))
			{
				_btnButton2.gameObject.SetActive(false);
			}
			else
			{
				_textButton2.text = command.Button2Description;
				SetButtonCallback(_btnButton2, command.Button2Callback);
			}

			if (string.IsNullOrEmpty(command.Button3Description))
			{
				_btnButton3.gameObject.SetActive(false);
			}
			else
			{
				_textButton3.text = command.Button3Description;
				SetButtonCallback(_btnButton3, command.Button3Callback);
				// Button 3 is greyed out while ForceYes is true. Buttons 1 and 2 are never given
				// an interactable value here.
				_btnButton3.interactable = !command.ForceYes;
			}
		}

		private void SetButtonCallback(Button button, UnityEngine.Events.UnityAction callback)
		{
			// Old listeners are cleared so callbacks from earlier popups do not pile up.
			// ExecuteClose is registered before the callback, and a null callback leaves the
			// button as a plain close button.
			button.onClick.RemoveAllListeners();
			button.onClick.AddListener(ExecuteClose);
			if (callback != null)
			{
				button.onClick.AddListener(callback);
			}

			button.gameObject.SetActive(true);
		}

		private void ShowPredefinedPopup(ShowPredefinedPopupCommand command)
		{
			// Each predefined type maps to fixed localized texts. The command's own Description is
			// used only by NotificationUI and Warning, and any other type publishes nothing.
			if (command.PredefinedPopupType == PredefinedPopupType.ShortageOfCurrency)
			{
				// Button 1 closes the popup and opens the in-app shop. Button 2 only closes.
				Publish(new ShowModalPopupCommand
				{
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_NotEnoughCrowns),
					Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_NotEnoughCrowns_Description),
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Move),
					Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close),
					Button1Callback = () =>
					{
						Publish(new OpenIAPShopCommand());
					}
				});
			}
			else if (command.PredefinedPopupType == PredefinedPopupType.NotificationUI)
			{
				// The notification popup has a single close button and no callback.
				Publish(new ShowModalPopupCommand
				{
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Notification),
					Description = command.Description,
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
				});
			}
			else if (command.PredefinedPopupType == PredefinedPopupType.Warning)
			{
				Publish(new ShowModalPopupCommand
				{
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Warning),
					Description = command.Description,
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Close)
				});
			}
			else if (command.PredefinedPopupType == PredefinedPopupType.QuitGame)
			{
				// Button 1 closes the popup and then calls Application.Quit. The Cancel button
				// only closes.
				Publish(new ShowModalPopupCommand()
				{
					Header = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame),
					Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame_Description),
					Button1Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_QuitGame),
					Button1Callback = Application.Quit,
					Button2Description = ResourceManager.GetLocalizedText(GDEItemKeys.Game_LocalizedText_Local_Cancel)
				});
			}
		}

        public enum PopupState
        {
            None = 0,
            Show,
            Yes,
            No
        }
    }
}
