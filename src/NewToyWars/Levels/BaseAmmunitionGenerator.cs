/*
 * Public CreateAmmunition wraps the subclass's CustomizedCreateAmmunition, which decides what
 * ammunition is made.
 */
using peldador.NewToyWars.Levels.Elements;

namespace peldador.NewToyWars.Levels
{
    public abstract class BaseAmmunitionGenerator
    {
        protected abstract Ammunition CustomizedCreateAmmunition();

        public Ammunition CreateAmmunition()
        {
            Ammunition ammunition = CustomizedCreateAmmunition();
            return ammunition;
        }
    }
}
