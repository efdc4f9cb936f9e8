namespace Midavik.Plugins.MapAnalystControl.BatchMapDownloader.OSM
{
    /// <summary>
    /// Negative values are failures, zero is success, and a positive value means the user stopped
    /// the batch. UNKNOWN_ERROR lies far below the others so that new specific errors can take the
    /// next negative numbers.
    /// </summary>
    public enum BATCH_RESULTS
    {
        TILES_DOWNLOADING_ERROR = -1,
        TILES_TO_MAPS_ERROR     = -2,
        DOWNLOAD_PATH_NOT_EXIST = -3,
        UNKNOWN_ERROR = -999,
        OK = 0,
        USER_STOPPED = 1
    }

    /// <summary>
    /// Geo message
    /// </summary>
    public enum BatchMessages
    {
        /// <summary>
        /// Global Geo messages.
        /// </summary>
        GEO_MSG_FIRST = 1024 + 100,

        /// <summary>
        /// Batch step
        /// </summary>
        GEO_MSG_BATCH_STEP = GEO_MSG_FIRST + 2,

        /// <summary>
        /// Advance batch ready
        /// </summary>
        GEO_MSG_BATCH_DONE = GEO_MSG_FIRST + 16,

        /// <summary>
        /// Batch error
        /// </summary>
        GEO_MSG_BATCH_ERROR = GEO_MSG_FIRST + 32,

        /// <summary>
        /// Task started (download map)
        /// </summary>
        GEO_MSG_TASK_START_MAP_DOWNLOAD = GEO_MSG_FIRST + 48,

        /// <summary>
        /// Task step (download map)
        /// </summary>
        GEO_MSG_TASK_STEP_MAP_DOWNLOAD = GEO_MSG_FIRST + 49,

        /// <summary>
        /// Task started (output gen)
        /// </summary>
        GEO_MSG_TASK_START_OUTPUT_GEN = GEO_MSG_FIRST + 50,

        /// <summary>
        /// Task step (output gen)
        /// </summary>
        GEO_MSG_TASK_STEP_OUTPUT_GEN = GEO_MSG_FIRST + 51,
    }
}
