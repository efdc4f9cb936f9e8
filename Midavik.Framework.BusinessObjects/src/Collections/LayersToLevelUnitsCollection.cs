/*
 * Holds one BoLevelUnitsToBaseUnitsCollection per level, built up front from a BoDataSet, and
 * hands out the one for a requested level.
 */
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Access;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public class LayersToLevelUnitsCollection
    {
        #region Fields

        List<BoLevelUnitsToBaseUnitsCollection> _layersToUnitValues;

        #endregion

        #region Internal Constructor
        internal LayersToLevelUnitsCollection(BoDataSet boDataSet)
        {
            _layersToUnitValues = new List<BoLevelUnitsToBaseUnitsCollection>();

            // Starts at -1 so the all-layers entry sits at index 0 and level n sits at index n +
            // 1.
            for (int i = -1; i < boDataSet.NamesOfLevels.Count; ++i)
            {
                _layersToUnitValues.Add(new BoLevelUnitsToBaseUnitsCollection(boDataSet, i));
            }
        }
        #endregion

        #region Public Methods

        public BoLevelUnitsToBaseUnitsCollection LevelUnitsToBaseUnitsForLevel(int level)
        {
            // A level past the built range falls back to the -1 entry. With three level names, the
            // list holds four entries, so level 5 gives index 0.
            if (_layersToUnitValues.Count > level + 1)
            {
                return _layersToUnitValues[level + 1];
            }
            else
            {
                return _layersToUnitValues[0];
            }
        }

        #endregion
    }
}
