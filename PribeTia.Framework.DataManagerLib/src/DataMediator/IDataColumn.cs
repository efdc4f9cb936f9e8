/*
 * Column contract for a data series: read-only id, editable name, type, decimal places and
 * visibility, plus a nullable DML data type and an evaluability check.
 */
using PribeTia.Framework.DataManagerLib.Common;
using Midavik.Framework.Common.Enums;

namespace PribeTia.Framework.DataManagerLib.DataMediator
{
    public interface IDataColumn
    {
        int Id { get; }
        string ColumnName { get; set; }
        string ColumnType { get; set; }
        int DecimalPlaces {
            get;
            set;
        }
        bool Visible {
            get;
            set;
        }
        DML_DATA_TYPES? GetDmlType();
        bool IsEvaluableColumn();
    }
}
