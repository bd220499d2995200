/*
 * Wraps a serializable integer id for a map element. Equality, hashing and ordering all come from
 * that id, so instances can be used as dictionary keys and sorted.
 */
using System;

using UnityEngine;

namespace peldador.NewToyWars.Map
{
    [Serializable]
    public class MapElementIdentification : IComparable<MapElementIdentification>
    {
        /// <summary>
        /// Serialized so Unity stores the value set in the inspector; the parameterless constructor
        /// leaves it at 0.
        /// </summary>
        [SerializeField]
        private int _id;

        public MapElementIdentification()
        {
        }

        public MapElementIdentification(int id)
        {
            this._id = id;
        }

        [HideInInspector]
        public int Id
        {
            get { return this._id; }
        }

        public override string ToString()
        {
            return this.Id.ToString();
        }

        #region IComparable<MapElementIdentification> Members

        /// <summary>
        /// The sign of the difference gives the order: ids 3 and 7 give -4. The other instance must
        /// not be null, and ids far apart across zero, such as int.MaxValue and -1, wrap around
        /// when subtracted.
        /// </summary>
        public int CompareTo(MapElementIdentification other)
        {
            return this.Id - other.Id;
        }

        #endregion IComparable<MapElementIdentification> Members

        #region Comparer and Equals

        public override int GetHashCode()
        {
            return this.Id;
        }

        /// <summary>
        /// Returns true only when the other object is a MapElementIdentification, or a subclass of
        /// it, with the same id; null and any other type give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MapElementIdentification)
            {
                var other = (MapElementIdentification)obj;

                if (other.Id == this.Id)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion Comparer and Equals
    }
}
