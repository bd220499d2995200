/*
 * Shows a tutorial on a paper board. When the data pack arrives, the view looks up the tutorial by
 * identifier and hides its animation. It attaches the king chat with the tutorial speech and
 * writes the upper-cased title. Awake shrinks the paper to its border width. When the layer's
 * entry effect finishes, physics is paused, the paper grows back to its stored size and the title
 * drops in from above the camera. Once the paper is open, the tutorial animation plays and the
 * chat starts typing. Removing the layer resumes physics and stops the animation.
 */
using System;
using peldador.MedievalToyWars.TutorialSystem;
using peldador.MedievalToyWars.InterfaceElements;
using peldador.Utils;
using peldador.Utils.Animations;
using peldador.Utils.LayerSystem;
using peldador.Utils.Pause;
using peldador.tk2d;
using peldador.tk2d.Animations;
using peldador.Utils.Text;
using UnityEngine;
using peldador.NewToyWars.Attributes;

namespace peldador.MedievalToyWars.Views
{
	[RestrictNumberOfUsedCollections(5)]
	public class TutorialView : BaseKingChatView
	{
		#region Variables

		[SerializeField]
		private GameObject _tutorialBoard = null;
		
		[SerializeField]
		private tk2dSlicedSprite _paperBackground = null;
		
		[SerializeField]
		private GameObject _backgroundTitle = null;
		
		[SerializeField]
		private tk2dTextMesh _tutorialTitleTextMesh = null;
		
		[SerializeField] 
		private GameObject _panel = null;
		
		[SerializeField] 
		private GameObject _platform = null;
		
		[SerializeField] 
		private GameObject _chatSlice = null;
		
		[SerializeField] 
		private GameObject _chatAnchor = null;

		/// <summary>
		/// Set in OnDataPackReceived. PaperAnimationEnded and OnLayerEffectStarted use it, so the
		/// data pack must arrive before either of them runs.
		/// </summary>
		private TutorialAnimation mTutorialAnimation;
		private bool mAnimationEnded;
		private bool mSpeechEnded;
		/// <summary>
		/// Guards RemovePanels so the slide-out runs at most once. It is also set when layer
		/// removal starts, so RemovePanels does nothing after that.
		/// </summary>
		private bool mPanelsRemoved;
		/// <summary>
		/// Full paper size, captured in Awake before the paper is collapsed. It is the end value of
		/// the opening animation.
		/// </summary>
		private Vector2 mTutorialPaperOpenedSize;
		#endregion

		#region API

		public TutorialView() {}

		/// <summary>
		/// When set, OK and Escape call this instead of closing the layer, so the handler decides
		/// when and how to close.
		/// </summary>
		public Action OnOkClicked { get; set; }
		#endregion

		#region Monobehaviour
		
		void Awake()
		{
			// Kept hidden until the paper has finished opening.
			_platform.SetActive(false);
			
			// Must be read before the width change below, otherwise the opened size is lost.
			mTutorialPaperOpenedSize = _paperBackground.dimensions;
			float textLineBorder,textLineBorderFiller,borderWhitespace,borderWhitespaceFiller;
			_paperBackground.GetWorldBordersSizes(out textLineBorder, out textLineBorderFiller, out borderWhitespace, out borderWhitespaceFiller);
			// Collapses the paper to the width of its text-line border plus filler. This is the
			// closed look that the opening animation grows from.
			_paperBackground.SetWorldDimensionWidth(textLineBorder+textLineBorderFiller);

			// Hidden until the entry effect finishes and the drop-in begins.
			_backgroundTitle.SetActive(false);
		}
		#endregion 
		#region IOnAddLayerReceivable implementation

		public override void OnStart()
		{

		}
		#endregion

		#region IEscapeKeyDownHandler Handler

		/// <summary>
		/// Shared by the chat's OK button (passed to kingChat.Initialize) and by the Escape path.
		/// </summary>
		void CloseTutorialEvaluatingOkAction()
		{
			if (OnOkClicked != null)
			{
				OnOkClicked();
			}
			else
			{
				CloseDialog();
			}
		}
		#endregion

