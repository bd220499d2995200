/*
 * Carries the alias of an unlocked skin and the Type of its store item, held as a System.Type
 * rather than an instance; both are set once.
 */
using System;

namespace peldador.MedievalToyWars.Views {
	public class SkinUnlockDatapack {
		private string _mSkinAlias;
		private Type _mSkinStoreItemType;
		
		public SkinUnlockDatapack(string skinAlias, Type skinStoreItemType) {
			_mSkinAlias = skinAlias;
			_mSkinStoreItemType = skinStoreItemType;
		}
		
		public string SkinAlias {
			get {
				return _mSkinAlias;
			}
		}
		
		public Type SkinStoreItemType {
			get {
				return _mSkinStoreItemType;
			}
		}
	}
}
