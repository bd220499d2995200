/*
 * Proxy around an object value, with paired save state and load state calls.
 */
namespace FullInspector.Internal {
    public interface fiIValueProxyAPI {
        object Value { get; set; }

        void SaveState();

        void LoadState();
    }
}
