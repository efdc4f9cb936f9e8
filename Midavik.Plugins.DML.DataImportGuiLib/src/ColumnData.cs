/*
 * Holds one column's name, type, integer-keyed string map and a selected index, all of which Clear
 * resets. The constructor creates the dictionary and then calls Clear to set the defaults.
 */
using System;
using System.Collections.Generic;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    public class ColumnData : IDisposable
    {
        public ColumnData()
        {
            // Must run before Clear below, because Clear empties this dictionary and would fail on
            // a null reference.
            _comboBoxKeyVals = new Dictionary<int, string>();

            _comboSel = -1;
            
            Clear();
        }

        #region Properties
        public string ColName
        {
            get { return _colName; }
            set { _colName = value; }
        }

        public Type DbColType
        {
            get { return _dbColType; }
            set { _dbColType = value; }
        }

        public Dictionary<int, string> ComboBoxKeyVals
        {
            get { return _comboBoxKeyVals; }
            set { _comboBoxKeyVals = value; }
        }

        public int ComboSel
        {
            get { return _comboSel; }
            set { _comboSel = value; }
        }
        #endregion

        #region Local class variables
        private string _colName;
        private Type _dbColType;
        private Dictionary<int, string> _comboBoxKeyVals;
        private int _comboSel;
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Empty, so disposing has no effect; being explicit, it is reachable only through an
        /// IDisposable reference or a using block.
        /// </summary>
        void IDisposable.Dispose()
        {
        }
        #endregion

        //Resets the data objects
        public void Clear()
        {
            ColName = "<Empty name>";
            DbColType = null;
            // Empties the existing dictionary in place, so any caller holding it from
            // ComboBoxKeyVals sees it emptied too.
            _comboBoxKeyVals.Clear();
            _comboSel = -1;
        }
    }
}
