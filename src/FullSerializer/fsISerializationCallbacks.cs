using System;

namespace FullSerializer {
    /// <summary>
    /// Allows for serialization callbacks to be triggered when using
    /// fsObjectProcessor.
    /// </summary>
    public interface fsISerializationCallbacks {
        /// <summary>Invoked before serialization. Storage type is the type that was
        /// passed to fsSerializer.TrySerialize. It is NOT the (possibly derived)
        /// runtime type of the object occupying this position in the graph.</summary>
        void OnBeforeSerialize(Type storageType);

        /// <summary>
        /// Invoked after serialization. Storage type is the type that was passed to
        /// fsSerializer.TrySerialize. It is NOT the (possibly derived) runtime type
        /// of the object occupying this position in the graph.
        /// </summary>
        void OnAfterSerialize(Type storageType, ref /*readonly*/ fsData data);

        /// <summary>
        /// Invoked before deserialization. Note that the data passed in has not been
        /// verified to match the object's format. Storage type is the type that was
        /// passed to fsSerializer.TrySerialize. It is NOT the (possibly derived)
        /// runtime type of the object occupying this position in the graph.
        /// </summary>
        void OnBeforeDeserialize(Type storageType, ref /*readonly*/ fsData data);

        /// <summary>
        /// Invoked after deserialization has completed. Storage type is the type that
        /// was passed to fsSerializer.TrySerialize. It is NOT the (possibly derived)
        /// runtime type of the object occupying this position in the graph.
        /// </summary>
        void OnAfterDeserialize(Type storageType);
    }
}
