/*
 * Shows a king-chat panel announcing an unlocked mine. OnDataPackReceived fills in the diamond
 * reward and the unlock interval, parents the chat to an anchor and sets it up in typing mode with
 * a text keyed by the mine id. When the panel's appear effect finishes, the chat starts typing and
 * the aura shows. The close button, Escape and the chat's own finish callback all call Close; when
 * removal starts, the close action runs and the volume lock is released.
 */
using System;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.NewToyWars.Attributes;
using peldador.tk2d;
using peldador.Utils;
using peldador.Utils.LayerSystem;
using peldador.Utils.Text;
using UnityEngine;

namespace peldador.MedievalToyWars.Views
{
	[RestrictNumberOfUsedCollections(CollectionsUsedByView.List)]
    public class MineUnlockView : BaseKingChatView
	{	
		/// <summary>
		/// Filled with the mine id, for example id 3 gives "OPENED_MINE_3_TEXT" in the KING table.
		/// </summary>
		private const string MINE_UNLOCK_TEXT_LOCALIZED_KEY_FORMAT = "OPENED_MINE_{0}_TEXT";
		
		[SerializeField] private GameObject _closeButton;
		
        [SerializeField] private tk2dTextMesh _diamondQuantity;
		[SerializeField] private tk2dTextMesh _unlockedTimeText;
		
		[SerializeField] private GameObject _chatAnchor;
        [SerializeField] private OuterAura _outerAura;
		
		private Action mOnCloseAction;
		
		private void Awake()
		{
			RegisterButtonAction(_closeButton.name, go => {}, go =>
			{
				Close();
			});
		}

		public override void OnStart ()
		{
		}
		
		private void Close()
		{
			LayerManager.Instance.RemoveLayer(gameObject, false, true);
		}

        /// <summary>
        /// Adds a lower-volume lock when the panel appears and removes it when removal begins, so
        /// each lock is released once.
        /// </summary>
        public override void OnLayerEffectStarted(bool removing)
        {
            if (removing)
            {
                if (mOnCloseAction != null)
                {
                    mOnCloseAction();
                }

                SoundController.RemoveLowerVolumeLock();
            }
            else
            {
                SoundController.AddLowerVolumeLock();
            }
        }

        public override void OnLayerEffectFinished(bool removing)
        {
            if (!removing)
            {
                KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
                _outerAura.Show();
            }
        }
		
		protected override void OnDataPackReceived (object dataPack, KingChat kingChat)
		{
			MineUnlockDatapack datapack = (MineUnlockDatapack)dataPack;
			mOnCloseAction = datapack.OnCloseAction;
			
			_diamondQuantity.text = datapack.QuantityToReward.ToString();
			
			// MinutesToUnlock is used as minutes, so 90 becomes a 1:30 TimeSpan before game-hours
			// formatting.
			TimeSpan timeToUnlock = new TimeSpan(0, datapack.MinutesToUnlock, 0);
			string formattedUnlockTime = timeToUnlock.ToGameHoursStringFormat();
			
			// Builds "<each> <time> <hours>" from two localized words; the result is upper-cased
			// before being formatted into the text mesh.
			string unlockHour = LocalizationManager.GetText("INTERFACE", "EACH_TEXT") + " " + formattedUnlockTime + " " +
			                    LocalizationManager.GetText("INTERFACE", "HOURS_TEXT");
			TextMeshFormatter.FormatTextMeshFollowingTemplate(new Tk2dTextMeshContainer(_unlockedTimeText), unlockHour.ToUpperInvariant(), true);
            
            mOnCloseAction = datapack.OnCloseAction;

            // Reparents the chat under the anchor and zeroes its local position so it sits exactly
            // on the anchor.
            kingChat.transform.parent = _chatAnchor.transform;
			kingChat.transform.localPosition = Vector3.zero;

            kingChat.Initialize(this, KingChatMode.TypingMachine, LocalizationManager.GetText("KING", string.Format(MINE_UNLOCK_TEXT_LOCALIZED_KEY_FORMAT, datapack.MineIdentification.Id)), true, Close);
            kingChat.OkPosition = KingChatOkPositions.BottomRight;
		}
		
		protected override void OnEscapeKeyDownWhenNotTyping()
        {
            Close();
        }
	}
}
