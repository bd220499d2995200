/*
 * Keyed dictionary with cull zones: BeginCullZone and EndCullZone bracket a span of use, and the
 * dictionary also exposes its items and whether it is empty.
 */
using System.Collections.Generic;

namespace FullInspector.Internal {
    public interface ICullableDictionary<TKey, TValue> {
        TValue this[TKey key] { get; set; }

        bool TryGetValue(TKey key, out TValue value);

        void BeginCullZone();

        void EndCullZone();

        IEnumerable<KeyValuePair<TKey, TValue>> Items { get; }

        bool IsEmpty { get; }
    }
}
