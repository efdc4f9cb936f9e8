namespace Midavik.Framework.BusinessObjects.Access
{
    /// <summary>
    /// Display kind. It matches the prefix of the BoThematicMapTemplate values.
    /// </summary>
    public enum BoThematicMapType
    {
        /// <summary>
        /// Ranges
        /// </summary>
        RANGES,
        /// <summary>
        /// Balkendiagramm
        /// </summary>
        BAR_CHART,
        /// <summary>
        /// Tortendiagramm
        /// </summary>
        PIE_CHART
    }
}
