/*
 * Dialog with one checkbox for reassigning overlapping units; it starts from
 * AllLayersManager.Instance.ReassignUnits and keeps ReassignUnits and a preview image in step with
 * the checkbox. Nothing here writes the value back to the manager.
 */
using System;
using System.Windows.Forms;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.MapAnalystControl
{
  public partial class HierarchySelectionProperiesForm : DevExpress.XtraEditors.XtraForm
  {
    public bool ReassignUnits { get; set; }
    public HierarchySelectionProperiesForm()
    {
      InitializeComponent();

      this.Text = LangTransManager.GetLangTrans(LangTransIds.HierarchySelectionProperiesForm_Title);
      gcSelectionType.Text = LangTransManager.GetLangTrans(LangTransIds.HierarchySelectionProperiesForm_SelectionType);
      cbReassign.Text = LangTransManager.GetLangTrans(LangTransIds.HierarchySelectionProperiesForm_Reassign);
      btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
      btnOK.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonOK);

      // The image is set here because leaving Checked false raises no CheckedChanged; index 0 is
      // the reassign picture and index 1 the leave picture.
      ReassignUnits = AllLayersManager.Instance.ReassignUnits;
      cbReassign.Checked = ReassignUnits;
      pictureBox1.Image = imageList1.Images[cbReassign.Checked ? 0 : 1];
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = System.Windows.Forms.DialogResult.Cancel;
    }

    /// <summary>
    /// ReassignUnits follows every change, so it holds the last checkbox state even when the dialog
    /// is cancelled.
    /// </summary>
    private void cbReassign_CheckedChanged(object sender, EventArgs e)
    {
      ReassignUnits = cbReassign.Checked;
      pictureBox1.Image = imageList1.Images[cbReassign.Checked ? 0 : 1];
    }
  }
}
