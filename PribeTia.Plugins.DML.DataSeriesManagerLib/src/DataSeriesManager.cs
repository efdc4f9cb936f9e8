/*
 * Connects the framework's data series interface to a shared data mediator that owns one project
 * database file. The constructor wires up the mediator's import event and its unit lookup. Load
 * must point the mediator at the project file before any series are read, and Save and Close write
 * or release that file. The series list is rebuilt from the mediator's table names on each reload
 * and replaced as a whole. Listeners of the modified event are told about imports and deletions.
 */
using System;
using System.IO;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Plugins.DML.DataMediatorLib;
using Midavik.Plugins.DML.Common;
using Common = PribeTia.Framework.DataManagerLib.Common;

namespace PribeTia.Plugins.DML.DataSeriesManagerLib
{
    public sealed class DataSeriesManager : IDataSeriesManager
    {
        /// <summary>
        /// Every instance shares this list, and Series returns it until the first reload, so
        /// callers never get null from Series.
        /// </summary>
        private static DataSeriesCollection emptyCollection = new DataSeriesCollection();
        private DataSeriesCollection _dataSeriesCollection = null;
        private Midavik.Plugins.DML.DataMediatorLib.DataMediator _dmlDataMediator;

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public DataSeriesManager()
        {
            // The mediator is one shared instance: each new manager registers its modules again,
            // adds another import subscription and replaces the unit lookup callback on it.
            _dmlDataMediator = Midavik.Plugins.DML.DataMediatorLib.DataMediator.Instance;
            _dmlDataMediator.RegisterModules();
            _dmlDataMediator.DataSeriesImported += new EventHandler(_dmlDataMediator_DataSeriesImported);
            _dmlDataMediator.GetUnitByCodeCall = new GetUnitByCodeDelegate(UnitByCode);
        }

        private int? UnitByCode(string unitCode)
        {
            // Passes the mediator's unit-code lookup on to the framework data manager and returns
            // its nullable result unchanged.
            int? unitId = DataManager.Instance.GetUnitByCode(unitCode);
            return unitId;
        }

        private void _dmlDataMediator_DataSeriesImported(object sender, EventArgs e)
        {
            // The list is rebuilt and the event raised only when at least one listener is
            // subscribed, and the import's original sender is passed on.
            if (_dataSeriesCollectionModified != null)
            {
                ((IDataSeriesManager)this).ReloadSeries();
                _dataSeriesCollectionModified(sender, EventArgs.Empty);
            }
        }

        #region IDataSeriesManager Members

        /// <summary>
        /// Gets the <see cref="IDataSerie"/> collection.
        /// </summary>
        /// <value>The series.</value>
        IDataSerieCollection IDataSeriesManager.Series
        {
            get { return _dataSeriesCollection ?? emptyCollection; }
        }

        /// <summary>
        /// Loads the contents into the current instance of the <see cref="IDataSerie"/> class from the specified folder.
        /// </summary>
        /// <param name="projectFolder">Folder containing the series.</param>
        void IDataSeriesManager.Load(string projectFolder)
        {
            // The geocoding key is handed to the mediator before the database is opened, and the
            // series list is rebuilt from that database afterwards.
            _dmlDataMediator.GeoKey = PribeTia.Framework.DataManagerLib.Common.DataManager.Instance.GetGeocodingKey("google");

            DirectoryInfo pathInfo = new DirectoryInfo(projectFolder);
            // The database file sits inside the project folder and takes the folder's name, so a
            // folder named Alpha gives Alpha.vdb3 inside Alpha; Save uses the same rule.
            string vdb3File = Path.Combine(pathInfo.FullName, pathInfo.Name + ".vdb3");
            _dmlDataMediator.SetProjectDatabase(vdb3File);

            ((IDataSeriesManager)this).ReloadSeries();
        }

        /// <summary>
        /// Reloads <see cref="IDataSerie"/> collection.
        /// </summary>
        void IDataSeriesManager.ReloadSeries()
        {
            // A new list replaces the old one instead of clearing it, so a reference taken earlier
            // from Series still holds the previous series.
            _dataSeriesCollection = new DataSeriesCollection();
            // Geocoding tables are added first, then unit tables; a null name array is skipped,
            // and a name returned by both calls is added twice.
            string[] tableNamesMap = _dmlDataMediator.GetProjDataSeriesNamesByType(DataTableTypes.GEOCODING);
            string[] tableNamesNormal = _dmlDataMediator.GetProjDataSeriesNamesByType(DataTableTypes.UNITS);
            if (tableNamesMap != null)
            {
                foreach (string tableName in tableNamesMap)
                {
                    _dataSeriesCollection.Add(new DsmDbDataSerie(_dmlDataMediator, tableName));
                }
            }
            if (tableNamesNormal != null)
            {
                foreach (string tableName in tableNamesNormal)
                {
                    _dataSeriesCollection.Add(new DsmDbDataSerie(_dmlDataMediator, tableName));
                }
            }
        }

        /// <summary>
        /// Saves current <see cref="IDataSerie"/> collection to the temporary database in the specified folder.
        /// </summary>
        /// <param name="projectFolder">Folder containing the series.</param>
        void IDataSeriesManager.Save(string projectFolder)
        {

            DirectoryInfo pathInfo = new DirectoryInfo(projectFolder);
            string vdb3File = Path.Combine(pathInfo.FullName, pathInfo.Name + ".vdb3");

            // A false result from the mediator becomes an exception that carries the target path.
            if (!_dmlDataMediator.SaveAsProjectDatabase(vdb3File))
            {
                throw new Exception("Saving of database file - failed.\n   File name: '" + vdb3File + "'");
            }
        }

        /// <summary>
        /// Finalizes data series information which is stored in the temporary database.
        /// </summary>
        void IDataSeriesManager.Close()
        {
            // Releases the mediator's project database and throws if the mediator returns false.
            if (!_dmlDataMediator.UnSetProjectDatabase())
            {
                throw new Exception("Saving of temporary database file - failed.");
            }
        }

        /// <summary>
        /// Occurs when [data series collection modified].
        /// </summary>
        event EventHandler IDataSeriesManager.DataSeriesCollectionModified
        {
            add { _dataSeriesCollectionModified += value; }
            remove { _dataSeriesCollectionModified -= value; }
        }
        /// <summary>
        /// Backing delegate for the interface event; it is null while nobody listens, which the
        /// raising code checks before each call.
        /// </summary>
        private event EventHandler _dataSeriesCollectionModified = null;

        void IDataSeriesManager.RemoveSerie(string name, bool notify = true)
        {
            // A failed delete throws; on success the list is rebuilt only when a listener exists,
            // and with notify set to false it is rebuilt without raising the event.
            if (!_dmlDataMediator.DelProjSeries(name))
            {
                throw new Exception("Deleting series - failed.");
            }
            else if (_dataSeriesCollectionModified != null)
            {
                ((IDataSeriesManager)this).ReloadSeries();
                if (notify)
                { _dataSeriesCollectionModified(this, System.EventArgs.Empty); }
            }
        }

        void IDataSeriesManager.ForceNotify()
        {
            // Raises the modified event with this manager as sender, without rebuilding the list.
            if (_dataSeriesCollectionModified != null)
            { _dataSeriesCollectionModified(this, System.EventArgs.Empty); }
        }
        #endregion
    }
}
