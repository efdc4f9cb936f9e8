/*
 * A unit collection that also records the GeoTreeNodeValue owning it; that owner keeps Parent in
 * step with its own list of groups.
 */
using System;
using System.Xml.Serialization;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public abstract class GeoUnitGroup : GeoUnitCollection
    {
        #region Variablen

        private Boolean _isSelected;
        private GeoTreeNodeValue _parent;

        #endregion

        #region Konstruktoren

        protected GeoUnitGroup()
        {
        }

        #endregion

        #region Properties

        private Boolean IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public GeoTreeNodeValue Parent
        {
            get { return _parent; }
            // Setting this directly changes neither node's group list; AssignGeoUnitGroup does
            // both.
            set { _parent = value; }
        }

        #endregion
    }
}
