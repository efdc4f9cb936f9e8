/*
 * Looks up decimal values by unit id and column index, with per-column minimum, maximum and the
 * full list of values.
 */
using System;
using System.Collections.Generic;

namespace Midavik.Framework.BusinessObjects.Collections
{
    public interface IUnitToValuesCollection
    {
        bool ContainsUnitId(Guid unitId);
        decimal GetValue(Guid unitId, int column);
        decimal GetMax(int column);
        decimal GetMin(int column);
        List<decimal> GetValues(int column);
    }
}
