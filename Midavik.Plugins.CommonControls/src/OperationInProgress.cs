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
            try
            {
                if (WorkToDo != null)
                    WorkToDo(1);
            }
            catch (Exception ex)
            {
                // Kept for ShowDialog: thrown from the timer, it would leave the modal loop unclosed.
                workError = System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex);
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private System.Runtime.ExceptionServices.ExceptionDispatchInfo workError;

        /// <summary>
        /// Shows the dialog while the work runs; an error of the work is thrown to the caller once
        /// the dialog is closed.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog()
        {
            var result = base.ShowDialog();
            if (workError != null)
                workError.Throw();
            return result;
        }
    }
}
