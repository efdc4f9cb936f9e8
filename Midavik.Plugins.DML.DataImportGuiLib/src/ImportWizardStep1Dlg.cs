/*
 * Shows a borderless form with two translated buttons, one for units import and one for geocoding,
 * and forwards each click to the ImportWizardDlg last passed to GetDialog. The constructor is
 * private, so the form is reached only through GetDialog, which sets the owner before any click
 * can arrive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DML.DataImportGuiLib
{
    /// <summary>
    /// First wizard step: one button per kind of import; a click hands the choice to the wizard
    /// dialog, which moves on at once.
    /// </summary>
    public class ImportWizardStep1Dlg : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Single cached instance, rebuilt only when null or disposed, like the step 2 dialogs.
        /// </summary>
        private static ImportWizardStep1Dlg _importWizardStep1Dlg = null;

        private ImportWizardDlg _owner;

        private DevExpress.XtraEditors.SimpleButton btnImportDataToUnits;
        private DevExpress.XtraEditors.SimpleButton btnGeocodeLocations;

        private ImportWizardStep1Dlg()
        {
            InitializeComponent();

            // Captions are set after InitializeComponent, so the translated texts replace the
            // English texts assigned there.
            Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep1Dlg_Form);
            btnImportDataToUnits.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep1Dlg_btnImportDataToUnits);
            btnGeocodeLocations.Text = LangTransManager.GetLangTrans(LangTransIds.DmlImportWizardStep1Dlg_btnGeocodeLocations);
        }

        /// <summary>
        /// The owner is replaced on every call, so the cached form calls back the current wizard.
        /// </summary>
        public static Form GetDialog(ImportWizardDlg owner)
        {
            // IsDisposed catches a form closed since the last call, which could not be shown
            // again.
            if (_importWizardStep1Dlg == null || _importWizardStep1Dlg.IsDisposed)
                _importWizardStep1Dlg = new ImportWizardStep1Dlg();

            _importWizardStep1Dlg._owner = owner;
            return _importWizardStep1Dlg;
        }

        private void btnImportDataToUnits_Click(object sender, EventArgs e)
        {
            _owner.OnUnitsChoosen();
        }

        private void btnGeocodeLocations_Click(object sender, EventArgs e)
        {
            _owner.OnGeocodeChoosen();
        }

        /// <summary>
        /// Stacks the two 230x25 buttons at y 6 and 38, leaving 7 pixels between them, inside a
        /// 254x70 client area with no border.
        /// </summary>
        private void InitializeComponent()
        {
            btnImportDataToUnits = new DevExpress.XtraEditors.SimpleButton();
            btnGeocodeLocations = new DevExpress.XtraEditors.SimpleButton();
            SuspendLayout();
            // 
            // btnImportDataToUnits
            // 
            btnImportDataToUnits.Location = new Point(12, 6);
            btnImportDataToUnits.Name = "btnImportDataToUnits";
            btnImportDataToUnits.Size = new Size(230, 25);
            btnImportDataToUnits.TabIndex = 0;
            btnImportDataToUnits.Text = "Import data to units";
            btnImportDataToUnits.Click += new EventHandler(btnImportDataToUnits_Click);
            // 
            // btnGeocodeLocations
            // 
            btnGeocodeLocations.Location = new Point(12, 38);
            btnGeocodeLocations.Name = "btnGeocodeLocations";
            btnGeocodeLocations.Size = new Size(230, 25);
            btnGeocodeLocations.TabIndex = 1;
            btnGeocodeLocations.Text = "Geocode locations";
            btnGeocodeLocations.Click += new EventHandler(btnGeocodeLocations_Click);
            // 
            // ImportWizardStep1Dlg
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(254, 70);
            Controls.Add(btnImportDataToUnits);
            Controls.Add(btnGeocodeLocations);
            FormBorderStyle = FormBorderStyle.None;
            Name = "ImportWizardStep1Dlg";
            ResumeLayout(false);
        }
    }
}
