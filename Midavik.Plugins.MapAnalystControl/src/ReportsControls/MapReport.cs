/*
 * Report with one empty detail band, which the combined map-and-legend report embeds as its map
 * subreport.
 */
namespace Midavik.Plugins.MapAnalystControl.ReportsControls
{
    public partial class MapReport : DevExpress.XtraReports.UI.XtraReport
    {
        public MapReport()
        {
            InitializeComponent();

        }
    }
}
