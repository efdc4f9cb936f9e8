/*
 * A dialog for building a formula over data series: the user picks series columns, functions and
 * operators, and each choice is appended as text to the embedded expression editor control. On
 * load, the editor's series dictionary is flattened into a read-only grid with one row per series
 * and column pair. The editor's error message is mirrored into a red status strip. OK closes the
 * dialog only after the editor compiles the expression, and the caller then reads the text back
 * through Expression.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ExpressionEditor : DevExpress.XtraEditors.XtraForm
    {
        public ExpressionEditor()
        {
            InitializeComponent();

            // Designer captions are overwritten here with translated texts; Columns[0] and
            // Columns[1] are the Series and Column grid columns, in the order the designer adds
            // them.
            this.toolTipinformation.SetToolTip(this.pictureBoxInformation, Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Introduction));
            this.lblSeriesColumns.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Data);
            this.lblFunctions.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Functions);
            this.lblOperators.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Operators);
            this.btnInsertIntoFormula.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_InsertIntoFormula);
            this.btnOK.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ButtonOK);
            this.btnCancel.Text = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ButtonCancel);
            this.dgvSeriesColumns.Columns[0].HeaderText = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Series);
            this.dgvSeriesColumns.Columns[1].HeaderText = Framework.LangTransRes.LangTransManager.GetLangTrans(Framework.LangTransRes.LangTransIds.ExpressionEditor_Columns);

            this.expressionEditorCtrl.ErrorMessageChanged += new EventHandler(expressionEditorCtrl_ErrorMessageChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.expressionEditorCtrl.Focus();
            LoadAvailableSeriesColumns();
        }

        private void expressionEditorCtrl_ErrorMessageChanged(object sender, EventArgs e)
        {
            statusLabel.Text = expressionEditorCtrl.ErrorMessage;
            // The status strip is hidden whenever the editor clears its message, so an empty strip
            // never stays on screen.
            expressionStatus.Visible = !String.IsNullOrEmpty(statusLabel.Text);
        }

        /// <summary>
        /// Załadowanie danych serii do DataGridView
        /// </summary>
        private void LoadAvailableSeriesColumns()
        {
            BindingSource bs = new BindingSource();

            // Each dictionary key yields one row per column in its value, e.g. {"A": ["x","y"]}
            // gives rows (A,x) and (A,y); the property names Series and Column match the grid
            // columns' DataPropertyName.
            var items = from kpv in this.expressionEditorCtrl.GetSeriesDictionary()
                        from column in kpv.Value
                        select new
                        {
                            Series = kpv.Key,
                            Column = column
                        };

            // Handed on as a list: Mono's BindingSource resets the enumerator, which a query can't.
            bs.DataSource = items.ToList();
            this.dgvSeriesColumns.DataSource = bs;
            this.dgvSeriesColumns.ClearSelection();
            // The handler is attached only after ClearSelection, so selection changes raised while
            // binding do not reach it and the insert button keeps its designer-set disabled state
            // until the user picks a row.
            this.dgvSeriesColumns.SelectionChanged += new EventHandler(dgvSeriesColumns_SelectionChanged);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On failure the dialog stays open and DialogResult is left unset, so the user can
            // correct the formula.
            if (this.expressionEditorCtrl.Compile(true,false))
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else
            {
                expressionStatus.Visible = true;
                statusLabel.Text = expressionEditorCtrl.ErrorMessage;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        public string Expression
        {
            // The caller sets this before showing the dialog and reads it after an OK result.
            get { return this.expressionEditorCtrl.Text; }
            set { this.expressionEditorCtrl.Text = value; }
        }

        private void dgvSeriesColumns_SelectionChanged(object sender, EventArgs e)
        {
            btnInsertIntoFormula.Enabled = this.dgvSeriesColumns.SelectedRows.Count == 1;
        }

        private void btnInsertIntoFormula_Click(object sender, EventArgs e)
        {
            if (this.dgvSeriesColumns.SelectedRows.Count == 1)
            {
                var item = this.dgvSeriesColumns.SelectedRows[0].DataBoundItem;
                if (item != null)
                {
                    // The bound rows are anonymous objects, so Series and Column are read through
                    // reflection; a row bound to another type has no such properties and inserts
                    // nothing.
                    var type = item.GetType();
                    var seriesProperty = type.GetProperty("Series");
                    var columnProperty = type.GetProperty("Column");
                    if (seriesProperty != null && columnProperty != null)
                    {
                        // A row (A,x) is inserted as "[A].[x]".
                        string param = String.Format("[{0}].[{1}]", seriesProperty.GetValue(item), columnProperty.GetValue(item));
                        this.expressionEditorCtrl.AppendText(param);
                    }
                }
            }            
        }

        private void btn_Click(object sender, EventArgs e)
        {
            var btn = sender as DevExpress.XtraEditors.SimpleButton;
            if (btn != null)
            {
                // All operator and function buttons share this handler, and the appended text is
                // the Tag, not the caption; function Tags end with "(" only, so the closing
                // bracket comes from the ")" button.
                this.expressionEditorCtrl.AppendText(btn.Tag.ToString());
            }
        }
    }
}
