using System.Drawing;
using System.Windows.Forms;

namespace Midavik.Apps.MidavikAnalyst
{
    /// <summary>
    /// The splash screen shown while the program starts. Program runs it on its own thread and
    /// closes it from the main thread through Invoke.
    /// </summary>
    public class MidavikAnalystSplashScreen : Form
    {
        public MidavikAnalystSplashScreen()
        {
            BackgroundImage = Properties.Resources.analyst;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(373, 230);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Territory Manager";
            // The handle is made here, on the splash thread, so Invoke from the main thread works
            // as soon as Program holds the form, even before the form is shown.
            CreateHandle();
        }
    }
}
