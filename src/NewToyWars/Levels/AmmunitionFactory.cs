/*
 * Static entry that hands ammunition creation to the generator assigned to AmmunitionGenerator,
 * which must be set first.
 */
using peldador.NewToyWars.Levels.Elements;

namespace peldador.NewToyWars.Levels
{
    public static class AmmunitionFactory
    {
        public static BaseAmmunitionGenerator AmmunitionGenerator { get; set; }

        public static Ammunition CreateAmmunition()
        {
            return AmmunitionGenerator.CreateAmmunition();
        }
    }
}
