namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    /// <summary>
    /// Progress dialog of an OpenStreetMap download: the map downloader dialog driving the OSM
    /// batch manager, which sends it the same messages.
    /// </summary>
    public class OSMMapDownloader : GoogleMapDownloader
    {
        private readonly string m_downloadPath;
        private readonly OSMMapsDownloadBatchInputRecord m_inpRecord;
        private OSMMapsDownloadBatchManager m_batchManager;

        public OSMMapDownloader(string downloadPath, OSMMapsDownloadBatchInputRecord inpRecord)
            : base(downloadPath, null)
        {
            m_downloadPath = downloadPath;
            m_inpRecord = inpRecord;
        }

        protected override BATCH_RESULTS StartBatch()
        {
            m_batchManager = new OSMMapsDownloadBatchManager();
            m_batchManager.DlgHandle = Handle;
            return m_batchManager.Start(m_downloadPath, m_inpRecord);
        }

        protected override void StopBatch()
        {
            m_batchManager.Stop();
        }
    }
}
