/*
 * Carries what a mine unlock screen needs: the reward quantity, the unlock time in minutes, the
 * mine's map identification and an action for when it closes. The constructor takes the mine
 * identification before the close action, and none of the values are checked or changed here.
 */
using System;

using peldador.NewToyWars.Map;

namespace peldador.MedievalToyWars.Views {
	public class MineUnlockDatapack {
		private int _mQuantityToReward;
		private int _mMinutesToUnlock;
		private Action _mOnCloseAction;
		private MapElementIdentification _mMineIdentification;
		
		public MineUnlockDatapack(int quantityToReward, int minutesToUnlock, MapElementIdentification mineIdentification, Action onCloseAction) {
			_mQuantityToReward = quantityToReward;
			_mMinutesToUnlock = minutesToUnlock;
			_mMineIdentification = mineIdentification;
			_mOnCloseAction = onCloseAction;
		}
		
		public int QuantityToReward {
			get {
				return _mQuantityToReward;
			}
		}
		
		public int MinutesToUnlock {
			get {
				return _mMinutesToUnlock;
			}
		}
		
		public MapElementIdentification MineIdentification {
			get {
				return _mMineIdentification;
			}
		}
		
		public Action OnCloseAction {
			get {
				return _mOnCloseAction;
			}
		}
	}
}
