/*
 * Lets the user edit label settings for the layers in one dialog and apply them all at once.
 * Execute clears the selection layer, then stops unless the form owns a data-set manager and
 * contains a non-empty TGIS viewer. A DataLayerInfoCollection is built from the layer manager and
 * handed to the dialog. It is written back only when the dialog returns OK, after which all layers
 * of the shared viewer are redrawn. The nested comparer orders geo layers by their index.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using PribeTia.Framework.DataManagerLib.Common;
using PribeTia.Framework.GisGraphicsInterfaces;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using Midavik.Framework.BusinessObjects;
using PribeTia.Framework.GisGraphicsLib.Gis;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Plugins.MapAnalystControl.LabelSelecionControls;
using Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.LayersPropertiesPageGroup, LangTransIds.MapActionLabelSelectionTitle, LangTransIds.MapActionLabelSelectionTooltip)]
    public class MapActionLabelSelection : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();
            IBoDataSetManagerOwner frmAsOwner = frm as IBoDataSetManagerOwner;
            if (frmAsOwner == null)
            {
                return;
            }

            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            if (viewer == null)
            {
                return;
            }

            // An empty viewer ends the action before the dialog opens.
            if (viewer.IsEmpty)
            {
                return;
            }


            using (var dlg = new GoogleMapsPropertiesForm())
            {

                // The same collection object is edited by the dialog and later passed to
                // UpdateAllLayersManager. The layer manager sees the edits only through that call.
                DataLayerInfoCollection coll = DataLayerInfoCollection.InitUsingAllLayersManager();
                dlg.AssignDataLayerInfoCollection(coll, frmAsOwner.GetBoDataSetManager());


                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                DataLayerInfoCollection.UpdateAllLayersManager(coll);

                // The redraw goes through the factory's viewer, not the control found above. If
                // the factory has no viewer, the redraw is skipped.
                IGisViewer iviewer1 = GisViewFactory.Instance.Viewer;
                if (iviewer1 != null)
                {
                    iviewer1.RefreshAllLayers();
                }
            }

        }

        /// <summary>
        /// Sorts geo layers in ascending order of GetIndex. A layer at index 2 comes before one at
        /// index 5 because 2 - 5 is negative.
        /// </summary>
        private class GeoLayerComparer : IComparer<IGeoLayer>
        {
            #region IComparer<IGeoLayer> Members

            public int Compare(IGeoLayer x, IGeoLayer y)
            {
                return x.GetIndex() - y.GetIndex();
            }

            #endregion
        }


        #endregion override Methods
    }
}
