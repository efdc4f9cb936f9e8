using System;
using System.Windows.Forms;

namespace Midavik.Apps.MidavikMain
{
    ///<summary>
    /// A container that sizes itself to adjust to contents.
    ///</summary>
    public class AutoHeightPanel : Panel
    {
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.SizeChanged += Control_SizeChanged;
        }
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            e.Control.SizeChanged -= Control_SizeChanged;
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            // Height is recalculated only when a child's size changes, not when a child is added
            // or moved.
            Height = CalculateHeight();
        }

        private int CalculateHeight()
        {
            var bottomMost = 0;
            var topMost = int.MaxValue;
            foreach (Control control in Controls)
            {
                // Example: the lowest child ends at Y 108 and the topmost child sits at Y 8, so the
                // panel height is 108 + 8 = 116.
                bottomMost = Math.Max(bottomMost, control.Bottom);
                topMost = Math.Min(topMost, control.Location.Y);
            }
            return bottomMost + topMost;
        }
    }
}
