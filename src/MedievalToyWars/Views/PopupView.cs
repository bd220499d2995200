/*
 * Message popup that resizes to its text and shows zero, two or three buttons. OnDataPackReceived
 * sets the wrap width from the requested width, commits the text and grows the background's
 * height. It then moves the close button to the top-right corner and keeps each used button at the
 * same distance from the bottom edge. SetText repeats the vertical resize when the text changes
 * later. Physics pauses in OnStart and resumes when removal begins, and the close action runs
 * after removal finishes.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Attributes;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.Utils.Text;
using peldador.tk2d;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	/// <summary>
	/// Caches the text mesh and sliced sprite found among its children; both properties are null
	/// until Awake has run.
	/// </summary>
	public class PopupButton : MonoBehaviour
	{
		private tk2dTextMesh _mTextMesh;
		public tk2dTextMesh TextMesh
		{
			get
			{
				return _mTextMesh;
			}
		}
		
		private tk2dSlicedSprite _mBackground;
		public tk2dSlicedSprite Background
		{
			get
			{
				return _mBackground;
			}
		}
		
		private void Awake()
		{
			_mTextMesh = GetComponentInChildren<tk2dTextMesh>();
			_mBackground = GetComponentInChildren<tk2dSlicedSprite>();
		}
	}

	public class PopupView : IInputReceivable
	{
		[SerializeField] private GameObject _closeButton = null;
		[SerializeField] private tk2dTextMesh _text = null;
		[SerializeField] private tk2dSlicedSprite _popupBackground = null;
        [SerializeField] private tk2dBaseSprite _king = null;
        [SerializeField] private PopupButton[] _buttons = null;

		/// <summary>
		/// Stays null for popups without buttons; otherwise it holds the buttons that SetText must
		/// reposition.
		/// </summary>
		private PopupButton[] mUsedButtons;

		private Action mOnCloseAction;
		private Action mBackButtonAction;
		
		public string Text
		{
			get
			{
				return _text.text;
			}
			set
			{
				SetText(value);
			}
		}

		private void Awake ()
		{
			RegisterButtonAction(_closeButton.name, go => {}, go =>
			                                                 {
			                                                 	Close();
			                                                 });
		}

		public override void OnStart ()
		{
			PhysicsPauseManager.Instance.Pause();
		}

		public void SetCloseButtonVisibility(bool isVisible)
		{
			if(isVisible)
			{
				// Showing the button cancels any pending timeout so ShowCloseButton does not fire
				// again later.
				GameTimeScheduler.RemoveAll(ShowCloseButton);
			}
			_closeButton.gameObject.SetActive(isVisible);
		}

		public void SetCloseButtonTimeout(float time)
		{
			// Any earlier timeout is cancelled first, so only the latest call's delay applies.
			GameTimeScheduler.RemoveAll(ShowCloseButton);
			GameTimeScheduler.Schedule(GameTimeScheduler.ScheduleType.Normal, ShowCloseButton, 1, time);
		}

		private void ShowCloseButton()
		{
			SetCloseButtonVisibility(true);
		}

		private void SetText(string text)
		{
			Vector3 textSize = _text.gameObject.GetSize();
			Vector3 sizeOfBackground = _popupBackground.gameObject.GetSize();

			_text.text = text;
			_text.maxChars = text.Length;
			_text.Commit();

			Vector3 newTextSize = _text.gameObject.GetSize();
			// This is the vertical padding between the old background and the old text, kept
			// constant around the new text.
			float backgroundHeightDifference = sizeOfBackground.y - textSize.y;
			// Converts world size back to sprite dimension units. For a background 5 tall, text 3
			// tall and new text 4 tall, the result is 6; with texel size 0.01 and scale 1 that
			// gives 600.
			float newPopupHeight = (newTextSize.y + backgroundHeightDifference) / _popupBackground.GetCurrentSpriteDef().texelSize.y / _popupBackground.scale.y;
			_popupBackground.dimensions = new Vector2(_popupBackground.dimensions.x, newPopupHeight);
			
			Vector3 newSize = _popupBackground.gameObject.GetSize();
			// Puts the close button at half the background's width and height, its top-right
			// corner.
			_closeButton.transform.localPosition = new Vector3(newSize.x / 2, newSize.y / 2, _closeButton.transform.localPosition.z);

			if(mUsedButtons != null)
			{
				foreach (PopupButton button in mUsedButtons)
				{
					BoxCollider buttonCollider = button.GetComponent<BoxCollider>();

					// Measures the button's distance from the old bottom edge. With the background
					// at y 0 and 4 tall, a button at -1.5 gives -0.5; at a new height of 6 it
					// moves to 0-3+0.5 = -2.5.
					float currentRelativeButtonHeight = _popupBackground.transform.localPosition.y - sizeOfBackground.y / 2 - button.transform.localPosition.y;
					float newHeight = _popupBackground.transform.localPosition.y - newSize.y / 2 - currentRelativeButtonHeight;

					button.transform.localPosition = new Vector3(button.transform.localPosition.x, 
					                                                                      newHeight, 
					                                                                      button.transform.localPosition.z);
				}
			}

            // The king is placed at the left edge of the resized background and moved by the
            // KING_X_DISLOCATION constant.
            UpdateKingPosition(newSize);
		}

        private void UpdateKingPosition(Vector2 backgroundSize)
        {
            Vector2 kingMeshSize = _king.gameObject.GetSize();
            _king.transform.localPosition = new Vector3(-backgroundSize.x / 2 - kingMeshSize.x / 2 + GameConstants.KING_X_DISLOCATION, 0f, _king.transform.localPosition.z);
        }

		private void Close()
		{
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}
		
		public override void OnDataPackReceived (object dataPack)
		{
			PopupDatapack datapack = (PopupDatapack)dataPack;
			mOnCloseAction = datapack.OnCloseAction;
			
			Vector3 textSize = _text.gameObject.GetSize();
			Vector3 sizeOfBackground = _popupBackground.gameObject.GetSize();

			int totalWidthToIncrease = datapack.Width;
			
			// Example: with Width 300, background width 250 and wrap width 200, the difference is
			// 300-(250-100) = 150 and the new wrap width is 300.
			float currentFirstLineWidth = _text.wordWrapWidth / 2; //As anchor is on left, the size to increase is only the half here
			int horizontalDifference = totalWidthToIncrease - (int)(_popupBackground.dimensions.x - currentFirstLineWidth);
			int width = horizontalDifference * 2;

			string text = datapack.Text;
			_text.wordWrapWidth = width;
			_text.text = text;
			_text.maxChars = text.Length;
			_text.Commit();

			Vector3 newTextSize = _text.gameObject.GetSize();
			float backgroundHeightDifference = sizeOfBackground.y - textSize.y;
			float newPopupHeight = (newTextSize.y + backgroundHeightDifference) / _popupBackground.GetCurrentSpriteDef().texelSize.y / _popupBackground.scale.y;
			// The width is taken directly from the datapack in sprite dimension units, while the
			// height comes from the fitted text.
			_popupBackground.dimensions = new Vector2(datapack.Width, newPopupHeight);
			
			Vector3 newSize = _popupBackground.gameObject.GetSize();
			_closeButton.transform.localPosition = new Vector3(newSize.x / 2, newSize.y / 2, _closeButton.transform.localPosition.z);


#region Buttons

			// For any type other than ThreeButtons the loop hides from the last button downward.
			// TwoButtons hides only the last one; every other type hides them all.
			if(datapack.PopupType != PopupType.ThreeButtons)
			{
				for (int i = _buttons.Length - 1; i >= (datapack.PopupType == PopupType.TwoButtons ? _buttons.Length - 1 : 0); i--)
				{
					_buttons[i].gameObject.SetActive(false);
				}
			}

			if (datapack.PopupType == PopupType.TwoButtons || datapack.PopupType == PopupType.ThreeButtons)
			{
				List<PopupButton> usedButtons = new List<PopupButton>();
				// Uses the first two or three entries of _buttons and reads datapack.Buttons at
				// the same index, so the datapack needs at least that many definitions.
				for (int i = 0; i < (datapack.PopupType == PopupType.TwoButtons ? 2 : 3); i++)
				{
					PopupButton currentPopupButton = _buttons[i];
					usedButtons.Add(currentPopupButton);

					PopupDatapack.ButtonDefinition buttonDefinition = datapack.Buttons[i];
					
					TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(currentPopupButton.TextMesh), buttonDefinition.Title, true);

					RegisterButtonAction(currentPopupButton.gameObject.name, go => {}, go =>
					{
						buttonDefinition.ActionToDo();
					});
					
					// If several definitions respond to the back button, the last one in order
					// wins.
					if(buttonDefinition.RespondsBackButton)
					{
						mBackButtonAction = buttonDefinition.ActionToDo;
					}

				    BoxCollider buttonCollider = currentPopupButton.GetComponent<BoxCollider>();

					float currentRelativeButtonHeight = _popupBackground.transform.localPosition.y - sizeOfBackground.y / 2 - currentPopupButton.transform.localPosition.y;
					float newHeight = _popupBackground.transform.localPosition.y - newSize.y / 2 - currentRelativeButtonHeight;

				    float offset = 0;

				    if (datapack.PopupType == PopupType.TwoButtons)
					{
						// Two buttons sit symmetrically around the center. A collider 2 wide with
						// spacing 0.2 gives offsets -1.2 and +1.2.
						offset = (buttonCollider.size.x / 2 + GameConstants.SPACE_BETWEEN_BUTTONS_IN_POPUP) * (i == 0 ? -1 : 1);      
					}
				    else if (datapack.PopupType == PopupType.ThreeButtons)
				    {
				        // With three buttons the middle one stays centered and the outer ones move
				        // a full collider width plus the spacing to each side.
				        if (i == 1) //The central one
				        {
                            offset = 0;
				        }
				        else
				        {
                            offset = (buttonCollider.size.x + GameConstants.SPACE_BETWEEN_BUTTONS_IN_POPUP) * (i == 0 ? -1 : 1);      				            
				        }
				    }

				    currentPopupButton.transform.localPosition = new Vector3(offset,
					                                                                      newHeight, 
					                                                                      currentPopupButton.transform.localPosition.z);
				}

				// Kept so that later SetText calls can move these buttons with the background.
				mUsedButtons = usedButtons.ToArray();
			}
#endregion

            UpdateKingPosition(newSize);
			
			// The close button starts visible only for a simple message; other popups can reveal
			// it later through SetCloseButtonTimeout.
			SetCloseButtonVisibility(datapack.PopupType == PopupType.SimpleMessage);
		}

		public override void OnLayerEffectStarted(bool removing)
		{
			if (removing)
			{
				// Undoes the pause from OnStart as soon as removal starts, rather than after the
				// effect ends.
				PhysicsPauseManager.Instance.Resume();
			}
		}

		public override void OnLayerEffectFinished(bool removing)
		{
			if (removing)
			{
				if (mOnCloseAction != null)
				{
					mOnCloseAction();
				}
			}
		}

		public override bool OnEscapeKeyDown()
		{
			// Escape prefers the button marked to respond to the back key, closes only when the
			// close button is visible, and always reports the key as handled.
			if(mBackButtonAction != null)
			{
				mBackButtonAction();
			}
			else if(_closeButton.activeSelf)
			{
				Close();
			}
			return true;
		}
		
		private void OnDestroy ()
		{
			// Cancels a pending reveal so the scheduler does not call ShowCloseButton on a
			// destroyed popup.
			GameTimeScheduler.RemoveAll(ShowCloseButton);
		}
	}
}