		#region ILayerEffectReceivable Members

		public override void OnLayerEffectFinished(bool removing)
		{
			// Only the entry effect starts the show. Removal is handled in OnLayerEffectStarted.
			if (!removing)
			{
				// Physics stays paused until layer removal starts.
				PhysicsPauseManager.Instance.Pause();
				// Single keyframe: from the current collapsed dimensions to the stored opened size
				// over TUTORIAL_PAPER_OPEN_TIME.
				Tk2dSlicedSpriteDimensionAnimation animation = new Tk2dSlicedSpriteDimensionAnimation(new float[] {GameConstants.TUTORIAL_PAPER_OPEN_TIME},new ValueType[] { mTutorialPaperOpenedSize },_paperBackground.dimensions,false);
				// Chains the next stage (platform, tutorial animation, speech) to the moment the
				// paper is fully open.
				animation.AnimationEnded += PaperAnimationEnded;
				CodeAnimationManager.Instance.ActivateAnimation(animation,new tk2dSlicedSprite[] {_paperBackground},false);

				Vector2 actualCameraSize = base.camera.GetOrtographicDrawingSize();
				
				_backgroundTitle.SetActive(true);
				Vector2 titleSize = _backgroundTitle.GetSize(true,false);

				Vector3 titlePosition = _backgroundTitle.transform.position;
				Vector3 target = new Vector3(titlePosition.x,titlePosition.y-GameConstants.TUTORIAL_TITLE_Y_DISLOCATION,titlePosition.z);
				
				// The title starts just above the top edge of the view: camera y + half the view
				// height + half the title height. For example, camera y 0, view height 10 and
				// title height 2 give a start y of 6, so the title's bottom edge sits exactly at
				// the top edge (5).
				Vector3 titleInitialPosition = new Vector3(_backgroundTitle.transform.position.x,camera.transform.position.y + actualCameraSize.y/2 + titleSize.y/2,titlePosition.z);
				// Fraction of the paper opening time. For example, an open time of 1 and a percent
				// of 0.5 give 0.5.
				float animationDelay = GameConstants.TUTORIAL_PAPER_OPEN_TIME * GameConstants.TUTORIAL_TITLE_Y_DISLOCATION_MOMENT_PERCENT;

				// Two keyframes: first to the target, TUTORIAL_TITLE_Y_DISLOCATION below the
				// resting position, then back to the resting position. It starts from the
				// off-screen position computed above.
				GameobjectPositionAnimation positionAnimation = new GameobjectPositionAnimation(new float[]{animationDelay, GameConstants.TUTORIAL_PAPER_OPEN_TIME}, new ValueType[]{target,titlePosition},titleInitialPosition,false);
				CodeAnimationManager.Instance.ActivateAnimation(positionAnimation,new GameObject[]{_backgroundTitle},false);
			}
		}

		/// <summary>
		/// Runs once the paper is fully open. It needs mTutorialAnimation from the data pack.
		/// </summary>
		void PaperAnimationEnded(object sender, AbstractCodeAnimation.AnimationEndedEventArgs e)
		{
			_platform.SetActive(true);
			
			mTutorialAnimation.gameObject.SetActive(true);
			// Re-parented under the board and placed at a fixed local offset, so it moves with the
			// board.
			mTutorialAnimation.transform.parent = _tutorialBoard.transform;
			mTutorialAnimation.transform.localPosition = new Vector3(0,GameConstants.TUTORIAL_ANIMATION_Y_POSITION,GameConstants.TUTORIAL_ANIMATION_Z_POSITION);
			mTutorialAnimation.Play();
			
			// Typing starts only after the paper has opened.
			KingChat.StartSaying(GameConstants.DEFAULT_TYPING_DELAY);
		}		

		public override void OnLayerEffectStarted(bool removing)
		{
			// Runs at the start of removal. Setting mPanelsRemoved makes any later RemovePanels
			// call do nothing.
			if (removing)
			{
				PhysicsPauseManager.Instance.Resume();
				mTutorialAnimation.Stop();
				mPanelsRemoved = true;
			}
		}
		
