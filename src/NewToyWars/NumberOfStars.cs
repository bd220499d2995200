/*
 * Star counts Zero to Three, whose underlying values equal the count, 0 to 3.
 */
namespace peldador.NewToyWars
{
    public enum NumberOfStars
    {
        Zero,
        One,
        Two,
        Three
    }
}
