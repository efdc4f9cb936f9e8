using System.Collections.Generic;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.DataManagerLib.DataMediator;

namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
    /// <summary>
    /// Asks for the column values of a new geopoint: the edit grid with OK and Cancel.
    /// </summary>
    public partial class GeoSerieItemEditForm : DevExpress.XtraEditors.XtraForm
    {
        public GeoSerieItemEditForm()
        {
            InitializeComponent();
            Text = LangTransManager.GetLangTrans(LangTransIds.MapActionSetViewerModeAddGeopointTitle);
            _btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);
            _btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
        }

        /// <summary>
        /// The serie's columns and, per column id, the values already used; see the grid's Assign.
        /// </summary>
        internal void Assign(List<IDataColumn> dataColumns, Dictionary<int, Dictionary<object, bool>> rowsDictionary)
        {
            _itemEditGrid.Assign(dataColumns, rowsDictionary);
        }

        /// <summary>
        /// The entered value of every column, read after the dialog returned OK.
        /// </summary>
        internal Dictionary<IDataColumn, object> GetColumnsToObject()
        {
            var columnsToObject = new Dictionary<IDataColumn, object>();
            _itemEditGrid.Save(columnsToObject);
            return columnsToObject;
        }
    }
}
