namespace Midavik.Framework.BusinessObjects.Helpers
{
    /// <summary>
    /// The tab shown in the left panel.
    /// </summary>
    public enum LeftActiveTabMode
    {
        None,
        Hierarchy,
        Layers,
        Search,
        Legend,
        Series,
        Other
    }
}
