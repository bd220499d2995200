/*
 * Exposes the default serializer provider type and every loaded provider type.
 */
using System;

namespace FullInspector.Internal {
    public interface fiILoadedSerializers {
        Type DefaultSerializerProvider { get; }

        Type[] AllLoadedSerializerProviders { get; }
    }
}
