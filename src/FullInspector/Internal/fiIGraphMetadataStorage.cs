/*
 * Contract for restoring stored graph metadata onto a Unity object.
 */
namespace FullInspector.Internal {
    public interface fiIGraphMetadataStorage {
        void RestoreData(UnityEngine.Object target);
    }
}
