/*
 * The King's dialogue box, which works in two modes. InstantSpeech formats and shows the whole
 * text at once, with the OK button shown if requested. TypingMachine stores the formatted text and
 * clears the box, then StartSaying types the text out while the King talks; OK appears when typing
 * finishes. Initialize registers the OK button and the cancel areas with the given input receiver.
 * The expected order is Create, then Initialize, then StartSaying for typing mode.
 */
using System;
using peldador.NewToyWars;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using peldador.Utils.Typing;
using UnityEngine;

namespace peldador.MedievalToyWars.InterfaceElements
{
	[DisallowMultipleComponent]
	public class KingChat : MonoBehaviour
	{
		//--------
		//serialized atributes
		//--------
		[SerializeField]
		King _king;
		[SerializeField]
		MultiplePositionsSetter _okPositionsSetter;
		[SerializeField]
		TypingBehaviour _typingBehaviour;
		[SerializeField]
		tk2dTextMesh _textMesh;
		[SerializeField]
		GameObject _okButton;
		[SerializeField]
		GameObject[] _touchableAreasToCancel;

		//--------
		//private atributes
		//--------
		Tk2dTextMeshContainer mTextMeshContainer;
		bool mShowOk;
		string mTextToSpeech;
		KingChatMode mCurrentMode;
		private KingChatOkPositions _mOkPosition = KingChatOkPositions.BottomRight;
		
		/// <summary>
		/// Only StartSaying sets this. Until then, taps on the cancel areas are ignored, including
		/// in InstantSpeech mode.
		/// </summary>
		bool _mAlreadyStartedTyping;

		void Awake()
		{
			mTextMeshContainer = new Tk2dTextMeshContainer(_textMesh);
			_mAlreadyStartedTyping = false;
			// Typing writes into the same text mesh that the container formats.
			_typingBehaviour.TypingMethod = new tk2dTypingMethod(_textMesh);
			_typingBehaviour.TextInterpreter = new NormalTextInterpreter();
			_typingBehaviour.FinishedTyping += OnFinishedTyping;

			// OK stays hidden until typing ends, or until InstantSpeech shows it.
			_okButton.SetActive(false);
		}

		//--------
		// properties
		//--------
		public KingChatOkPositions OkPosition
		{
			get { return _mOkPosition; }
			set
			{
				_mOkPosition = value;
				// The setter applies the position group whose name is the enum value, for example
				// BottomRight.
				EvaluateOkPosition();
			}
		}

		public bool IsTyping
		{
            get { return _typingBehaviour.IsTyping; }
        }

        public bool AlreadyStartedTyping
        {
            get
            {
                return _mAlreadyStartedTyping;
            }
        }

        //--------
        // eventos
        //--------
        public delegate void KingChatHandler(KingChat kingChat);


		//--------
		//event handlers
		//--------
		void EvaluateOkPosition()
		{
			_okPositionsSetter.SetPositionsOfGroup(OkPosition.ToString());
		}

		/// <summary>
		/// The completed flag is ignored, so the King goes idle and OK appears however typing
		/// ended.
		/// </summary>
		private void OnFinishedTyping(bool completed)
		{
			_king.PlayAnimation(KingAnimations.Idle);
			if (mShowOk)
				_okButton.SetActive(true);
		}

		public void CancelChat()
		{
				_typingBehaviour.End(false);
			}

		//--------
		//public methods
		//--------
		public void Initialize(IInputReceivable inputReceivable, KingChatMode kingChatMode, string text,bool showOk, Action closeAction)
		{
			switch (kingChatMode)
			{
				case KingChatMode.InstantSpeech:
					TextMeshFormatter.FormatTextMeshFollowingTemplate(mTextMeshContainer, text, true);
                    _okButton.SetActive(showOk);
					break;
				case KingChatMode.TypingMachine:
					mShowOk = showOk;
					// The formatted string is kept for StartSaying, and the box is emptied so
					// nothing shows before typing begins.
					mTextToSpeech = TextMeshFormatter.FormatTextMeshFollowingTemplate(mTextMeshContainer, text, false);
					mTextMeshContainer.Text = string.Empty;
					break;
			}
			mCurrentMode = kingChatMode;

			// The self-assignment runs the setter, so the current OK position is applied to this
			// chat.
			OkPosition = OkPosition;

			if (showOk)
            {
                // Press-start does nothing; releasing the OK button calls closeAction.
                inputReceivable.RegisterButtonAction(
                    _okButton.name,
                    delegate (GameObject gameobject) { /* Pressed started */ },
                    delegate (GameObject gameobject) { closeAction(); }
                    );
			}

			foreach (GameObject touchableAreaToCancel in _touchableAreasToCancel)
			{
                inputReceivable.RegisterButtonAction(
                     touchableAreaToCancel.name,
                     delegate (GameObject gameobject) { /* Pressed started */ },
                     delegate (GameObject gameobject)
                     {
                         // While text is typing, the first tap cuts it short; a tap after typing
                         // has stopped calls closeAction if one was given.
                         if (_mAlreadyStartedTyping)
                         {
                             if (IsTyping)
                                 CancelChat();
                             else if (closeAction != null)
                                 closeAction();
                         }
                     }
                     );
			}
		}

		public void StartSaying(float delayToWrite = GameConstants.DEFAULT_TYPING_DELAY)
		{
			_mAlreadyStartedTyping = true;
			// Types the text stored by Initialize in TypingMachine mode, with delayToWrite passed
			// to the typing behaviour.
			_typingBehaviour.Begin(mTextToSpeech, delayToWrite);
			_king.PlayAnimation(KingAnimations.Talking);
			SoundController.PlayKingSpeech();
		}


        public static KingChat Create()
        {
            // Loads the prefab named KingChat from the interface folder under Resources and
            // returns a new instance of it.
            KingChat result = (KingChat)Instantiate(Resources.Load<KingChat>(NewToyWars.Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(KingChat).Name));

            return result;
        }
    }
}
