// Stand-in for WPF's ElementHost (WindowsFormsIntegration), which Mono lacks: a plain panel whose
// Child, a Windows Forms control here, fills it.
namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private Control _child;

        public Control Child
        {
            get { return _child; }
            set
            {
                Controls.Clear();
                _child = value;
                if (value == null)
                    return;
                value.Dock = DockStyle.Fill;
                Controls.Add(value);
            }
        }
    }
}
