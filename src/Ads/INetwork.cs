/*
 * Base contract for an ad network, set up through a single Initialize call.
 */
namespace peldador.Ads {
    public interface INetwork {
        void Initialize ();
    }
}
