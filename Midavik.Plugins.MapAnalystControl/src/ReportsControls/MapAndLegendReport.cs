/*
 * Report that places a legend subreport and a map subreport in its detail band, passing data only
 * to the legend.
 */
namespace Midavik.Plugins.MapAnalystControl.ReportsControls
{
    public partial class MapAndLegendReport : DevExpress.XtraReports.UI.XtraReport
    {
        public MapAndLegendReport()
        {
            InitializeComponent();
        }

        public void AssignDataSoure(object obj)
        {
            legendReport1.AssignDataSoure(obj);
        }
    }
}
