
/*
 * Tells the store which tab to open, why it is being opened and, optionally, which item alias to
 * focus.
 */
namespace peldador.MedievalToyWars.Views {
	public class StoreDatapack {
		private StoreTabs _mStoreTab;
		private string _mAliasToFocus;
		private OpenStoreIntent _mIntent;
		
		private MiniLoadingView _mMiniLoadingView;
		
		/// <summary>
		/// Without an alias the focus is null, so HasAliasToFocus is false; an empty string is
		/// treated the same way.
		/// </summary>
		public StoreDatapack(StoreTabs storeTab, OpenStoreIntent intent) : this(storeTab, intent, null) {}
		
		public StoreDatapack(StoreTabs storeTab, OpenStoreIntent intent, string aliasToFocus) {
			_mStoreTab = storeTab;
			_mIntent = intent;
			_mAliasToFocus = aliasToFocus;
		}
		
		public StoreTabs StoreTab {
			get {
				return _mStoreTab;
			}
		}
		
		public string AliasToFocus {
			get {
				return _mAliasToFocus;
			}
		}
		
		public bool HasAliasToFocus {
			get {
				return !string.IsNullOrEmpty(AliasToFocus);
			}
		}
		
		public OpenStoreIntent Intent {
			get {
				return _mIntent;
			}
		}
	}
}
