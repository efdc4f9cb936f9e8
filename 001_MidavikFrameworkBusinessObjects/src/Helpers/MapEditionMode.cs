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
        /// Editing of geo assets; no panel sets it
        /// </summary>
        GeoAssets = 0x4
    }
}
