/*
 * Serves as the abstract base for a map unit: name, code, a selection flag that notifies
 * listeners, membership in one GeoUnitCollection, and a list of import/export values that
 * GeoTreeNodeValue sums per column. The Parent setter and GeoUnitCollection.Add together keep a
 * unit in a single collection.
 */
using System;
using System.Collections.Generic;

namespace Midavik.Framework.BusinessObjects.Geo
{
    public abstract class GeoUnit
    {
        #region Variablen

        private String _name;
        private String _code;
        private GeoUnitCollection _parent;
        private List<Object> _importExportValues;
        private Boolean _isSelected;
        private int _uniqueId;

        #endregion

        #region Events

        private EventHandler _selectionChanged;
        public event EventHandler SelectionChanged
        {
            add { _selectionChanged += value; }
            remove { _selectionChanged -= value; }
        }

        #endregion

        #region Konstruktoren

        protected GeoUnit(int uniqueId)
        {
            _uniqueId = uniqueId;
            _name = String.Empty;
            _code = String.Empty;
            _importExportValues = new List<Object>();
            // Starts with two zero values, so each unit adds at least two columns to
            // SumImportExportValues until the list is replaced.
            _importExportValues.Add(0.0000m);
            _importExportValues.Add(0.0000m);
        }

        #endregion

        #region Properties

        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public Boolean IsSelected
        {
            get { return _isSelected; }
            set 
            {
                _isSelected = value;
                // Raised on every set, even when the value does not change.
                if (_selectionChanged != null)
                {
                    _selectionChanged(this, EventArgs.Empty);
                }
            }
        }

        public GeoUnitCollection Parent
        {
            get { return _parent; }
            set 
            {
                // Leaves the old collection when moving to another one or to null, but does not
                // add itself to the new one; GeoUnitCollection.Add does that.
                if ((_parent != null) && (_parent != value))
                    _parent.Remove(this); 

                _parent = value; 
            }
        }

        public int UniqueId
        {
            get { return _uniqueId; }
        }

        public List<Object> ImportExportValues
        {
            get { return _importExportValues; }
            set { _importExportValues = value; }
        }

        #endregion
    }
}
