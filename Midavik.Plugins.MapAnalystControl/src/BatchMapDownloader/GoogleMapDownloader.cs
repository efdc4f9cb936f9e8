/*
 * A modal progress dialog that runs one map-download batch and reports it. On Load it sets the
 * translated texts and calls Start, which creates the batch manager with the form's window handle.
 * The manager's numbered messages come back through OnBatchMessage, and each one is sent to a
 * handler that sets the progress bar range and value and the "current of total" labels.
 * m_bGenerating is shared by Start, the Cancel button and the done and error handlers, and it
 * decides whether Cancel stops the batch or closes the dialog. On success the bounding box is
 * copied from the manager and the dialog closes with OK. After an error or a user stop, the dialog
 * stays open with its button relabelled Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Midavik.Framework.LangTransRes;
using DevExpress.XtraEditors;

namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader
{
    public partial class GoogleMapDownloader : XtraForm, IBatchMessageReceiver
    {
        /// <summary>
        /// Message numbers the batch manager sends to this form's handle; they must match the
        /// values it sends, since OnBatchMessage matches only on these numbers.
        /// </summary>
        private const int WM_RELOAD_BATCH_STEP_DATA = 1126;
        private const int WM_BATCH_DONE = 1140;
        private const int WM_BATCH_ERROR = 1156;
        private const int WM_TASK_START_GOOGLEMAP_JPG = 1172;
        private const int WM_TASK_STEP_GOOGLEMAP_JPG = 1173;
        private const int WM_TASK_START_OUTPUT_GEN = 1174;
        private const int WM_TASK_STEP_OUTPUT_GEN = 1175;

        /// <summary>
        /// Assigned in StartBatch. StopBatch uses it without a null check, while OnBatchDone checks
        /// it because a subclass may override StartBatch.
        /// </summary>
        GoogleMapsDownloadBatchManager m_batchManager;
        /// <summary>
        /// Set to true by Start. Set to false on done, on error or on a user stop.
        /// </summary>
        bool m_bGenerating;
        string m_downloadPath;
        GoogleMapsDownloadBatchInputRecord m_inpRecord;
        /// <summary>
        /// The four box edges stay 0 until OnBatchDone copies them from the manager, so callers
        /// should read them only after an OK result.
        /// </summary>
        double m_dLatLongBoxNorth;
        double m_dLatLongBoxSouth;
        double m_dLatLongBoxEast;
        double m_dLatLongBoxWest;

        public double LatLongBoxNorth
        {
            get { return m_dLatLongBoxNorth; }
        }
        public double LatLongBoxSouth
        {
            get { return m_dLatLongBoxSouth; }
        }
        public double LatLongBoxEast
        {
            get { return m_dLatLongBoxEast; }
        }
        public double LatLongBoxWest
        {
            get { return m_dLatLongBoxWest; }
        }

        /// <summary>
        /// Only stores the inputs. Nothing is downloaded until the form loads.
        /// </summary>
        public GoogleMapDownloader(string downloadPath, GoogleMapsDownloadBatchInputRecord inpRecord)
        {
            m_downloadPath = downloadPath;
            m_inpRecord = inpRecord;
            m_bGenerating = false;
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_Frm);

            lblTask.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_LblTask);
            lblOf.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_LblOf);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_BtnCancel);

            Start();
        }

        /// <summary>
        /// The manager gets the window handle, so it can only be created once the handle exists,
        /// in Load rather than in the constructor.
        /// </summary>
        protected virtual BATCH_RESULTS StartBatch()
        {
            m_batchManager = new GoogleMapsDownloadBatchManager();
            m_batchManager.DlgHandle = Handle;
            return m_batchManager.Start(m_downloadPath, m_inpRecord);
        }

        protected virtual void StopBatch()
        {
            m_batchManager.Stop();
        }

        /// <summary>
        /// Batch progress arrives through BatchMessageSender on the UI thread, so every handler
        /// below can touch controls directly. wParam is the current position and lParam the total.
        /// </summary>
        void IBatchMessageReceiver.OnBatchMessage(int msg, int wParam, int lParam)
        {
            if (msg == WM_RELOAD_BATCH_STEP_DATA)
                OnReloadBatchStepData();
            if (msg == WM_BATCH_DONE)
                OnBatchDone();
            if (msg == WM_BATCH_ERROR)
                OnBatchError();
            if (msg == WM_TASK_START_GOOGLEMAP_JPG)
                OnTaskStartMapDownload(wParam, lParam);
            if (msg == WM_TASK_STEP_GOOGLEMAP_JPG)
                OnTaskStepMapDownload(wParam, lParam);
            if (msg == WM_TASK_START_OUTPUT_GEN)
                OnTaskStartOutputGen(wParam, lParam);
            if (msg == WM_TASK_STEP_OUTPUT_GEN)
                OnTaskStepOutputGen(wParam, lParam);
        }

        /// <summary>
        /// The status colour is reset to blue because OnBatchError turns it red. Any result other
        /// than DOWNLOAD_PATH_NOT_EXIST is shown as "started".
        /// </summary>
        public void Start()
        {
            m_bGenerating = true;
            lblStatus.ForeColor = Color.FromArgb(0, 0, 192);

            if (StartBatch() == BATCH_RESULTS.DOWNLOAD_PATH_NOT_EXIST)
            {
                OnBatchError();
                return;
            }
            
            lblStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtProcessStarted);
        }

        /// <summary>
        /// The first click during a run stops the batch and relabels the button Close. Because
        /// m_bGenerating is then false, the next click closes the dialog with Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (!m_bGenerating)
            {
                DialogResult = DialogResult.Cancel;
                Close();
                return;
            }

            m_bGenerating = false;
            lblStatus.ForeColor = Color.FromArgb(0, 0, 192);
            StopBatch();
            lblStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtStoppedByUser);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_BtnClose);
        }

        /// <summary>
        /// Closes with OK so the caller can read the LatLongBox properties, which are set here only
        /// when a manager exists.
        /// </summary>
        public void OnBatchDone()
        {
            m_bGenerating = false;
            lblStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtProcessDone);

            // An OpenStreetMap download (OSMMapDownloader) has no Google manager and leaves the box
            // at zero.
            if (m_batchManager != null)
            {
                m_dLatLongBoxEast = m_batchManager.LatLongBoxEast;
                m_dLatLongBoxNorth = m_batchManager.LatLongBoxNorth;
                m_dLatLongBoxSouth = m_batchManager.LatLongBoxSouth;
                m_dLatLongBoxWest = m_batchManager.LatLongBoxWest;
            }

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Unlike OnBatchDone, this leaves the dialog open. Clearing m_bGenerating makes the next
        /// Cancel click close it.
        /// </summary>
        public void OnBatchError()
        {
            m_bGenerating = false;
            lblStatus.ForeColor = Color.Red;
            lblStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtProcessError);
            btnCancel.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_BtnClose);
        }

        /// <summary>
        /// Clears the step display between tasks. Maximum is left as it was until the next
        /// task-start message sets it.
        /// </summary>
        public void OnReloadBatchStepData()
        {
            lblTaskStatus.Text = "";
            progressBar2.Minimum = 0;
            progressBar2.Value = 0;
            lblProgressTaskCurrPos.Text = "0";
            lblProgressTaskPosNum.Text = "0";
        }

        /// <summary>
        /// The bar's range runs from currPos to numPos. Minimum and Maximum are set before Value so
        /// that the new Value falls inside the range.
        /// </summary>
        public void OnTaskStartMapDownload(int currPos, int numPos)
        {
            progressBar2.Minimum = currPos;
            progressBar2.Maximum = numPos;
            progressBar2.Value = currPos;
            lblTaskStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtFilesDownloading);
            lblProgressTaskCurrPos.Text = currPos.ToString();
            lblProgressTaskPosNum.Text = numPos.ToString();
        }

        /// <summary>
        /// currPos counts from zero, so one is added for display. With Maximum 10, currPos 9 sets
        /// Value to 10. currPos 10 skips the bar, which would be out of range, but the label still
        /// shows 11.
        /// </summary>
        public void OnTaskStepMapDownload(int currPos, int numPos)
        {
            if (currPos < progressBar2.Maximum)
                progressBar2.Value = currPos + 1;
            lblProgressTaskCurrPos.Text = (currPos + 1).ToString();
        }

        /// <summary>
        /// Same range setup as OnTaskStartMapDownload, with the output-creation status text.
        /// </summary>
        public void OnTaskStartOutputGen(int currPos, int numPos)
        {
            progressBar2.Minimum = currPos;
            progressBar2.Maximum = numPos;
            progressBar2.Value = currPos;
            lblTaskStatus.Text = LangTransManager.GetLangTrans(LangTransIds.RasterMap_TxtOutputMapCreation);
            lblProgressTaskCurrPos.Text = currPos.ToString();
            lblProgressTaskPosNum.Text = numPos.ToString();
        }

        /// <summary>
        /// Same bounded step as OnTaskStepMapDownload: the bar stops at Maximum while the label
        /// keeps counting.
        /// </summary>
        public void OnTaskStepOutputGen(int currPos, int numPos)
        {
            if (currPos < progressBar2.Maximum)
                progressBar2.Value = currPos + 1;
            lblProgressTaskCurrPos.Text = (currPos + 1).ToString();
        }
    }
}
