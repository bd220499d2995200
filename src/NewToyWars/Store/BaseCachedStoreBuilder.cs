/*
 * Builds store item views from a fixed array of items, reusing one cached view per item that the
 * subclass supplies. The constructor calls CreateModel once per item before any build and discards
 * what it returns. Build then fetches the cached view, initializes it only on first use, and shows
 * it. BuildAll and BuildFiltering are lazy.
 */
using peldador.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace peldador.NewToyWars.Store
{
	public abstract class BaseCachedStoreBuilder<TStoreItem, TStoreItemView> : IStoreBuilder<TStoreItem, TStoreItemView> where TStoreItem : IStoreItem where TStoreItemView : BaseStoreItemView<TStoreItem>
	{
		private TStoreItem[] mStoreItems;

		protected abstract TStoreItemView CreateModel (TStoreItem storeItem);

		protected abstract TStoreItemView GetCachedView (TStoreItem storeItem);
		
		public BaseCachedStoreBuilder (TStoreItem[] storeItems)
		{
			mStoreItems = storeItems;

			foreach (TStoreItem storeItem in mStoreItems)
			{
				// This runs before the derived class's constructor body, so CreateModel cannot
				// rely on fields that constructor sets.
				CreateModel (storeItem);
			}
		}

		public TStoreItemView Build (TStoreItem storeItem)
		{
			TStoreItemView cachedStoreItemView = GetCachedView (storeItem);

			if (!cachedStoreItemView.IsInitialized)
			{
				cachedStoreItemView.Initialize (storeItem);
			}

			cachedStoreItemView.Show ();

			return cachedStoreItemView;
		}

		public IEnumerable<TStoreItemView> BuildAll ()
		{
			foreach (TStoreItem storeItem in mStoreItems)
			{
				yield return Build (storeItem);
			}
		}

		public IEnumerable<TStoreItemView> BuildFiltering (Predicate<TStoreItem> filter)
		{
			foreach (TStoreItem storeItem in mStoreItems.Where (filter))
			{
				yield return Build (storeItem);
			}
		}
	}
}
