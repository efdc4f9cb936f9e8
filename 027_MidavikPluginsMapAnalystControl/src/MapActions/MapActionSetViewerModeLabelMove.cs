using System.Windows.Forms;
using Midavik.Framework.BusinessObjects.Actions;
using Midavik.Framework.BusinessObjects.Interfaces;
using Midavik.Framework.Gui.GuiHelper;
using PribeTia.Framework.LayerDataLib;
using TatukGIS.NDK.WinForms;
using TatukGIS.NDK;


namespace Midavik.Plugins.MapAnalystControl.MapActions
{
    /// <summary>
    /// Action that lets the user drag selected labels.
    /// </summary>
    public class MapActionSetViewerModeLabelMove : UserAction
    {
        #region Constructor

        public MapActionSetViewerModeLabelMove() 
        {
              
        }

        #endregion Constructor


        #region OverrideMethods

        /// <summary>
        /// Executes the specified frm.
        /// </summary>
        /// <param name="frm">The frm.</param>
        public override void Execute(Form frm)
        {
            // The selection is cleared first, so no label stays selected from the previous mode.
            AllLayersManager.Instance.ClearSelectionLayer();

            var analystControl = MidavikControlHelper.FindControlOfType(typeof(AnalystControl), frm) as AnalystControl;
            analystControl.ShapeSelectionMode = ShapeSelectionModeEnum.SelectedLabelMove;

            // The viewer is put into Select mode after the shape mode is set; both controls must
            // exist on the form.
            var viewer = MidavikControlHelper.FindControlOfType(typeof(TGIS_ViewerWnd), frm) as TGIS_ViewerWnd;

            viewer.Mode = TGIS_ViewerMode.Select;
        }

        #endregion override Methods
    }
}
