/*
 * Declares a collection of series: list their names and look one up by name.
 */
namespace PribeTia.ExpressionDataLib
{
    public interface IExpressionSeriesCollection
    {
        string[] GetSeriesNames();
        IExpressionSerie GetSerieByName(string serieName);
    }
}
