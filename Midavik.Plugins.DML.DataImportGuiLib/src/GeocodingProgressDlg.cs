using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;
using MWA.Progress;						// IProgressCallback interface
using System.Threading;					// ManualResetEvent class

namespace Midavik.Plugins.DML.DataImportGuiLib
{
	/// <summary>
	/// Class implements the IProgressCallback interface to create a graphical progress dialog.
	/// </summary>
	public partial class GeocodingProgressDlg : DevExpress.XtraEditors.XtraForm, IProgressCallback
	{
        public delegate void RangeInvoker(int minimum, int maximum);
        public delegate void RangeInvokerEx(int minimum, int maximum, int repeat);
        public delegate void IncrementInvoker(int val);
        public delegate void StepToInvoker(int val);
        public delegate void SetTextInvoker(string text);
        public delegate void SleepInvoker(int ms);

        private Dictionary<int, string> param;
        private String paramExt1;

        int _maxRepeat;

        private int retCode;
		
        private String titleRoot = "";
		private ManualResetEvent initEvent = new ManualResetEvent(false);
		private ManualResetEvent abortEvent = new ManualResetEvent(false);
		
		private bool requiresClose = true;
		
		public GeocodingProgressDlg()
		{
			InitializeComponent();
            // The translated texts replace the designer defaults.
            this.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_Form);
            lblOf.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblOf);
            // The colon is added here, so the translations carry the bare word.
            lblRepeated.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblRepeated) + ":";
            lblSuccLabel.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblSuccLabel) + ":";
            lblFailLabel.Text = LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_lblFailLabel) + ":";
            btnStop.Text = LangTransManager.GetLangTrans(LangTransIds.ButtonCancel);
		}

        public Dictionary<int, string> Param
		{
			get { return param; }
			set { param = value; }
		}
        public String ParamExt1
		{
			get { return paramExt1; }
			set { paramExt1 = value; }
		}
		public int Result
		{
			get { return retCode; }
			set { retCode = value; }
		}
        public int MaxRepeat
        {
            set { _maxRepeat = value; }
            get { return _maxRepeat; }
        }
		#region IProgressCallback members

		/// <summary>
		/// Sleeps the current thread.
		/// </summary>
		/// <param name="ms">Milliseconds to sleep for. </param>
		public void Sleep(int ms)
		{
			// Invoke is synchronous and DoSleep runs on the UI thread. The dialog freezes for ms,
			// and the worker stays blocked for the same time.
			initEvent.WaitOne();
            SleepInvoker invoker = new SleepInvoker(DoSleep);
            object[] arr = new object[1] { ms };
            // The object array must match the delegate's parameters in number and type, or Invoke
            // throws.
            base.Invoke(invoker, arr);
		}

        /// <summary>
        /// Initialize the progress bar
        /// </summary>
        /// <param name="minimum">minimum value of progress bar</param>
        /// <param name="maximum">maximum value of progress bar</param>
        public void Begin(int minimum, int maximum)
        {
            initEvent.WaitOne();
            RangeInvoker invoker = new RangeInvoker(DoBegin);
            object[] arr = new object[2] { minimum, maximum };
            base.Invoke(invoker, arr);
        }
		
		/// <summary>
		/// Removes the close button from the dialog.
		/// </summary>
		public void Begin()
		{
			// Invoke needs the window handle, so this blocks the worker until OnLoad sets
			// initEvent.
			initEvent.WaitOne();		// ensures window is actually created
            base.Invoke(new MethodInvoker(DoBegin));
		}
	
		/// <summary>
		/// Sets the progress bars range.
		/// </summary>
		/// <param name="minimum">New minimum value.</param>
		/// <param name="maximum">New maximum value.</param>
		public void SetRange(int minimum, int maximum)
		{
			initEvent.WaitOne();		// ensures window is actually created
            RangeInvoker invoker = new RangeInvoker(DoSetRange);
            object[] arr = new object[2] { minimum, maximum };
            base.Invoke(invoker, arr);
		}
		
		public void SetText(string text)
		{
            // Unlike Sleep, Begin and SetRange, this and the other setters below do not wait on
            // initEvent. Call them only after one of those waiting calls has returned.
            SetTextInvoker invoker = new SetTextInvoker(DoSetText);
            object[] arr = new object[1] { text };
            base.Invoke(invoker, arr);
		}

        public void SetStatsSuccText(string text)
        {
            SetTextInvoker invoker = new SetTextInvoker(DoSetStatsSuccText);
            object[] arr = new object[1] { text };
            base.Invoke(invoker, arr);
        }

        public void SetStatsFailText(string text)
        {
            SetTextInvoker invoker = new SetTextInvoker(DoSetStatsFailText);
            object[] arr = new object[1] { text };
            base.Invoke(invoker, arr);
        }

		public void SetStatistics(int succNum, int failNum)
		{
            // RangeInvoker is reused because the signature matches two ints; the values are
            // counts, not a range.
            RangeInvoker invoker = new RangeInvoker(DoSetStatistics);
            object[] arr = new object[2] { succNum, failNum };
            base.Invoke(invoker, arr);
		}

        public void SetStatisticsEx(int succNum, int failNum, int repeatPos)
        {
            RangeInvokerEx invoker = new RangeInvokerEx(DoSetStatisticsEx);
            object[] arr = new object[3] { succNum, failNum, repeatPos };
            base.Invoke(invoker, arr);
        }
		
		/// <summary>
		/// Changes the value of the progress bar.
		/// </summary>
		/// <param name="val">Number of steps to increment the progress bar.</param>
		public void Increment(int val)
		{
            IncrementInvoker invoker = new IncrementInvoker(DoIncrement);
            object[] arr = new object[1] { val };
            base.Invoke(invoker, arr);
		}

        public void StepTo(int val)
        {
            StepToInvoker invoker = new StepToInvoker(DoStepTo);
            object[] arr = new object[1] { val };
            base.Invoke(invoker, arr);
        }

	
		/// <summary>
		/// Has the operation been cancelled?
		/// </summary>
		public bool IsAborting { get { return abortEvent.WaitOne(0, false); } }

		/// <summary>
		/// Close the dialog, allowing the user to close the dialog via the X
		/// </summary>
		public void End()
		{
            // False once the form has started closing by any route, so End then does nothing.
            // A worker that fails before its first Begin gets here before the window exists.
            initEvent.WaitOne();
            if (requiresClose)
                base.Invoke(new MethodInvoker(DoEnd));
        }
	
		#endregion

		#region Invokers
        /// <summary>
        /// Sets the 'Action:' text
        /// </summary>
        /// <param name="text">text</param>
        private void DoSetText(string text)
        {
            lblAction.Text = text;
        }

        private void DoSetStatsSuccText(string text)
        {
            lblSuccLabel.Text = text;
        }

        private void DoSetStatsFailText(string text)
        {
            lblFailLabel.Text = text;
        }

        /// <summary>
        /// Increments the progress bar
        /// </summary>
        /// <param name="val">Amount to increment progress bar by</param>
        private void DoIncrement(int val)
        {
            // Only the bar and the title change here; lblCurrPos still shows the last StepTo or
            // SetRange value.
            progressBar.Increment(val);
            UpdateStatusText();
        }

        private void DoStepTo(int val)
        {
            progressBar.Position = val;
            lblCurrPos.Text = val.ToString();
            UpdateStatusText();
        }

        /// <summary>
        /// Initializes the progress bar
        /// </summary>
        /// <param name="minimum">minimum value</param>
        /// <param name="maximum">maximum value</param>
        private void DoBegin(int minimum, int maximum)
        {
            DoBegin();
            DoSetRange(minimum, maximum);
        }

        private void DoBegin()
        {
            // don't allow window to be closed via close button
            base.ControlBox = false;
        }
		
		/// <summary>
		/// Sets the progress bars range.
		/// </summary>
		/// <param name="minimum">New minimum value.</param>
		/// <param name="maximum">New maximum value.</param>
		private void DoSetRange(int minimum, int maximum)
		{
			progressBar.Properties.Minimum = minimum;
			progressBar.Properties.Maximum = maximum;
			// Each new range restarts the bar and the counter at minimum.
			progressBar.Position = minimum;
		    lblCurrPos.Text = minimum.ToString();
		    lblAllPos.Text = maximum.ToString();

		    // backup the passed in Text to use later.
			titleRoot = this.Text;
		}

        private void DoSetStatistics(int succNum, int failNum)
        {
            lblSuccNum.Text = succNum.ToString();
            lblFailNum.Text = failNum.ToString();
        }

        private void DoSetStatisticsEx(int succNum, int failNum, int repeatPos)
        {
            txtRepeated.Text = repeatPos.ToString();
            DoSetStatistics(succNum, failNum);
        }

		/// <summary>
		/// Makes the current thread sleep.
		/// </summary>
		/// <param name="ms">milliseconds to sleep.</param>
		private void DoSleep(int ms)
		{
			System.Threading.Thread.Sleep(ms);
        }

        private void DoEnd()
        {
            Close();
		}
		
		#endregion

		#region Event Handlers
		/// <summary>
		/// Removes the close button from the dialog.
		/// </summary>
		/// <param name="e">Event args.</param>
        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            
			// The designer already clears ControlBox; it is repeated here so the form cannot be
			// closed before initEvent is set.
			ControlBox = false;                     // don't allow window to be closed via close button
			DialogResult = DialogResult.None;   // don't exit dialog
                                                // allow callback thread to proceed with execution
			initEvent.Set();
		}
		
		/// <summary>
		/// Indicate our dialog allows the window to close.
		/// </summary>
		/// <param name="e"></param>
        protected override void OnClosing(CancelEventArgs e)
		{
			// can't actually abort if the form got destroyed by X button.
			requiresClose = false;
			AbortWork();
			base.OnClosing(e);
		}

        /// <summary>
        /// Updates the status text to reflect progress.
        /// </summary>
        private void UpdateStatusText()
        {
            // Integer division truncates the percentage. For example, Minimum 0, Maximum 200 and
            // Position 51 give 51 * 100 / 200 = 25%; an empty range counts as one step.
            this.Text = titleRoot + String.Format(" - {0}% {1}",
                (progressBar.Position - progressBar.Properties.Minimum) * 100 / Math.Max(1, progressBar.Properties.Maximum - progressBar.Properties.Minimum), LangTransManager.GetLangTrans(LangTransIds.DmlGeocodingProgressDlg_Complete));
        }
        	
		/// <summary>
		/// Aborts the current work.
		/// </summary>
		private void AbortWork()
		{
			abortEvent.Set();	// signal callbacks to stop
		}
		
        private void btnStop_Click(object sender, EventArgs e)
        {
            // Set before Close so that a ShowDialog caller gets Abort instead of None.
            this.DialogResult = DialogResult.Abort;
			Close();		// manually simulate X button click
		}
		#endregion
    }
}
