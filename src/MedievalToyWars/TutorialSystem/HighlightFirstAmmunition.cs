/*
 * Shows a demo ammunition selection on the first AnimationStarted from the TutorialAnimation on
 * the same object. The HUD's ammunition and selector are cloned into this tutorial's layer slice
 * and moved onto this object's z plane, and the ammunition is shown as selected at its restored
 * scale. The flag stops later plays from cloning a second time.
 */
using peldador.MedievalToyWars.InterfaceElements;
using peldador.MedievalToyWars.Views;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.TutorialSystem
{
	[DisallowMultipleComponent]
	public class HighlightFirstAmmunition : MonoBehaviour
	{
		private TutorialAnimation mTutorialAnimation;
		private HudGameplayView mHudGameplayView;
		
		private bool mFirstAmmunitionSelected;

		private void Awake()
		{
			mHudGameplayView = FindObjectOfType<HudGameplayView>();
			mTutorialAnimation = GetComponent<TutorialAnimation>();
			mTutorialAnimation.AnimationStarted += OnAnimationStarted;
			
			mFirstAmmunitionSelected = false;
		}

		private void OnAnimationStarted(TutorialAnimation tutorial)
		{
			if (!mFirstAmmunitionSelected)
			{
				mFirstAmmunitionSelected = true;
				
				var layerSlice = GetComponentInParent<LayerSlice>();

				GameObject demoAmmunitionSelector;
				DemoAmmunition demoAmmunition;
				mHudGameplayView.CloneAmmunitionAndSelector(out demoAmmunitionSelector, out demoAmmunition, layerSlice.transform);
				
				// The offset is taken from the clones' local z before they move, so the ammunition
				// keeps its depth relative to the selector. Example: selector local z 0,
				// ammunition local z -0.5 and this object at z 5 give world z 5 and 4.5.
				float distanceZBetweenAmmunitionAndSelector = demoAmmunition.transform.localPosition.z - demoAmmunitionSelector.transform.localPosition.z;
				
				demoAmmunitionSelector.transform.position = new Vector3(demoAmmunitionSelector.transform.position.x, demoAmmunitionSelector.transform.position.y, transform.position.z);
				demoAmmunition.transform.position = new Vector3(demoAmmunition.transform.position.x, demoAmmunition.transform.position.y, transform.position.z + distanceZBetweenAmmunitionAndSelector);
				
				demoAmmunition.SetSelected(true);
				demoAmmunition.RestoreScale();
			}
		}

		private void OnDestroy()
		{
			mTutorialAnimation.AnimationStarted -= OnAnimationStarted;
		}
	}
}
