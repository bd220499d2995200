/*
 * Store item that also carries an integer sprite id.
 */
using UnityEngine;
using peldador.NewToyWars.Store;

namespace peldador.NewToyWars.Store
{
	public interface ISpriteItem : IStoreItem
	{
		int SpriteId
		{
			get;
		}
	}
}
