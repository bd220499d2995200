/*
 * Axis of a linear movement: vertical or horizontal.
 */
namespace peldador.NewToyWars
{
    public enum LinearMovementDirection
    {
        Vertical,
        Horizontal
    }
}
