/*
 * Collects a series name in a fixed-size modal form and, on Add, checks that the name is non-empty
 * and not already used. It then has the GUI manager load column types and add an empty series
 * under that name. The manager given to the constructor is the only route used for loading, adding
 * and raising the import notification. Designer setup runs before localized texts are assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;
using DevExpress.XtraEditors;
using PribeTia.Framework.LayerDataLib;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// Modal dialog that asks for a new series name and adds an empty series under it. It closes
    /// only after a successful add.
    /// </summary>
    public class AddSeriesDlg : XtraForm
    {
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;

        #region Local class variables
        /// <summary>
        /// Supplied by the constructor and used only by btnAdd_Click, which calls LoadColumnTypes,
        /// then AddEmptySeries, then the notification, in that order.
        /// </summary>
        private DataImportGuiManager _diGuiManager;
        #endregion

        #region Designer variables
        private IContainer components;
        private Label lblSeriesName;
        private TextBox txtSeriesName;
        private Button btnCancel;
        private Button btnAdd;
        #endregion

        public AddSeriesDlg(DataImportGuiManager diGuiManager)
        {
            _diGuiManager = diGuiManager;
            // Localized texts are set after this call because it assigns the default English
            // texts.
            InitializeComponent();

            Text = LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Title);
            lblSeriesName.Text = LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Label_SeriesName);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            btnAdd.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonAdd);
        }

        #region Event handlers

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only an empty string is rejected here, so a name made only of spaces passes on to
            // the existence test.
            if (string.IsNullOrEmpty(txtSeriesName.Text))
            {
                XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Validation_SeriesNameEmpty), LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Validation_Header), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Names already used by any data series are rejected before column types are loaded or
            // anything is added.
            if (((IDataSerieLayerManager)AllLayersManager.Instance).DataSerieExists(txtSeriesName.Text))
            {
                XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Validation_SeriesExists), LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Validation_Header), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            
            // Runs on every Add click that passes both checks, so each retry after a failed add
            // loads the column types again.
            _diGuiManager.LoadColumnTypes();
            // Only ADD_NEW_SERIES_RESULT.Success closes the dialog; any other result goes to the
            // error branch.
            if (_diGuiManager.AddEmptySeries(txtSeriesName.Text) == ADD_NEW_SERIES_RESULT.Success)
            {
                // The result is set and the dialog closed before listeners are notified of the
                // import.
                DialogResult = DialogResult.OK;
                Close();
                
                //This is for syncronize with add line interface in all template type
                _diGuiManager.FireDataImportedNotificationeEvent();
            }
            else
            {
                // On failure the dialog stays open with the typed name, so the user can change it
                // and try again.
                XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Error_UnknownError), LangTransManager.GetLangTrans(LangTransIds.AddSeriesDlg_Error_Header), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel adds nothing and raises no notification, so the caller sees
            // DialogResult.Cancel with no side effects.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Designer code
        protected override void Dispose(bool disposing)
        {
            // components is set in InitializeComponent and owns the validation provider, so
            // disposing it releases that provider with the form.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls are configured while layout is suspended and the validation provider is between
        /// BeginInit and EndInit, so all settings take effect together in ResumeLayout and
        /// PerformLayout.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblSeriesName = new Label();
            txtSeriesName = new TextBox();
            btnCancel = new Button();
            btnAdd = new Button();
            dxValidationProvider1 = new DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider(components);
            ((ISupportInitialize)dxValidationProvider1).BeginInit();
            SuspendLayout();
            // 
            // lblSeriesName
            // 
            lblSeriesName.AutoSize = true;
            lblSeriesName.Location = new Point(13, 13);
            lblSeriesName.Name = "lblSeriesName";
            lblSeriesName.Size = new Size(65, 13);
            lblSeriesName.TabIndex = 0;
            lblSeriesName.Text = "Series name";
            // 
            // txtSeriesName
            // 
            txtSeriesName.Location = new Point(85, 10);
            txtSeriesName.Name = "txtSeriesName";
            txtSeriesName.Size = new Size(187, 21);
            txtSeriesName.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(116, 53);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // btnAdd
            // 
            btnAdd.Location = new Point(197, 53);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(75, 23);
            btnAdd.TabIndex = 3;
            btnAdd.Text = "Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // AddSeriesDlg
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(286, 87);
            Controls.Add(btnAdd);
            Controls.Add(btnCancel);
            Controls.Add(txtSeriesName);
            Controls.Add(lblSeriesName);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddSeriesDlg";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "New series";
            ((ISupportInitialize)dxValidationProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
