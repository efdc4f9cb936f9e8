/*
 * Dialog for choosing between OpenStreetMap and Google as the raster map provider and for entering
 * a Google key. The constructor fills the localized texts and loads the current choice and key
 * from ApplicationState. On OK the choice and key are written back to ApplicationState,
 * SaveGoogleKey writes the key file, and the form closes with DialogResult.OK. Cancel closes the
 * form without touching that state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.LangTransRes;
using System.IO;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// User can manage here which map provider is used for satellite and road maps. Either OpenStreetMap or Google.
    /// This class used from <see cref="SettingsControl"/>
    /// </summary>
    public class RasterMapSettingsDlg : XtraForm
    {
        #region UI Designer Generated code
        private Label lblGoogleKey;
        private TextBox txtGoogleKey;
        private Button btnCancel;
        private Button btnOk;
        private DXValidationProvider dxValidationProvider1;
        private RadioButton rbOpenStreetMap;
        private GroupBox cbMapProvider;
        private RadioButton rbGoogleMap;
        private Label lblGoogleExclaimer;
        private IContainer components = null;
        #endregion

        #region Contructos
        /// <summary>
        /// Each radio button's Checked is set after InitializeComponent has wired CheckedChanged,
        /// so the handler runs and the key box's Enabled state follows the loaded setting.
        /// </summary>
        public RasterMapSettingsDlg()
        {
            InitializeComponent();
            // Localized texts overwrite the designer defaults, so these lines must run after
            // InitializeComponent.
            Text = LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_Title);
            cbMapProvider.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_MapProvider);
            lblGoogleKey.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_GoogleKey);
            lblGoogleExclaimer.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_GoogleKeyExclaimer);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
            btnOk.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);

            // The two values are complementary, so exactly one radio button ends up checked.
            rbOpenStreetMap.Checked = !ApplicationState.Instance.UseGoogleMap;
            rbGoogleMap.Checked = ApplicationState.Instance.UseGoogleMap;
            // The stored key is shown even when OpenStreetMap is selected. The box is then
            // disabled.
            txtGoogleKey.Text = ApplicationState.Instance.MapGoogleKey;
        }
        #endregion

        #region Events
        /// <summary>
        /// Click handler of btnOk. An empty key with Google selected keeps the dialog open. A key
        /// of only spaces passes this check.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The check comes before any assignment, so a rejected OK leaves ApplicationState
            // exactly as it was.
            if (rbGoogleMap.Checked && string.IsNullOrEmpty(txtGoogleKey.Text))
            {
                XtraMessageBox.Show(LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_Validation_GoogleKeyEmpty),
                    LangTransManager.GetLangTrans(LangTransIds.RasterMapSettingsDlg_Title), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // The provider flag is stored before the key so that both are in place when
            // SaveGoogleKey writes the file.
            ApplicationState.Instance.UseGoogleMap = rbGoogleMap.Checked;
            // Choosing OpenStreetMap clears the key in application state before SaveGoogleKey
            // runs.
            ApplicationState.Instance.MapGoogleKey = rbGoogleMap.Checked ? txtGoogleKey.Text : string.Empty;

            // The key file always has the fixed name midavik.gkey inside the folder given by
            // FolderHelper.
            var strFileExportName = Path.Combine(FolderHelper.Instance.GetMidavikGKeyFolder(), "midavik.gkey");
            // The file is written whichever provider is chosen. With OpenStreetMap, the key in
            // state is empty at this point.
            ApplicationState.Instance.SaveGoogleKey(strFileExportName);

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Cancel discards any key typed in the box, and the settings loaded in the constructor
        /// stay in effect.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Both radio buttons share this handler, so the key box is enabled only while Google is
        /// chosen.
        /// </summary>
        private void CheckedChanged(object sender, EventArgs e)
        {
            txtGoogleKey.Enabled = rbGoogleMap.Checked;
        }
        #endregion

        #region UI Designer Generated code
        /// <summary>
        /// The components container owns dxValidationProvider1, so disposing it releases that
        /// provider along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The group box holds both radio buttons, the key label, the key box and the red notice.
        /// The OK and Cancel buttons sit below it on a fixed-size dialog centered on the screen.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblGoogleKey = new Label();
            txtGoogleKey = new TextBox();
            btnCancel = new Button();
            btnOk = new Button();
            dxValidationProvider1 = new DXValidationProvider(components);
            rbOpenStreetMap = new RadioButton();
            cbMapProvider = new GroupBox();
            rbGoogleMap = new RadioButton();
            lblGoogleExclaimer = new Label();
            ((ISupportInitialize)dxValidationProvider1).BeginInit();
            cbMapProvider.SuspendLayout();
            SuspendLayout();
            // 
            // lblGoogleKey
            // 
            lblGoogleKey.AutoSize = true;
            lblGoogleKey.Location = new Point(6, 83);
            lblGoogleKey.Name = "lblGoogleKey";
            lblGoogleKey.Size = new Size(60, 13);
            lblGoogleKey.TabIndex = 0;
            lblGoogleKey.Text = "Google key";
            // 
            // txtGoogleKey
            // 
            txtGoogleKey.Location = new Point(77, 80);
            txtGoogleKey.Name = "txtGoogleKey";
            txtGoogleKey.Size = new Size(187, 21);
            txtGoogleKey.TabIndex = 1;
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(126, 152);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOk
            // 
            btnOk.Location = new Point(207, 152);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 3;
            btnOk.Text = "Ok";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += btnAdd_Click;
            // 
            // rbOpenStreetMap
            // 
            rbOpenStreetMap.AutoSize = true;
            rbOpenStreetMap.Location = new Point(6, 20);
            rbOpenStreetMap.Name = "rbOpenStreetMap";
            rbOpenStreetMap.Size = new Size(107, 17);
            rbOpenStreetMap.TabIndex = 4;
            rbOpenStreetMap.TabStop = true;
            rbOpenStreetMap.Text = "Open Street Map";
            rbOpenStreetMap.UseVisualStyleBackColor = true;
            rbOpenStreetMap.CheckedChanged += CheckedChanged;
            // 
            // cbMapProvider
            // 
            cbMapProvider.Controls.Add(lblGoogleExclaimer);
            cbMapProvider.Controls.Add(rbGoogleMap);
            cbMapProvider.Controls.Add(rbOpenStreetMap);
            cbMapProvider.Controls.Add(lblGoogleKey);
            cbMapProvider.Controls.Add(txtGoogleKey);
            cbMapProvider.Location = new Point(12, 12);
            cbMapProvider.Name = "cbMapProvider";
            cbMapProvider.Size = new Size(270, 134);
            cbMapProvider.TabIndex = 5;
            cbMapProvider.TabStop = false;
            cbMapProvider.Text = "Map provider";
            // 
            // rbGoogleMap
            // 
            rbGoogleMap.AutoSize = true;
            rbGoogleMap.Location = new Point(7, 44);
            rbGoogleMap.Name = "rbGoogleMap";
            rbGoogleMap.Size = new Size(81, 17);
            rbGoogleMap.TabIndex = 5;
            rbGoogleMap.TabStop = true;
            rbGoogleMap.Text = "Google Map";
            rbGoogleMap.UseVisualStyleBackColor = true;
            rbGoogleMap.CheckedChanged += CheckedChanged;
            // 
            // lblGoogleExclaimer
            // 
            lblGoogleExclaimer.AutoSize = true;
            lblGoogleExclaimer.ForeColor = Color.Red;
            lblGoogleExclaimer.Location = new Point(9, 111);
            lblGoogleExclaimer.Name = "lblGoogleExclaimer";
            lblGoogleExclaimer.Size = new Size(247, 13);
            lblGoogleExclaimer.TabIndex = 6;
            lblGoogleExclaimer.Text = "Please contact Google in order to acquire the key.";
            // 
            // RasterMapSettingsDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(294, 181);
            Controls.Add(cbMapProvider);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "RasterMapSettingsDlg";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Raster map settings";
            ((ISupportInitialize)dxValidationProvider1).EndInit();
            cbMapProvider.ResumeLayout(false);
            cbMapProvider.PerformLayout();
            ResumeLayout(false);
        }
        #endregion
    }
}
