/*
 * Makes every layer held by AllLayersManager visible, after first clearing the selection layer.
 */
using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.Gui.GuiHelper;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.LangTransRes;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    [UserActionInfo(UserActionPageGroupEnum.LayersManagementPageGroup, LangTransIds.MapActionShowAllLayersTitle, LangTransIds.MapActionShowAllLayersTooltip)]
    public class MapActionShowAllLayers : UserAction
    {
        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            AllLayersManager.Instance.ClearSelectionLayer();

            // The foreach casts each layer to AnalystLayerBase, so an element of any other type
            // would throw InvalidCastException. Nothing in this method redraws the viewer
            // explicitly.
            foreach (AnalystLayerBase layerBase in AllLayersManager.Instance.Layers)
            {
                layerBase.Visible = true;
            }
        }

        #endregion override Methods
    }
}