		#endregion

		#region implemented abstract members of BaseKingChatView

		protected override void OnDataPackReceived(object dataPack, KingChat kingChat)
		{
			// The cast throws InvalidCastException if the pack is not a TutorialDatapack.
			TutorialDatapack data = (TutorialDatapack)dataPack;
			
			Tutorial tutorial = TutorialManager.GetTutorial(data.TutorialIdentifier);
			mTutorialAnimation = tutorial.Animation;
			
			// Hidden here and shown again only in PaperAnimationEnded.
			mTutorialAnimation.gameObject.SetActive(false);
			kingChat.transform.parent = _chatAnchor.transform;
			kingChat.transform.localPosition = Vector3.zero;
			// The OK action is routed through CloseTutorialEvaluatingOkAction, so OnOkClicked can
			// override closing.
			kingChat.Initialize(this,KingChatMode.TypingMachine,tutorial.Speech,true,CloseTutorialEvaluatingOkAction);
			kingChat.OkPosition = KingChatOkPositions.BottomRight;
			// Upper-casing uses the invariant culture, so it does not depend on the device locale.
			new Tk2dTextMeshContainer(_tutorialTitleTextMesh).FormatTextMeshFollowingTemplate(tutorial.Title.ToUpperInvariant(),true);
		}

		/// <summary>
		/// Escape follows the same path as the OK button.
		/// </summary>
		protected override void OnEscapeKeyDownWhenNotTyping ()
		{
			CloseTutorialEvaluatingOkAction();
		}
		#endregion

		#region Public implementation

		public void CloseDialog()
		{
			// Removing the layer leads to OnLayerEffectStarted(true), which resumes physics.
			LayerManager.Instance.RemoveLayer(gameObject,false,true);
		}
		#endregion

		#region Custom event handling

		/// <summary>
		/// Works only on the first call. It slides the top panel to just above the view and the
		/// chat footer to just below it, in local coordinates over TUTORIAL_PANELS_REMOVE_TIME. It
		/// uses the parent camera for the view size.
		/// </summary>
		public void RemovePanels()
		{
			if (!mPanelsRemoved)
			{
				mPanelsRemoved = true;
				Camera cameraCanvas = gameObject.GetParentCamera(false);
				Vector2 actualCameraSize = cameraCanvas.GetOrtographicDrawingSize();
				
				Vector2 panelSize = _panel.GetSize(true,false);
				Vector2 panelFooterSize = _chatSlice.GetSize(true, false);
				
				// Target y = half the view height + half the panel height. For example, a view
				// height of 10 and a panel height of 4 give 7. The footer below mirrors this with
				// a negative value.
				GameobjectLocalPositionAnimation panelAnimation = new GameobjectLocalPositionAnimation(new float[] { GameConstants.TUTORIAL_PANELS_REMOVE_TIME}, new ValueType[] { new Vector3(_panel.transform.localPosition.x,actualCameraSize.y/2 + panelSize.y/2,_panel.transform.localPosition.z) }, _panel.transform.localPosition,false,Coordinate3D.X|Coordinate3D.Y|Coordinate3D.Z);
				GameobjectLocalPositionAnimation footerAnimation = new GameobjectLocalPositionAnimation(new float[] { GameConstants.TUTORIAL_PANELS_REMOVE_TIME }, new ValueType[] { new Vector3(_chatSlice.transform.localPosition.x,- actualCameraSize.y/2 - panelFooterSize.y/2,_chatSlice.transform.localPosition.z) }, _chatSlice.transform.localPosition,false,Coordinate3D.X|Coordinate3D.Y|Coordinate3D.Z);

				CodeAnimationManager.Instance.ActivateAnimation(panelAnimation,new GameObject[] { _panel },false);
				CodeAnimationManager.Instance.ActivateAnimation(footerAnimation,new GameObject[] {_chatSlice}, false);
			}
		}
		#endregion
	}
}
