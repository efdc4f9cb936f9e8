using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Midavik.Apps.MidavikMain
{
    /// <summary>
    /// Labels used to mimic BackstageViewForm
    /// held together for view separation
    /// </summary>
    public class BackstageViewLabel : LabelControl
    {
        public BackstageViewLabel()
        {
            // These settings match what the designer sets on _backstageViewLabelSettings in
            // SettingsControl. Keep both in step.
            Appearance.Font = new Font(@"Segoe UI", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            AutoSizeMode = LabelAutoSizeMode.Vertical;
            LineLocation = LineLocation.Bottom;
            LineVisible = true;
            ShowLineShadow = false;
        }
    }
}
