/*
 * Edits the chart data definitions of a chart thematic map in a grid, one row per definition, with
 * a colour, a data column or expression, and a legend label. AssignChartDefTypes must run first:
 * it keeps the caller's list, fills the column drop-down with numeric columns, and wraps each
 * definition in a Wrapper that becomes the grid's data source. Grid edits write straight through
 * the wrappers into the shared definition objects. AddNewRow and DeleteSelectedRow keep the
 * caller's list and the wrapper list in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.DataManagerLib.DataMediator;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapVisibleChartFieldsSetCtrl :
      DevExpress.XtraEditors.XtraUserControl
    {
        #region Fields
        /// <summary>
        /// The list passed to AssignChartDefTypes, held by reference, so adds and deletes here
        /// change the caller's list.
        /// </summary>
        private List<ThematicMapChartDataDefType> chartDefTypes;
        /// <summary>
        /// Grid data source, with one Wrapper per entry of chartDefTypes in the same order.
        /// </summary>
        private List<Wrapper> wrappers;

        #endregion

        #region Constructors and Ctrl init
        /// <summary>
        /// Constructor for chart fields ctrl
        /// </summary>
        public ThematicMapVisibleChartFieldsSetCtrl()
        {
            InitializeComponent();

            _gcLabel.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapVisibleChartFieldsSetCtrl_gcLabel);
            _gcColumnName.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapVisibleChartFieldsSetCtrl_gcColumnName);
            _gcColor.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapVisibleChartFieldsSetCtrl_gcColor);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method to add new row to current chart fields control
        /// </summary>
        public void AddNewRow()
        {
            // Adding new chart data definition
            ThematicMapChartDataDefType defType = new ThematicMapChartDataDefType();
            // Both lists stay null until AssignChartDefTypes runs, so this method must not be
            // called before it.
            defType.DataDefColor = new ColorType(ColorGenHelper.GenColor(0));
            defType.Definition = string.Empty;
            defType.IsExpression = false;
            defType.Label = string.Empty;

            // Add new definition to the list
            this.chartDefTypes.Add(defType);

            // Set new data source
            wrappers.Add(new Wrapper(defType));
            // Needed because adding to a plain List raises no change notification for the grid.
            _gcRuleSet.RefreshDataSource();
        }

        /// <summary>
        /// Method deletes selected rows from chart fields table 
        /// </summary>
        internal void DeleteSelectedRow()
        {
            int[] selectedRows = _mainView.GetSelectedRows();

            // There are selected rows
            if (selectedRows.Length > 0)
            {
                // Delete them
                _mainView.DeleteSelectedRows();
            }

            // Refresh definition list
            chartDefTypes.Clear();

            // The grid deletion removes wrappers from the list it is bound to. Refilling
            // chartDefTypes in place, rather than assigning a new list, keeps the caller's
            // reference in step with it.
            foreach (Wrapper wrapper in wrappers)
            {
                chartDefTypes.Add(wrapper.ChartDefType);
            }
        }

        void _rpItemColumnsDropDown_EditValueChanged(object sender, EventArgs e)
        {
            ComboBoxEdit edit = sender as ComboBoxEdit;
            // Uses the text of the active combo editor, not the cell's stored value.
            string selectedItem = edit.Text;

            // The focused row is the one being edited; with no wrapper there is nothing to update.
            Wrapper wrapper = _mainView.GetFocusedRow() as Wrapper;
            if (wrapper == null)
            {
                return;
            }

            // Update label value 
            if (string.IsNullOrEmpty(wrapper.ChartElementLabel) || wrapper.ChartElementLabel == wrapper.ChartElementColumnName)
            {
                // The check reads the old column name, so it must come before the assignment
                // below. With column "A" and label "A", choosing "B" sets both to "B", while a
                // label the user typed, such as "Total", is kept.
                wrapper.ChartElementLabel = selectedItem;
            }

            // Update column name
            wrapper.ChartElementColumnName = selectedItem;
            _mainView.RefreshData();
        }

        void _rpItemColumnsDropDown_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only the ellipsis button opens the expression editor; the combo button keeps its
            // drop-down behaviour.
            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)
            {
                Wrapper wrapper = _mainView.GetFocusedRow() as Wrapper;
                if (wrapper == null)
                {
                    return;
                }

                using (var editor = new ExpressionEditor())
                {
                    // An existing expression is preloaded for editing; a plain column name is not,
                    // so the editor starts empty.
                    if (wrapper.ColumnIsExpression)
                    {
                        editor.Expression = wrapper.ChartElementColumnName;
                    }
                    else
                    {
                        editor.Expression = string.Empty;
                    }

                    if (editor.ShowDialog(FindForm()) != DialogResult.OK)
                    {
                        return;
                    }

                    // Order matters: this setter resets IsExpression to false, so the flag is set
                    // back to true afterwards.
                    wrapper.ChartElementColumnName = editor.Expression;
                    wrapper.ColumnIsExpression = true;

                    _mainView.RefreshData();
                    // RefreshEditor(true) reloads the open in-place editor's value as well as the
                    // grid data.
                    _mainView.RefreshEditor(true);
                }
            }
        }

        internal void AssignChartDefTypes(BoDataSet boDataSet, List<ThematicMapChartDataDefType> chartDefTypes)
        {
            this.chartDefTypes = chartDefTypes;

            _rpItemColumnsDropDown.Items.Clear();
            // The empty first item lets the user choose an empty column name.
            _rpItemColumnsDropDown.Items.Add("");
            IDataSerie dataSerie = AllLayersManager.Instance.UnitDataSerie;
            if (dataSerie != null)
            {
                foreach (var item in dataSerie.DataColumns)
                {
                    // Only columns whose type string is System.Double or System.Int32 are offered;
                    // with no UnitDataSerie, the list holds just the empty item.
                    if (item.ColumnType== "System.Double"||item.ColumnType== "System.Int32")
                    {
                        _rpItemColumnsDropDown.Items.Add(item.ColumnName);
                    }
                }
            }

            wrappers = new List<Wrapper>();
            foreach (var item in chartDefTypes)
            {
                wrappers.Add(new Wrapper(item));
            }

            _gcRuleSet.DataSource = wrappers;
        } 
        #endregion

        #region Wrapper
        /// <summary>
        /// Adapts one definition to the grid: its property names match the designer FieldName
        /// values, and each reads or writes the wrapped object directly, so there is nothing to
        /// copy back.
        /// </summary>
        private class Wrapper
        {
            private ThematicMapChartDataDefType chartDefType;

            public Wrapper(ThematicMapChartDataDefType chartDefType)
            {
                this.chartDefType = chartDefType;
            }

            public Color ChartElementColor
            {
                get
                {
                    return chartDefType.DataDefColor.GetColor();
                }
                set
                {
                    chartDefType.DataDefColor = new ColorType(value);
                }
            }

            public bool ColumnIsExpression
            {
                get
                {
                    return chartDefType.IsExpression;
                }
                set
                {
                    chartDefType.IsExpression = value;
                }
            }

            public string ChartElementColumnName
            {
                get
                {
                    return chartDefType.Definition;
                }
                set
                {
                    // Any name written here, whether from the drop-down or the expression editor,
                    // first clears the expression flag.
                    chartDefType.IsExpression = false;
                    chartDefType.Definition = value;
                }
            }

            public string ChartElementLabel
            {
                get
                {
                    return chartDefType.Label;
                }
                set
                {
                    chartDefType.Label = value;
                }
            }

            public ThematicMapChartDataDefType ChartDefType
            {
                get
                {
                    return chartDefType;
                }
            }
        }
        #endregion
    }
}
