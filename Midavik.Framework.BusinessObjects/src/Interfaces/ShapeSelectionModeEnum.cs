namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// User's currently selected shape selection mode
    /// </summary>
    public enum ShapeSelectionModeEnum
    {
        /// <summary>
        /// Click and drag
        /// </summary>
        DRAG,

        /// <summary>
        /// Zoom
        /// </summary>
        ZOOM,

        /// <summary>
        /// Circle
        /// </summary>
        CIRCLE,

        /// <summary>
        /// Rectangle
        /// </summary>
        RECT,

        /// <summary>
        /// Polygon
        /// </summary>
        PATH,

        /// <summary>
        /// Point
        /// </summary>
        POINT,

        /// <summary>
        /// User is moving a geo point (location etc)
        /// </summary>
        MOVE_GEOPOINT,

        /// <summary>
        /// User can add a geo point to a shape (waypoint etc)
        /// </summary>
        ADD_GEOPOINT,

        /// <summary>
        /// User can select a geo point 
        /// </summary>
        SELECT_GEOPOINT,

        /// <summary>
        /// User is moving a label
        /// </summary>
        MOVE_LABEL,

        /// <summary>
        /// No tool: the viewer zooms with its own mouse handling
        /// </summary>
        Null,

        /// <summary>
        /// Tools that show a unit's value, identity or quantity
        /// </summary>
        Value,
        Identify,
        Quantity
    }
}
