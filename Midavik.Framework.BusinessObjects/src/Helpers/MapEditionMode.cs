using System;


namespace Midavik.Framework.BusinessObjects.Helpers
{
    /// <summary>
    /// Describes if tooltipobject should be visible for given IShape etc
    /// </summary>
    [Flags]
    public enum MapEditionMode
    {
        /// <summary>
        /// Visibility is committed by a user setting
        /// </summary>
        None = 0x0,

        /// <summary>
        /// Should be visible only if the Designer is used
        /// </summary>
        DesignMode = 0x1,

        /// <summary>
        /// Should be visible only if the Analyzer is used
        /// </summary>
        AnalisisMode = 0x2,

        /// <summary>
        /// Modes of panels that are not part of this program; no panel sets them
        /// </summary>
        GeoAssets = 0x4,
        Cartogram = 0x8,
        QueryMode = 0x10,
        Simple = 0x20,
        MapWithCollectiveLegend = 0x40
    }
}
