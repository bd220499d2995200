/*
 * Carries the coin store item behind a diamond reward together with the amount to grant, kept as a
 * float; both are set once and only read.
 */
using peldador.MedievalToyWars.Store;

namespace peldador.MedievalToyWars.Views {
	public class DiamondRewardDatapack {
		private CoinStoreItem _mCoinStoreItem;
		private float _mRewardingAmount;
		
		public DiamondRewardDatapack(CoinStoreItem coinStoreItem, float rewardingAmount) {
			_mCoinStoreItem = coinStoreItem;
			_mRewardingAmount = rewardingAmount;
		}
		
		public CoinStoreItem CoinStoreItem {
			get {
				return _mCoinStoreItem;
			}
		}
		
		public float RewardingAmount {
			get {
				return _mRewardingAmount;
			}
		}
	}
}
