/*
 * Unit list whose Add sets each unit's Parent first, which moves the unit out of its previous
 * collection.
 */
using System.Collections.Generic;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public class GeoUnitCollection : List<GeoUnit>
    {
        #region Methods

        /// <summary>
        /// Hides List.Add, so a call made through a List&lt;GeoUnit&gt; reference skips the Parent
        /// update.
        /// </summary>
        public new void Add(GeoUnit geoUnit)
        {
            geoUnit.Parent = this;
            base.Add(geoUnit);
        }

        #endregion
    }
}
