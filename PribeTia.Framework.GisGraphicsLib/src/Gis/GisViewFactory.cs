/*
 * Process-wide singleton, created eagerly by the static field initializer, that holds one
 * registered GIS viewer.
 */
using PribeTia.Framework.GisGraphicsInterfaces.Gis;

namespace PribeTia.Framework.GisGraphicsLib.Gis
{
    public class GisViewFactory
    {
        private static readonly GisViewFactory _gisViewFactory = new GisViewFactory();
        private IGisViewer _viewer;

        private GisViewFactory()
        {
            _viewer = null;
        }


        public static GisViewFactory Instance
        {
            get { return _gisViewFactory; }
        }

        /// <summary>
        /// Replaces any earlier viewer; Viewer returns null until this is first called.
        /// </summary>
        public void RegisterView(IGisViewer viewer)
        {
            _viewer = viewer;
        }

        public IGisViewer Viewer
        {
            get { return _viewer; }
        }
    }
}
