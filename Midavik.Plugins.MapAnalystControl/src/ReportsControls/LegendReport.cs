namespace Midavik.Plugins.MapAnalystControl.ReportsControls
{
    /// <summary>
    /// The collective legend: for each legend layer its caption and definition, then one row per
    /// legend item with its colour swatch and text, as the legend panel's grid shows them.
    /// </summary>
    public partial class LegendReport : DevExpress.XtraReports.UI.XtraReport
    {
        public LegendReport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes a LegendViewHandler; its LegendLayers are the records of the report.
        /// </summary>
        public void AssignDataSoure(object obj)
        {
            DataSource = obj;
            DataMember = "LegendLayers";
        }
    }
}
