/*
 * A good that is recorded as bought and applied only once per purchase record.
 */
namespace peldador.NewToyWars.Finance.Shopping
{
    public abstract class DurableGood : BuyableGood
    {
        public string GetIdentification()
        {
            // Joins the runtime type name with the subclass's part, so goods of one type are told
            // apart only by that part.
            return GetType().Name + GetSpecificIdentification();
        }

        public abstract string GetSpecificIdentification();
    }
}
