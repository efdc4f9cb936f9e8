/*
 * Wraps one TatukGIS shape, together with the GisLayer that created it, behind IGisShape.
 * Interface members forward geometry building, area colour and centroid to the wrapped shape.
 * ShapeId and GetShapeId derive a Guid from the CUSTOMID field or from the shape uid.
 * CopyShapeToLayer recreates a shape's geometry on another layer, with colours chosen from a
 * background and border pair.
 */
using System;
using System.Drawing;
using PribeTia.Framework.GisGraphicsInterfaces.Base;
using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using Midavik.Framework.Common.HelpLib;
using TatukGIS.NDK;

namespace PribeTia.GisPresentationFramework
{
    internal class GisShape : IGisShape
    {

        #region Private fields

        private GisLayer _vectorLayer;
        private TGIS_Shape _shape;

        #endregion // Private fields

        #region Constructors

        public GisShape(GisLayer vectorLayer, TGIS_Shape shape)
        {
            this._vectorLayer = vectorLayer;
            this._shape = shape;
        }

        #endregion // Constructors

        #region Public methods

        public TGIS_Shape GetTatukShape()
        {
            return this._shape;
        }

        /// <summary>
        /// Uses the shape argument, not this instance, as the source. It returns null when that
        /// argument has no TatukGIS shape or the target layer has no vector layer. The new shape's
        /// geometry is copied, then its colours are derived by comparing the source fill with
        /// backColor.
        /// </summary>
        public GisShape CopyShapeToLayer(GisLayer layer, GisShape shape, Color backColor, Color borderColor)
        {
            TGIS_Shape sourceShape = shape.GetTatukShape();
            
            if (sourceShape != null)
            {
                TGIS_LayerVector layerVector = layer.GetGisLayerVector();
                
                if (layerVector != null)
                {
                    TGIS_Shape targetShape = 
                        layerVector
                        .CreateShape(sourceShape.ShapeType);
                    
                    targetShape
                        .CopyGeometry(sourceShape);

                    if (sourceShape.ShapeType == TGIS_ShapeType.Point)
                    {
                        // Fill and outline swap roles: with back white and border red, a white
                        // source gets a red fill and white outline, while any other colour gets a
                        // white fill and red outline.
                        targetShape.Params.Marker.Color = sourceShape.Params.Marker.Color == backColor ? borderColor : backColor;
                        targetShape.Params.Marker.OutlineColor = sourceShape.Params.Marker.Color == backColor ? backColor : borderColor;
                        targetShape.Params.Marker.OutlineWidth = 1;
                        targetShape.Params.Marker.Size = sourceShape.Params.Marker.Size;
                        // A symbol, when set, is copied in preference to the style.
                        if (sourceShape.Params.Marker.Symbol != null)
                        {
                            targetShape.Params.Marker.Symbol = sourceShape.Params.Marker.Symbol;    
                        }
                        else
                        {
                            targetShape.Params.Marker.Style = sourceShape.Params.Marker.Style;
                        }

                    }
                    else
                    {
                        // Non-point shapes use the same colour rule on their area parameters;
                        // outline width is not set here.
                        targetShape.Params.Area.Color = sourceShape.Params.Area.Color == backColor ? borderColor : backColor;
                        targetShape.Params.Area.OutlineColor = sourceShape.Params.Area.Color == backColor ? backColor : borderColor;
                    }

                    return new GisShape(layer, targetShape);
                }
            }
            return null;
        }

        #endregion // Public methods

        #region Implementation of IGisShape interface

        void IGisShape.AddPart()
        {
            this._shape.AddPart();
        }

        void IGisShape.AddPoint(double x, double y)
        {
            this._shape.AddPoint(new TGIS_Point(x, y));
        }

        void IGisShape.SetColor(Color color)
        {
            // Only the area fill colour changes; the marker parameters of point shapes are left
            // untouched.
            this._shape.Params.Area.Color = color;
        }

        PointDouble IGisShape.Centroid()
        {
            TGIS_Point point = this._shape.Centroid();
            return new PointDouble(point.X, point.Y);
        }

        /// <summary>
        /// A non-empty CUSTOMID string is parsed as a Guid, and the Guid constructor throws for
        /// text in any other format. Otherwise the integer uid is converted by
        /// GuidHelper.IntToGuid.
        /// </summary>
        internal static Guid GetShapeId(TGIS_Shape shape)
        {
            string customId = shape.GetField("CUSTOMID") as string;
            if(customId != null && customId.Length > 0)
            {
                return new Guid(customId);
            }
            return GuidHelper.IntToGuid(shape.Uid);
        }

        /// <summary>
        /// Applies the same rule as GetShapeId to the wrapped shape.
        /// </summary>
        Guid IGisShape.ShapeId
        {
            get
            {
                string customId = this._shape.GetField("CUSTOMID") as string;
                if (customId != null && customId.Length > 0)
                {
                    return new Guid(customId);
                }
                return GuidHelper.IntToGuid(this._shape.Uid);
            }
        }
        #endregion // Implementation of IGisShape interface
    }
}
