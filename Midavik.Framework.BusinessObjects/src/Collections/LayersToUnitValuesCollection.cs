/*
 * Builds one BoUnitToValuesCollection per level of a BoDataSet, including the all-layers level -1,
 * and returns the one for a requested level.
 */
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class LayersToUnitValuesCollection
    {
        #region Fields

        List<IUnitToValuesCollection> _layersToUnitValues;

        #endregion

        #region Internal Constructor
        internal LayersToUnitValuesCollection(BoDataSet boDataSet)
        {
            _layersToUnitValues = new List<IUnitToValuesCollection>();

            for (int i = -1; i < boDataSet.NamesOfLevels.Count; ++i)
            {
                _layersToUnitValues.Add(new BoUnitToValuesCollection(boDataSet, i));
            }
        }
        #endregion

        #region Public Methods

        public IUnitToValuesCollection GetUnitToValuesForLevel(int level)
        {
            // The level is shifted by one, and there is no fallback here. The level must therefore
            // lie between -1 and the number of level names minus one.
            return _layersToUnitValues[level + 1];
        }

        #endregion
    }
}
