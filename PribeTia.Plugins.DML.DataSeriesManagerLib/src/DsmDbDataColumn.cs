/*
 * Wraps a DataColumn so the framework can read its name, position and type, and reads the data
 * mediator's column metadata from the column's extended properties. Visibility is kept only in
 * this wrapper, starts as true and is never written back to the column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Plugins.DML.Common;
using Midavik.Framework.Common.Enums;

namespace PribeTia.Plugins.DML.DataSeriesManagerLib
{
    internal class DsmDbDataColumn : IDataColumn
    {
        private DataColumn _dc;
        private bool _visible;

        public DsmDbDataColumn(DataColumn dc)
        {
            this._dc = dc;
            _visible = true;
        }

        #region IDataColumn Members

        int IDataColumn.Id
        {
            // The id is the column's ordinal, which the row indexers use to reach the cell.
            get { return _dc.Ordinal; }
        }

        string IDataColumn.ColumnName
        {
            get
            {
                return _dc.ColumnName;
            }
            set
            {
                this._dc.ColumnName = value;
            }
        }

        string IDataColumn.ColumnType
        {
            get
            {
                // Reports the CLR type name, such as System.Double, rather than the mediator's
                // column type, which GetDmlType gives.
                return this._dc.DataType.ToString();
            }
            set
            {
            }
        }

        bool IDataColumn.Visible
        {
            get { return this._visible; }
            set { this._visible = value; }
        }

        Int32 IDataColumn.DecimalPlaces
        {
            get
            {
                // Falls back to four places when the column, its property list or the
                // ColumnPrecision entry is missing; an entry of "2" gives 2, and non-numeric text
                // throws FormatException.
                Int32 _decimalPlaces = 4;

                if (_dc == null)
                    return _decimalPlaces;

                PropertyCollection dcPropList = _dc.ExtendedProperties;
                if (dcPropList == null)
                    return _decimalPlaces;

                if (dcPropList.ContainsKey("ColumnPrecision"))
                {
                    _decimalPlaces = Convert.ToInt32(dcPropList["ColumnPrecision"].ToString());
                }

                return _decimalPlaces;
            }
            set
            {
                // Don't permit a set on the decimal places field. The data mediator manages this setting.
            }
        }

        DML_DATA_TYPES? IDataColumn.GetDmlType()
        {
            PropertyCollection dcPropList = _dc.ExtendedProperties;
            // ColumnType is stored as text and converted through an int, so "3" becomes
            // (DML_DATA_TYPES)3 and the cast does not check that the number names a defined
            // member; with no entry the result is null.
            if (dcPropList.ContainsKey("ColumnType"))
            {
                Int32 intVal = Convert.ToInt32(dcPropList["ColumnType"].ToString());
                return (DML_DATA_TYPES)intVal;
            }

            return null;
        }

        bool IDataColumn.IsEvaluableColumn()
        {
            //  Data Column supports Derivation if it uses one of the following numeric types:
            //      DML_DATA_TYPES.PRECENT
            //      DML_DATA_TYPES.VALUE_12
            //      DML_DATA_TYPES.VALUE_12_05

            List<DML_DATA_TYPES> supportedTypes = new List<DML_DATA_TYPES>()
                {
                    DML_DATA_TYPES.VALUE_12_05,
                    DML_DATA_TYPES.PRECENT,
                    DML_DATA_TYPES.VALUE_12
                };

            DML_DATA_TYPES? columnType = ((IDataColumn)this).GetDmlType();
            // Only VALUE_12, VALUE_12_05 and PRECENT columns count as evaluable; a missing type gives
            // false.
            if (columnType.HasValue && supportedTypes.Contains(columnType.Value))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
