/*
 * Base for a store item's view component. Initialize stores the item and runs the subclass setup
 * at most once, ignoring later calls even with another item. Show refreshes external prices before
 * the subclass displays the view.
 */
using UnityEngine;

namespace peldador.NewToyWars.Store
{
	public abstract class BaseStoreItemView<TStoreItem> : MonoBehaviour where TStoreItem : IStoreItem
	{
		private TStoreItem _mStoreItem;
		private bool _mIsInitialized;

		public TStoreItem StoreItem
		{
			get
			{ return _mStoreItem; }
		}

		public bool IsInitialized
		{
			get
			{ return _mIsInitialized; }
		}

		public void Initialize (TStoreItem storeItem)
		{
			if (!_mIsInitialized)
			{
				_mIsInitialized = true;

				_mStoreItem = storeItem;

				InitializeInternal (storeItem);
			}
		}

		public void Show ()
		{
			UpdateExternPrices ();

			ShowInternal ();
		}

		public abstract void UpdateExternPrices ();

		protected abstract void ShowInternal ();

		public abstract void Remove ();

		protected abstract void InitializeInternal (TStoreItem storeItem);

	}
}
