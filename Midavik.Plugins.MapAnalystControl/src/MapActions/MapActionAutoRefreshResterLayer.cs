/*
 * Refreshes the raster layer automatically, picking the Google or the OSM refresh action by the
 * application setting.
 */
using System.Windows.Forms;

using PribeTia.Framework.LayerDataLib;

using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Helpers;

namespace Midavik.Plugins.MapAnalystControl.MapActions
{
	public class MapActionAutoRefreshResterLayer : UserAction
	{
        public MapActionAutoRefreshResterLayer()
        {
        }

		public override void Execute(Form frm)
		{
		    using (var lockf = new ChangeZoomAutoLock())
		    {
                IAllLayerManager layerManager = AllLayersManager.Instance;
                // Runs only when auto refresh is on and a visible layer with the fixed raster key
                // exists, all inside the ChangeZoomAutoLock scope.
                if (AllLayersManager.Instance.AutoRefreshRasterMap && layerManager.ContainsLayer("__rasterLayer") && layerManager.GetLayer("__rasterLayer").Visible)
                {
                    if (ApplicationState.Instance.UseGoogleMap)
                    {
                        var mapAction = new MapActionRefreshGoogleLayer();
                        mapAction.Execute(frm);
                    }
                    else
                    {
                        var mapAction = new MapActionRefreshOSMLayer();
                        mapAction.Execute(frm);
                    }
		        }
            }
		}
	}
}
