/*
 * Row contract whose cells are indexed by column object, column id or column name; it carries a
 * read-only RowId, coordinates, and UpdateMapRowInfo taking new map coordinates and unit id.
 */
using System;
using PribeTia.Framework.DataManagerLib.Common;

namespace PribeTia.Framework.DataManagerLib.DataMediator
{
    public interface IDataRow
    {
        object this[IDataColumn column] { get; set; }
        object this[int columnId] { get; set; }
        object this[string columnName] { get; set; }
        bool ContainsColumn(String columnName);
        ICompleteCoordinatesInfo Coordinates { get; set; }
        void UpdateMapRowInfo(ICoordinateInfo newMapCoordinates, int? newUnitId);
        int RowId { get; }
    }
}
