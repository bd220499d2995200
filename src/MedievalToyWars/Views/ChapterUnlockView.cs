/*
 * Announces a newly unlocked chapter: the data pack fills in the localized upper-case title, the
 * artwork sprite and a typed king message placed under the chat anchor. While the layer is shown,
 * sound volume is held low through a lock that is added when the show effect starts and released
 * when the removal effect starts. The pack's close action also runs at the start of removal. The
 * chat, the close button and the escape key all close through the same layer removal.
 */
namespace peldador.MedievalToyWars.Views {
	using System;
	
	using UnityEngine;
	
	using peldador.MedievalToyWars.ChapterDecoration;
	using peldador.MedievalToyWars.InterfaceElements;
	using peldador.MedievalToyWars.Levels;
	using peldador.NewToyWars.Attributes;
	using peldador.Utils;
	using peldador.Utils.LayerSystem;
	using peldador.tk2d;
	using peldador.Utils.Text;
	
	
	[RestrictNumberOfUsedCollections(4)]
	public class ChapterUnlockView : BaseKingChatView {
		private const string UNLOCK_TEXT_LOCALIZED_KEY_FORMAT = "CAMPAIGN_{0}_UNLOCK";
		
		[SerializeField]
		private tk2dTextMesh _chapterTitle;
		[SerializeField]
		private tk2dBaseSprite _chapterArtwork;
		[SerializeField]
		private GameObject _closeButton;
		[SerializeField]
		private GameObject _chatAnchor;
		[SerializeField]
		private OuterAura _outerAura;
		
		private Action mOnCloseAction;
		
		private void Awake() {
			RegisterButtonAction(
				_closeButton.name,
				(GameObject gameobject) => {},
				(GameObject gameobject) => {
					Close();
				}
			);
		}
		
		public override void OnStart() {
		}
		
		private void Close() {
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}
		
		/// <summary>
		/// The close action runs before the volume lock is released, and it runs at the start of
		/// removal rather than after it, unlike the OnClose events of the other views.
		/// </summary>
		public override void OnLayerEffectStarted(bool removing) {
			if (removing) {
				if (mOnCloseAction != null) {
					mOnCloseAction();
				}
				
				SoundController.RemoveLowerVolumeLock();
			} else {
				SoundController.AddLowerVolumeLock();
			}
		}
		
		public override void OnLayerEffectFinished(bool removing) {
			if (!removing) {
				KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
				_outerAura.Show();
			}
		}
		
		protected override void OnEscapeKeyDownWhenNotTyping() {
			Close();
		}
		
		protected override void OnDataPackReceived(object dataPack, KingChat kingChat) {
			ChapterUnlockDatapack chapterUnlockDatapack = (ChapterUnlockDatapack) dataPack;
			mOnCloseAction = chapterUnlockDatapack.OnCloseAction;
			
			// ToUpperInvariant upper-cases the localized title without regard to the current
			// culture.
			_chapterTitle.text = LocalizationManager.GetText("CAMPAIGNS", ChapterDataRetriever.GetLocalizedTitleKey(chapterUnlockDatapack.ChapterIdentification)).ToUpperInvariant();
			_chapterArtwork.spriteId = ChapterDataRetriever.GetArtworkSpriteIndex(chapterUnlockDatapack.ChapterIdentification);
			
			string kingMessageLocalizationKey = string.Format(UNLOCK_TEXT_LOCALIZED_KEY_FORMAT, chapterUnlockDatapack.ChapterIdentification.ChapterId);
			string kingMessage = LocalizationManager.GetText("KING", kingMessageLocalizationKey);
			// Close is passed as the chat's callback, so the chat can remove this layer itself;
			// the anchor and OkPosition are applied after Initialize.
			kingChat.Initialize(
				this,
				KingChatMode.TypingMachine,
				kingMessage,
				true,
				Close
			);
			kingChat.transform.parent = _chatAnchor.transform;
			kingChat.transform.localPosition = Vector3.zero;
			kingChat.OkPosition = KingChatOkPositions.BottomRight;
		}
	}
}
