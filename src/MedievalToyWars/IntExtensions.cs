/*
 * Casts an int straight to Factions, with no range check.
 */
namespace peldador.MedievalToyWars
{
    public static class IntExtensions
    {
        public static Factions GetFaction(this int value)
        {
            return (Factions)value;
        }
    }
}
