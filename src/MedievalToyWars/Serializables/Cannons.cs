/*
 * Concrete asset type holding cannon skins keyed by alias.
 */
using peldador.MedievalToyWars.Skins;

namespace peldador.MedievalToyWars.Serializables
{
    public class Cannons : Skins<CannonSkin>
    {
    }
}
