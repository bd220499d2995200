/*
 * Concrete asset type holding hat skins keyed by alias.
 */
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Serializables
{
    public class Hats : Skins<HatSkin>
    {
    }
}
