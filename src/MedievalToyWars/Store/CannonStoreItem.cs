
/*
 * Defines cannon skin items, supplying the name-key format "{0}_CANNON_NAME" and passing alias and
 * sprite id to SkinStoreItem.
 */
namespace peldador.MedievalToyWars.Store
{
    public class CannonStoreItem : SkinStoreItem
    {
        protected override string LocalizedNameKeyFormat
        {
            get { return "{0}_CANNON_NAME"; }
        }

        public CannonStoreItem(string skinAlias, int spriteId)
            : base(skinAlias, spriteId)
        {
        }
    }
}
