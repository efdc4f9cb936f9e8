/*
 * Contract DataManager instantiates from plugins: load and save per project folder, close, remove
 * or reload series, and a change event that RemoveSerie notifies by default.
 */
using System;

namespace PribeTia.Framework.DataManagerLib.DataMediator
{
    public interface IDataSeriesManager
    {
        IDataSerieCollection Series {
            get;
        }
        void Load(String projectFolder);
        void Save(String projectFolder);
        void Close();
        void RemoveSerie(string name, bool notify=true);
        void ReloadSeries();
        void ForceNotify();
        event EventHandler DataSeriesCollectionModified;
    }
}
