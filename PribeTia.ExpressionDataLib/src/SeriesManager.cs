/*
 * Keeps one shared instance holding the active series collection, which is an
 * EmptySeriesCollection until RegisterSeriesCollection replaces it, plus the aggregate function
 * names.
 */
namespace PribeTia.ExpressionDataLib
{
    public class SeriesManager
    {
        static readonly SeriesManager instance = new SeriesManager();

        public static SeriesManager Instance
        {
            get { return instance; }
        }

        IExpressionSeriesCollection seriesCollection = new EmptySeriesCollection();

        /// <summary>
        /// Every user of Instance sees the new collection on its next CurrentSeriesCollection read.
        /// </summary>
        public void RegisterSeriesCollection(IExpressionSeriesCollection seriesCollection)
        {
            this.seriesCollection = seriesCollection;
        }

        public IExpressionSeriesCollection CurrentSeriesCollection
        {
            get { return seriesCollection; }
        }

        private string[] functionNames = new string[] { "sum", "avg", "count", "min", "max" };

        /// <summary>
        /// The same array is returned on every call, so an edit by one caller is seen by all later
        /// callers.
        /// </summary>
        public string[] GetAvailableFunctionNames()
        {
            return functionNames;
        }
    }
}
