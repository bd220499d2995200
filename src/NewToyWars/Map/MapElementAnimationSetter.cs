/*
 * Tracks pending animations for map elements using a single fixed animation name. The public
 * one-argument overloads pass that name to the base methods. The overridden hooks read and write
 * the pending flag through SaveManager and take the element list from the map element database.
 * The two-argument overloads are marked obsolete with the error flag set, so code that calls them
 * through this type does not compile and must use the one-argument forms.
 */
using System;
using System.Collections.Generic;
using peldador.NewToyWars.Databases;

namespace peldador.NewToyWars.Map
{
    public class MapElementAnimationSetter : BaseElementAnimationSetter<MapElementIdentification, MapElementShortcut, string>
    {
        #region Construtores

        /// <summary>
        /// Private, so the only instance is the one created by Instance.
        /// </summary>
        private MapElementAnimationSetter()
            : base()
        {
        }

        #endregion Construtores

        #region Métodos e Funções

        #region Singleton

        private static MapElementAnimationSetter _sInstance = null;

        public static MapElementAnimationSetter Instance
        {
            get
            {
                // Created on the first read of Instance and reused for every read after that.
                if (_sInstance == null)
                {
                    _sInstance = new MapElementAnimationSetter();
                }

                return _sInstance;
            }
        }

        #endregion Singleton

        #region Métodos e Funções Next-Level Methods

        /// <summary>
        /// This is the only animation name the setter uses: EnumerateAnimations yields just this
        /// value and every one-argument overload passes it.
        /// </summary>
        private const string DEFAULT_ANIMATION_NAME = "";

        /// <summary>
        /// Base-class hook: the pending state is stored in the save data, keyed by element and
        /// animation name.
        /// </summary>
        protected override bool IsPendingAnimationLocally(MapElementIdentification identification, string animationType)
        {
            var areAnyPendingAnimations = SaveManager.IsPendingAnimation(identification, animationType);
            return areAnyPendingAnimations;
        }

        protected override void SetIsPendingAnimationLocally(MapElementIdentification identification, string animationType, bool isPending)
        {
            SaveManager.SetIsPendingAnimation(identification, animationType, isPending);
        }

        protected override IEnumerable<string> EnumerateAnimations()
        {
            yield return DEFAULT_ANIMATION_NAME;
        }

        /// <summary>
        /// Supplies every map element identification in the database; paired with the single
        /// animation name, these are the elements the base class is given to enumerate.
        /// </summary>
        protected override IEnumerable<MapElementIdentification> EnumerateElements()
        {
            var mapElementsIdentifications = MapElementsDatabase.Instance.Entries.GetAllIdentifications();
            return mapElementsIdentifications;
        }

        /// <summary>
        /// Because it is an override, calls made through a base-typed reference still reach this
        /// method and forward to the base, while calls through this type fail to compile.
        /// </summary>
        [Obsolete("Método não suportado atualmente! Utilize o outro overload!", true)]
        public override bool HasAnimationPending(MapElementIdentification element, string animation)
        {
            return base.HasAnimationPending(element, animation);
        }

        [Obsolete("Método não suportado atualmente! Utilize o outro overload!", true)]
        public override void AddPendingAnimation(MapElementIdentification element, string animation)
        {
            base.AddPendingAnimation(element, animation);
        }

        [Obsolete("Método não suportado atualmente! Utilize o outro overload!", true)]
        public override void RemovePendingAnimation(MapElementIdentification element, string animation)
        {
            base.RemovePendingAnimation(element, animation);
        }

        /// <summary>
        /// Uses the same fixed name as AddPendingAnimation and RemovePendingAnimation below, so all
        /// three work on the same flag.
        /// </summary>
        public bool HasAnimationPending(MapElementIdentification element)
        {
            var hasAnimationPending = base.HasAnimationPending(element, DEFAULT_ANIMATION_NAME);
            return hasAnimationPending;
        }

        public void AddPendingAnimation(MapElementIdentification element)
        {
            base.AddPendingAnimation(element, DEFAULT_ANIMATION_NAME);
        }

        public void RemovePendingAnimation(MapElementIdentification element)
        {
            base.RemovePendingAnimation(element, DEFAULT_ANIMATION_NAME);
        }

        #endregion Métodos e Funções Next-Level Methods

        #endregion Métodos e Funções
    }
}
