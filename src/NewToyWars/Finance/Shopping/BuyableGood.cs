/*
 * Base type for anything a shop package hands out; DoEffect applies it.
 */
namespace peldador.NewToyWars.Finance.Shopping
{
    public abstract class BuyableGood
    {
        public abstract void DoEffect();
    }
}
