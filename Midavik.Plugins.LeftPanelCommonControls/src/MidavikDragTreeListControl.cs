/*
 * Tree list that replaces the key-state value of drag events with a fixed number before the base
 * TreeList handles them.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList;
 
namespace Midavik.Plugins.LeftPanelCommonControls
{
    public class MidavikDragTreeListControl :  TreeList
    {
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // A new args object is built because KeyState cannot be set on the original, and the
            // effect chosen by the base class is copied back for the caller.
            var args = new DragEventArgs(drgevent.Data,
                                                       5, drgevent.X, drgevent.Y,
                                                       drgevent.AllowedEffect, drgevent.Effect);
            base.OnDragOver(args);
            drgevent.Effect = args.Effect;
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(new DragEventArgs(drgevent.Data,
                                                       4, drgevent.X, drgevent.Y,
                                                       drgevent.AllowedEffect, drgevent.Effect));
        }

    }
}
