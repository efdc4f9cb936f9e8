namespace MWA.Progress
{
    /// <summary>
    /// Progress reporting from a worker thread to a dialog (GeocodingProgressDlg); Begin waits
    /// until the dialog is shown, so call it before the other members.
    /// </summary>
    public interface IProgressCallback
    {
        void Begin(int minimum, int maximum);

        void Begin();

        void SetRange(int minimum, int maximum);

        void SetText(string text);

        void SetStatsSuccText(string text);

        void SetStatsFailText(string text);

        void SetStatistics(int succNum, int failNum);

        void SetStatisticsEx(int succNum, int failNum, int repeatPos);

        void Increment(int val);

        void StepTo(int val);

        void Sleep(int ms);

        /// <summary>
        /// True once the user has stopped the work.
        /// </summary>
        bool IsAborting { get; }

        void End();
    }
}
