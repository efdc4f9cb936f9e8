/*
 * Lazily creates one process-wide instance, and creating it scans the plugin helper for an
 * IDataSeriesManager to keep. Applications then register a coordinates producer and a unit-code
 * converter, which GetCompleteCoordinatesInfo and GetUnitByCode forward to, so registration must
 * come before those calls. It also returns a geocoding key by context name.
 */
using System;
using System.Reflection;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Framework.Common.PluginsHelper;

namespace PribeTia.Framework.DataManagerLib.Common
{
    public class DataManager
    {
        private static DataManager _instance = null;
        /// <summary>
        /// Used only by Instance to serialize first creation.
        /// </summary>
        private static object _lock = typeof(DataManager);

        private IDataSeriesManager _iDataSeriesManager = null;
        private ICodeToUnitIdConverter _codeToUnitIdConverter = null;
        private ICompleteCoordinatesInfoProducer _completeCoordinatesInfoProducer = null;

        private DataManager()
        {
            _completeCoordinatesInfoProducer = null;
            _codeToUnitIdConverter = null;
            _iDataSeriesManager = null;
            //Inicializa el dataSeriesManager.  
            LoadDataSeriesManager();
        }

        private void LoadDataSeriesManager() {
            // Each plugin type with a public parameterless constructor is created in turn and
            // overwrites the field, so the last one found wins; if none qualifies,
            // DataSeriesManager stays null.
            foreach (Type type in PluginsHlp.Singleton().GetAllChildrenOfType(typeof(IDataSeriesManager)))
            {
                ConstructorInfo ci = type.GetConstructor(new Type[] { });
                if (ci != null)
                {
                    _iDataSeriesManager = (IDataSeriesManager)ci.Invoke(new object[] { });
                }
            }
        }

        public IDataSeriesManager DataSeriesManager
        {
            get { return _iDataSeriesManager; }
        }

        //Singleton del DataManager ya que todas las aplicaciones que requieran usarlo
        //deben compartir la misma instancia
        public static DataManager Instance
        {
            get
            {
                lock (_lock)
                {
                    // Checking and creating under the lock means concurrent first calls share one
                    // instance and the plugin scan runs once.
                    if (_instance == null)
                    {
                        _instance = new DataManager();
                    }

                    return _instance;
                }
            }
        }

        /// <summary>
        /// Este metodo permitira registrar el productor
        /// a través del cual se solicitaran las coordenadas
        /// de los eventos que las requieran.
        /// </summary>
        /// <param name="completeCoordinatesInfoProducer"></param>
        public void RegisterCompleteCoordinatesInfoProducer(ICompleteCoordinatesInfoProducer completeCoordinatesInfoProducer)
        {
            // Registering again replaces the previous producer; passing null clears it.
            _completeCoordinatesInfoProducer = completeCoordinatesInfoProducer;
        }

        public void RegisterCodeToUnitIdConverter(ICodeToUnitIdConverter codeToUnitIdConverter)
        {
            _codeToUnitIdConverter = codeToUnitIdConverter;
        }

        public ICompleteCoordinatesInfo GetCompleteCoordinatesInfo(ICoordinateInfo dataCoordinates)
        {
            // Calls the registered producer directly, so RegisterCompleteCoordinatesInfoProducer
            // must have been called first.
            return _completeCoordinatesInfoProducer.GetCompleteCoordinatesInfo(dataCoordinates);
        }

        public int? GetUnitByCode(string unitCode)
        {
            return _codeToUnitIdConverter.GetUnitByCode(unitCode);
        }

        public string GetGeocodingKey(string context)
        {
            // The comparison ignores case, so "Google" also gets the key; any other context, null
            // included, gets an empty string.
            if (String.Compare(context, "google", true) == 0)
            {
                return "YOUR_GOOGLE_MAPS_API_KEY";
            }
            return String.Empty;
        }
    }
}
