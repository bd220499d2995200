/*
 * Builds store item views from a fixed array of items. Every Build asks the subclass for a view
 * through CreateView, initializes it with the item and shows it, with nothing cached here.
 * BuildAll and BuildFiltering are lazy and build only as they are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using peldador.Utils;

namespace peldador.NewToyWars.Store
{
	public abstract class BaseStoreBuilder<TStoreItem, TStoreItemView> : IStoreBuilder<TStoreItem, TStoreItemView> where TStoreItem : IStoreItem where TStoreItemView : BaseStoreItemView<TStoreItem>
	{
		private TStoreItem[] mStoreItems;
	
		protected abstract TStoreItemView CreateView ();

		public BaseStoreBuilder (TStoreItem[] storeItems)
		{
			mStoreItems = storeItems;
		}

		private void InitializeView (TStoreItem storeItem, TStoreItemView loadedStoreItemView)
		{
			if (!loadedStoreItemView.IsInitialized)
			{
				loadedStoreItemView.Initialize (storeItem);
			}
		}

		public TStoreItemView Build (TStoreItem storeItem)
		{
			TStoreItemView loadedStoreItemView = CreateView ();

			// Initialization is skipped for a view that reports it is already initialized, so such
			// a view keeps its first item.
			InitializeView (storeItem, loadedStoreItemView);
			loadedStoreItemView.Show ();

			return loadedStoreItemView;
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
