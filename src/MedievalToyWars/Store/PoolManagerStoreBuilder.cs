/*
 * Builds store item views through the pool manager, keeping one pool per store item, keyed by the
 * item type and the item alias. Each view type's prefab is loaded from Resources by the view class
 * name.
 */
using peldador.NewToyWars;
using peldador.NewToyWars.Store;
using peldador.Utils;
using UnityEngine;

namespace peldador.MedievalToyWars.Store
{
	public class PoolManagerStoreBuilder<TStoreItem, TStoreItemView> : BaseCachedStoreBuilder<TStoreItem, TStoreItemView>
		where TStoreItem : IStoreItem
		where TStoreItemView : BaseStoreItemView<TStoreItem>
	{
		public PoolManagerStoreBuilder(TStoreItem[] storeItems) : base(storeItems)
		{
		}

		private string GetPoolAlias(TStoreItem storeItem)
		{
			// For example, a ChapterStoreItem with alias "A" uses the pool "ChapterStoreItem_A",
			// so items of different types with the same alias do not share a pool.
			return typeof(TStoreItem).Name + "_" + storeItem.Alias;
		}

		protected override TStoreItemView CreateModel(TStoreItem storeItem)
		{
			// The prefab must be stored under Prefabs/Interface with a file name equal to the view
			// class name.
			string resourcePath = Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(TStoreItemView).Name;
			TStoreItemView prefabStoreItemView = Resources.Load<TStoreItemView>(resourcePath);
			PoolManager.Instance.CreatePool(GetPoolAlias(storeItem), prefabStoreItemView.gameObject, 1);
			// Pops an instance from the new pool and initializes it with the item before
			// signalling the pool element, so the cached view already carries its item's data.
			TStoreItemView cachedView = GetCachedView(storeItem);
			cachedView.Initialize(storeItem);
			cachedView.GetComponent<PoolElement>().OnPoolElementActionFinished();
			// Returns the loaded prefab, not the pooled instance; later lookups go through
			// GetCachedView.
			return prefabStoreItemView;
		}

		protected override TStoreItemView GetCachedView(TStoreItem storeItem)
		{
			return PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<TStoreItemView>(GetPoolAlias(storeItem));
		}
	}
}
