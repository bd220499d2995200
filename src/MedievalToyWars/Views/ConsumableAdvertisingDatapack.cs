/*
 * Carries the single consumable that ConsumableAdvertisingView prices, illustrates and offers for
 * purchase; it is set in the constructor and only read afterwards.
 */
using peldador.MedievalToyWars.Views;
using peldador.NewToyWars.Finance.Shopping;

namespace peldador.MedievalToyWars.Views {
	public class ConsumableAdvertisingDatapack {
		private Consumables _mConsumableToAdvertise;
		
		public ConsumableAdvertisingDatapack(Consumables consumableToAdvertise) {
			_mConsumableToAdvertise = consumableToAdvertise;
		}
		
		public Consumables ConsumableToAdvertise {
			get {
				return _mConsumableToAdvertise;
			}
		}
	}
}
