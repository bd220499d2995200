namespace peldador.Utils.DependencyInjection
{
    /// <summary>
    /// Marker of the event interfaces that a caller hands its events to.
    /// </summary>
    public interface IEvents
    {
    }
}
