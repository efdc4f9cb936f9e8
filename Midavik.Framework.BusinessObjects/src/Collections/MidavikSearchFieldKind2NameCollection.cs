/*
 * Groups search entries by name, with each name holding a Name2UnitCollection of layer and unit
 * pairs. Callers can pull out the groups whose name matches a filter under a supplied comparer.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.Common.Enums;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class MidavikSearchFieldKind2NameCollection
    {
        #region Fields

        Dictionary<string, Name2UnitCollection> _name2UnitCollection;
        MidavikSearchFieldKind _midavikSearchFieldKind;


        #endregion

        #region Constructors
        public MidavikSearchFieldKind2NameCollection(MidavikSearchFieldKind midavikSearchFieldKind)
        {
            _name2UnitCollection = new Dictionary<string, Name2UnitCollection>();
            _midavikSearchFieldKind = midavikSearchFieldKind;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Runs lazily and yields a group when the comparer reports the filter and the group name
        /// as equal. What counts as a match therefore depends entirely on the comparer.
        /// </summary>
        public IEnumerable<Name2UnitCollection> GetName2UnitCollection(string filter, IComparer<string> filterCriteria)
        {
            foreach (var val in _name2UnitCollection.Values)
            {
                if (filterCriteria.Compare(filter, val.Name) == 0)
                    yield return val;
            }
        }

        /// <summary>
        /// Null or empty names are ignored, and a repeated name adds another pair to the existing
        /// group.
        /// </summary>
        public void AddNewItem(string name, string layerName, int unitId)
        {
            if(String.IsNullOrEmpty(name))
                return;

            if (!_name2UnitCollection.ContainsKey(name))
            {
                _name2UnitCollection[name] = new Name2UnitCollection(name);
            }

            _name2UnitCollection[name].AddNewItem(layerName, unitId);
        }
     
        #endregion
    }
}
