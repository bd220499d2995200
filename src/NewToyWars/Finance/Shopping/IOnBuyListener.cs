/*
 * Listener told the currency string when a purchase happens.
 */
namespace peldador.NewToyWars.Finance.Shopping
{
	public interface IOnBuyListener
	{
		void OnBuy(string currency);
	}
}
