/*
 * Turns an array of analyst layers into legend layers. On first read, LegendLayers builds one
 * LegendLayer for each element that is a visible thematic map layer, keeping array order. Later
 * reads return that cached list.
 */
using System.Collections.Generic;

using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.Framework.LayerDataLib.LegendViews
{
    public class LegendViewHandler
    {
        private List<LegendLayer> legendLayers;
        private AnalystLayerBase[] layers;

        public LegendViewHandler(AnalystLayerBase[] layers)
        {
            legendLayers = null;
            this.layers = layers;
        }

        public List<LegendLayer> LegendLayers
        {
            get
            {
                if (legendLayers != null)
                {
                    return legendLayers;
                }

                legendLayers=new List<LegendLayer>();

                // A null layer array yields an empty list instead of an exception.
                if (layers != null)
                {
                    ThematicMapBaseType thematicMapBaseType;

                    foreach (var vlayer in layers)
                    {
                        thematicMapBaseType = vlayer as ThematicMapBaseType;

                        // Layers that aren't ThematicMapBaseType are skipped. Visibility is
                        // checked only when the list is built, so hiding a layer later does not
                        // remove it.
                        if (thematicMapBaseType != null && thematicMapBaseType.Visible == true)
                        {
                            legendLayers.Add(new LegendLayer(thematicMapBaseType));
                        }
                    }

                }

                return legendLayers;
            }
        }
    }
}
