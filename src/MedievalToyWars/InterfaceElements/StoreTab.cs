/*
 * Drives one store tab button. Awake shows the child notification icon only while this tab's store
 * session is not saved as viewed. SetSelected swaps the tab clip and the icon sprite. The first
 * selection while the icon is showing saves the session as viewed and hides the icon for later
 * loads.
 */
using UnityEngine;
using peldador.MedievalToyWars.Levels.Elements;
using peldador.NewToyWars;
using peldador.NewToyWars.Levels;
using peldador.NewToyWars.Levels.Elements;
using peldador.NewToyWars.Levels.Elements.Pieces;
using peldador.Utils;

namespace peldador.MedievalToyWars.InterfaceElements
{
	public class StoreTab : MonoBehaviour 
	{
		#region Fields
		
		[SerializeField]
		private int _selectedIconIndex;
		
		[SerializeField]
		private int _deselectedIconIndex;
		
		[SerializeField]
		private tk2dSpriteAnimator _animator;
		
		[SerializeField]
		private tk2dBaseSprite _icon;
		
		[SerializeField]
		private StoreTabs _storeTab;
		
		private NotificationIcon mNewsIndicator;
		#endregion
		
		#region Mono-Behaviour
		
		private void Awake()
		{
			// Awake reads the icon at once, so a NotificationIcon must exist on this object or one
			// of its children.
			mNewsIndicator = GetComponentInChildren<NotificationIcon>();
			mNewsIndicator.gameObject.SetActive(!SaveManagerAdditions.AlreadyViewedStoreSession(_storeTab));
		}
		#endregion
		#region Methods
		
		public void SetSelected(bool selected)
		{
			_animator.Play(selected ? FlagTabAnimations.Select.ToString() : FlagTabAnimations.Normal.ToString());
			_icon.spriteId = selected ? _selectedIconIndex : _deselectedIconIndex;

			if (selected && mNewsIndicator.gameObject.activeSelf)
			{
				SaveManagerAdditions.SetAlreadyViewedStoreSession(_storeTab, true);
				mNewsIndicator.gameObject.SetActive(false);
			}
		}		
		#endregion
	}
}
