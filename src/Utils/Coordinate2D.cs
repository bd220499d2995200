/*
 * Selects one 2D axis, X or Y.
 */
namespace peldador.Utils
{
    public enum Coordinate2D
    {
        X, 
        Y
    }
}
