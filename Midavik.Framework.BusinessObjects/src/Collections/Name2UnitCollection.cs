/*
 * Keeps one name together with the list of layer and unit pairs added under it, in insertion
 * order.
 */
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class Name2UnitCollection
    {
        #region Fields

        List<Layer2Unit> _layers2Unit;
        string _name;

        #endregion

        #region Constructors
        public Name2UnitCollection(string name)
        {
            _layers2Unit = new List<Layer2Unit>();
            _name = name;
        }

        #endregion

        #region Public methods

        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Yields the pairs one by one, so callers get an enumeration rather than the list itself.
        /// </summary>
        public IEnumerable<Layer2Unit> GetLayer2Unit()
        {
            foreach (var val in _layers2Unit)
            {
                    yield return val;
            }
        }
        /// <summary>
        /// Duplicates are not checked, so adding the same pair twice stores it twice.
        /// </summary>
        public void AddNewItem(string layerName, int unitId)
        {
            _layers2Unit.Add(new Layer2Unit(layerName, unitId));
        }
        #endregion
    }
}
