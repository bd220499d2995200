/*
 * Abstract alias-to-skin lookup stored in a serialized dictionary. Concrete subclasses fix the
 * skin type.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

namespace peldador.MedievalToyWars.Serializables
{
    public abstract class Skins<TSkin> : BaseScriptableObject
    {
        [SerializeField] private Dictionary<string, TSkin> _skins = new Dictionary<string, TSkin>();

        public IEnumerable<string> GetAliases()
        {
            return _skins.Keys;
        }

        public TSkin this[string alias]
        {
            get
            {
                // The dictionary indexer throws KeyNotFoundException for an unknown alias, so call
                // Contains first when an alias may be missing.
                return _skins[alias];
            }
        }

        public bool Contains(string alias)
        {
            return _skins.ContainsKey(alias);
        }
    }
}
