/*
 * Provides the shared refresh step for layer painters. Refresh finds the GIS layer for an analyst
 * layer through the global viewer, copies its z-index and caption, and works out visibility from
 * the layer's Visible flag plus overrides taken from the application state. Only a visible layer
 * is passed on to the subclass's RefreshChild, so subclasses draw just what is shown.
 */
using System;
using System.Globalization;

using PribeTia.Framework.GisGraphicsInterfaces.Gis;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using PribeTia.Framework.LayerDataLib;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Helpers;

using PribeTia.Framework.GisGraphicsLib.Gis;

namespace PribeTia.GisPresentationFramework.LayerPainters
{
    internal abstract class BaseLayerPainter
    {
        internal virtual void Refresh(double zoom, AnalystLayerBase alb)
        {
            IGisLayer gisLayer = null;
            try
            {
                // Uses the viewer held by GisViewFactory, not a caller's instance; if getting the
                // layer throws, the method returns with the layer untouched.
                gisLayer = GisViewFactory.Instance.Viewer.GetLayer(alb.LayerKey);
            }
            catch
            {
                return;//Probably no mapping coordinates avaialable
            }
            // Z-index and caption are applied even to layers that end up hidden.
            gisLayer.SetZIndex(alb.ZIndex);
            gisLayer.Caption = alb.Caption;

            bool forcedHide = false;
            bool forcedShow = false;


            // In analyst mode with the Other tab, hierarchy layers show only the active level
            // and the one below it, regardless of their Visible flag; thematic and range layers
            // are always hidden in analyst mode.
            if (ApplicationState.Instance.MapEditionMode == MapEditionMode.AnalisisMode)
            {
                if (ApplicationState.Instance.LeftActiveTabMode == LeftActiveTabMode.Other)
                {
                    int activeLevel = ApplicationState.Instance.ActiveLevel;
                    // Example: with active level 2, "__layer2" and "__layer3" are forced visible
                    // and any other hierarchy layer, such as "__layer1", is forced hidden.
                    int underlyingLevel = activeLevel + 1;
                    var hlType = alb as HierarchyLayerType;
                    if (hlType != null)
                    {
                        if (String.Format(CultureInfo.InvariantCulture, "{0}{1}", "__layer", activeLevel) == hlType.LayerKey)
                        {
                            forcedShow = true;
                        }
                        else if (String.Format(CultureInfo.InvariantCulture, "{0}{1}", "__layer", underlyingLevel) == hlType.LayerKey)
                        {
                            forcedShow = true;
                        }
                        else
                        {
                            forcedHide = true;
                        }
                    }
                }
                var thematicType = alb as ThematicMapChartType;
                var rangeType = alb as RangeLayerType;
                if ((thematicType != null) || (rangeType != null))
                {
                    forcedHide = true;
                }
            }

            // forcedShow beats both the Visible flag and forcedHide; without it, a layer shows
            // only if Visible is set and nothing forced it hidden.
            bool isVisible = forcedShow ? true : alb.Visible && !forcedHide;
            gisLayer.Visible = isVisible;
            if (!isVisible)
            {
                return;
            }

            RefreshChild(zoom, alb, gisLayer);
        }
        /// <summary>
        /// Draws the layer's content; called only for a layer that was just made visible.
        /// </summary>
        protected abstract void RefreshChild(double zoom, AnalystLayerBase alb, IGisLayer gisLayer);
    }
    
  
}
