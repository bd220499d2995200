/*
 * Builds store item views from store items: one item at a time, all items at once, or only the
 * items a predicate accepts.
 */
using System;
using System.Collections.Generic;

namespace peldador.NewToyWars.Store
{
	public interface IStoreBuilder<TStoreItem, TStoreItemView> 
		where TStoreItem : IStoreItem
		where TStoreItemView : BaseStoreItemView<TStoreItem>
	{
		TStoreItemView Build(TStoreItem storeItem);

		IEnumerable<TStoreItemView> BuildAll();

		IEnumerable<TStoreItemView> BuildFiltering(Predicate<TStoreItem> filter);
	}
}
