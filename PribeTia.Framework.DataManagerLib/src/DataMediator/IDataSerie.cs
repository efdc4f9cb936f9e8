/*
 * Named series contract of fixed DataSerieKind exposing columns and rows; rows are removed by
 * RowId, and AddMapRowInfo takes map coordinates, unit id and column-to-value pairs.
 */
using System;
using System.Collections.Generic;
using PribeTia.Framework.DataManagerLib.Common;

namespace PribeTia.Framework.DataManagerLib.DataMediator
{
    public interface IDataSerie
    {
        string Name { get; set; }
        DataSerieKind SerieKind { get; }
        ICollection<IDataColumn> DataColumns { get; }
        ICollection<IDataRow> DataRows { get; }
        void RemoveById(int rowId);
        void AddMapRowInfo(ICoordinateInfo newMapCoordinates, int? newUnitId, Dictionary<IDataColumn, Object> columnsToObject);
    }
}
