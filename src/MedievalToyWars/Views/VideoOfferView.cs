/*
 * Offer popup for watching a video. Awake wires the close button to Cancel and the watch button to
 * WatchVideo. The data pack supplies localized, upper-cased body text after base handling, Escape
 * cancels, and the diamond reward quantity is written as plain text.
 */
using System;
using peldador.Utils;
using peldador.Utils.Text;
using peldador.tk2d;
using UnityEngine;
using peldador.NewToyWars.Attributes;

namespace peldador.MedievalToyWars.Views
{
	[RestrictNumberOfUsedCollections]
	public class VideoOfferView : BaseVideoOfferView
	{
		[SerializeField]
		private tk2dTextMesh _text = null;

		[SerializeField]
		private tk2dTextMesh _diamondQuantity = null;

		[SerializeField]
		private GameObject _closeButton = null;
		
		[SerializeField]
		private GameObject _watchVideoButton = null;

		public VideoOfferView ()
		{
		}

		void Awake ()
		{
			// Of the two handlers, only the second does anything: it cancels or starts the video.
			RegisterButtonAction(_closeButton.name ,delegate(GameObject clickedGo){},(clickedGo) => Cancel());
			RegisterButtonAction(_watchVideoButton.name ,delegate(GameObject clickedGo){},(clickedGo) => WatchVideo());
		}

		public override void OnStart ()
		{

		}

		public override void OnDataPackReceived(object dataPack)
		{
			base.OnDataPackReceived(dataPack);
			// The cast throws if the pack is not a VideoOfferWithCustomTextDatapack. The text is
			// looked up by session name and key.
			VideoOfferWithCustomTextDatapack data = (VideoOfferWithCustomTextDatapack)dataPack;
			new Tk2dTextMeshContainer(_text).FormatTextMeshFollowingTemplate(LocalizationManager.GetText(data.LocalizedSession.ToString(),data.LocalizedKey).ToUpper(),true);
		}
		
		public override bool OnEscapeKeyDown()
		{
			Cancel();
			return true;
		}

		protected override void SetDiamondRewardQuantity(int quantity)
		{
			_diamondQuantity.text = quantity.ToString();
		}
	}
}
