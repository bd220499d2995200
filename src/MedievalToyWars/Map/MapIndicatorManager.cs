using peldador.NewToyWars;
using peldador.NewToyWars.Views;
using peldador.Utils.LayerSystem;
using UnityEngine;

namespace peldador.MedievalToyWars.Map
{
    /// <summary>
    /// Makes the indicators of the map on the indicators layer; a tapped indicator moves the map
    /// to what it tracks.
    /// </summary>
    public static class MapIndicatorManager
    {
        #region Fields

        private static DynamicInputReceivable sLayer;
        private static BaseMapView sMap;

        /// <summary>
        /// Numbers the indicators, so each button of the layer has its own name.
        /// </summary>
        private static int sCreatedIndicators;

        #endregion

        #region Properties

        internal static DynamicInputReceivable Layer
        {
            get { return sLayer; }
        }

        internal static BaseMapView Map
        {
            get { return sMap; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called by each map when it wakes, with its own indicators layer.
        /// </summary>
        public static void Initialize(DynamicInputReceivable layer, BaseMapView map)
        {
            sLayer = layer;
            sMap = map;
        }

        public static MapIndicator CreateMapIndicator()
        {
            var prefab = Resources.Load<MapIndicator>(Folders.Prefabs + "/" + SpecialFolders.Interface + "/" + typeof(MapIndicator).Name);
            var mapIndicator = (MapIndicator)Object.Instantiate(prefab);
            mapIndicator.name = string.Format("{0}_{1}", typeof(MapIndicator).Name, ++sCreatedIndicators);

            sLayer.AddClickableObject(mapIndicator.gameObject, gameObject => { }, gameObject => mapIndicator.FocusOnTarget());

            return mapIndicator;
        }

        #endregion
    }
}
