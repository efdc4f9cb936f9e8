namespace Midavik.Framework.BusinessObjects.Access
{
    /// <summary>
    /// Styles for thematic maps. RANGES_* values shade units by value with the named colour scheme;
    /// the others draw bar or pie charts.
    /// </summary>
    public enum BoThematicMapTemplate
    {
        /// <summary>
        /// Template für Ranges Kartenanzeige Orange
        /// </summary>
        RANGES_ORANGE,
        /// <summary>
        /// Template für Ranges Kartenanzeige Rot
        /// </summary>
        RANGES_RED,
        /// <summary>
        /// Template für Ranges Kartenanzeige Yellow
        /// </summary>
        RANGES_YELLOW,
        /// <summary>
        /// Template für Ranges Kartenanzeige Grün
        /// </summary>
        RANGES_GREEN,
        /// <summary>
        /// Template für Ranges Kartenanzeige Blau
        /// </summary>
        RANGES_BLUE,
        /// <summary>
        /// Template für Ranges Kartenanzeige Blau - Rot
        /// </summary>
        RANGES_BLUE_RED,
        /// <summary>
        /// Template für Ranges Kartenanzeige Gray - Rot
        /// </summary>
        RANGES_GRAY_RED,
        /// <summary>
        /// Template für Ranges Kartenanzeige Blau - Orange
        /// </summary>
        RANGES_BLUE_ORANGE,
        /// <summary>
        /// Template for Ranges map display Green - Orange.
        /// </summary>
        RANGES_GREEN_ORANGE,
        /// <summary>
        /// Template für Balkendiagramm Normal
        /// </summary>
        BAR_CHART_DEFAULT,
        /// <summary>
        /// Template für Tortendiagramm Normal
        /// </summary>
        PIE_CHART_DEFAULT
    }
}
