// Stand-in for TatukGIS DK's viewer window (not served): a plain control that draws the map.
using System.Windows.Forms;

namespace TatukGIS.NDK.WinForms
{
    public class TGIS_ViewerWnd : UserControl
    {
    }
}
