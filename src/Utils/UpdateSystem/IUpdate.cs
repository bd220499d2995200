/*
 * A single update step, performed through Run.
 */
namespace peldador.Utils.UpdateSystem
{
    public interface IUpdate
    {
        void Run();
    }
}
