/*
 * Describes a popup: its type, width, text, optional close action and optional buttons, where each
 * button pairs a title with an action and a back-button flag. Every constructor forwards to the
 * five-argument one, and PopupSizes values are cast to int for the width.
 */
using System;

namespace peldador.MedievalToyWars.Views {
	public class PopupDatapack {
		private PopupType _mPopupType;
		private int _mPopupWidth;
		private string _mText;
		private Action _mOnCloseAction;
		private ButtonDefinition[] _mButtons;
		
		public PopupDatapack(PopupType popupType, int width, string text) : this(popupType, width, text, null, null) {}
		public PopupDatapack(PopupType popupType, int width, string text, Action onCloseAction) : this(popupType, width, text, onCloseAction, null) {}
		/// <summary>
		/// E.g. passing a PopupSizes value and text only stores the size's integer value as the
		/// width and leaves both the close action and Buttons null.
		/// </summary>
		public PopupDatapack(PopupType popupType, PopupSizes popupSize, string text) : this(popupType, (int) popupSize, text, null, null) {}
		public PopupDatapack(PopupType popupType, PopupSizes popupSize, string text, Action onCloseAction) : this(popupType, (int) popupSize, text, onCloseAction, null) {}
		public PopupDatapack(PopupType popupType, PopupSizes popupSize, string text, params ButtonDefinition[] buttons) : this(popupType, (int) popupSize, text, null, buttons) {}
		public PopupDatapack(PopupType popupType, PopupSizes popupSize, string text, Action onCloseAction, params ButtonDefinition[] buttons) : this(popupType, (int) popupSize, text, onCloseAction, buttons) {}
		
		/// <summary>
		/// The buttons array is stored by reference. When no buttons are passed through the shorter
		/// overloads, Buttons is null rather than empty, so readers must check for null.
		/// </summary>
		public PopupDatapack(PopupType popupType, int width, string text, Action onCloseAction, params ButtonDefinition[] buttons) {
			_mPopupType = popupType;
			_mPopupWidth = width;
			_mText = text;
			_mOnCloseAction = onCloseAction;
			_mButtons = buttons;
		}
		
		public PopupType PopupType {
			get {
				return _mPopupType;
			}
		}
		
		public int Width {
			get {
				return _mPopupWidth;
			}
		}
		
		public string Text {
			get {
				return _mText;
			}
		}
		
		public Action OnCloseAction {
			get {
				return _mOnCloseAction;
			}
		}
		
		public ButtonDefinition[] Buttons {
			get {
				return _mButtons;
			}
		}
		
		public class ButtonDefinition {
			private string _mTitle;
			private Action _mActionToDo;
			private bool _mRespondsBackButton;
			
			/// <summary>
			/// RespondsBackButton is false unless the caller passes true.
			/// </summary>
			public ButtonDefinition(string title, Action actionToDo, bool respondsBackButton = false) {
				_mTitle = title;
				_mActionToDo = actionToDo;
				_mRespondsBackButton = respondsBackButton;
			}
			
			public string Title {
				get {
					return _mTitle;
				}
			}
			
			public Action ActionToDo {
				get {
					return _mActionToDo;
				}
			}
			
			public bool RespondsBackButton {
				get {
					return _mRespondsBackButton;
				}
			}
		}
	}
}
