using Midavik.Framework.BusinessObjects.Geo;

namespace Midavik.Plugins.MapControl.BoHelper
{
    /// <summary>
    /// A base map unit: one shape of the template's active layer, identified by the shape's Uid.
    /// </summary>
    public class MapGeoUnit : GeoUnit
    {
        public MapGeoUnit(int uniqueId)
            : base(uniqueId)
        {
        }
    }

    /// <summary>
    /// The group of base map units that a tree node is assigned as a whole.
    /// </summary>
    public class MapGeoUnitGroup : GeoUnitGroup
    {
    }
}
