/*
 * Displays a template's preview picture as the control's background, centered by the designer's
 * layout setting. SetTemplate first clears the image, so a null template or a missing resource
 * leaves the control blank.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Midavik.Framework.BusinessObjects.Access;
using System.Resources;
using System.Globalization;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    public partial class ThematicMapPreviewCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        public ThematicMapPreviewCtrl()
        {
            InitializeComponent();
        }

        public void SetTemplate(BoThematicMapTemplate? boThematicMapTemplate)
        {
            this.BackgroundImage = null;

            if (boThematicMapTemplate != null)
            {
                ResourceManager resourceManager = new ResourceManager("Midavik.Plugins.MapAnalystControl.Properties.Resources",
                    typeof(Midavik.Plugins.MapAnalystControl.Properties.Resources).Assembly);
                
                // The key is "Preview_" plus the enum member name, e.g. RANGES_RED gives
                // "Preview_RANGES_RED"; a resource that is missing or not an Image yields null.
                Image image = resourceManager.GetObject(string.Format(
                    CultureInfo.InvariantCulture, "Preview_{0}", boThematicMapTemplate)) as Image;

                if (image != null)
                {
                    this.BackgroundImage = image;
                }                
            }
        }
    }
}
