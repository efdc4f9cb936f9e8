using System;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.CommonControls
{
    public partial class OperationInProgress : System.Windows.Forms.Form
    {
        public Action<int> WorkToDo;
        public OperationInProgress()
        {
            InitializeComponent();
        }
        protected override void OnLoad(EventArgs e)
        {
            //Starting Operation
            labelOperationInProgress.Text = LangTransManager.GetLangTrans(LangTransIds.OperationInProgressDot);

            base.OnLoad(e);
            // The work starts from the message loop, after the dialog appears.
            doProgressTimer.Enabled = true;
        }

        private void doProgressTimer_Tick(object sender, EventArgs e)
        {
            // Stop first so the work runs only once, even if it pumps messages.
            doProgressTimer.Enabled = false;
            if (WorkToDo != null)
                WorkToDo(1);
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }
    }
}
