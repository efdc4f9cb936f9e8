/*
 * Builds the legend entries for one thematic map layer. The constructor records the caption, plus
 * the definition text when the layer is a range layer, and keeps the layer cast to its chart and
 * range forms. LegendItems uses those casts on first read to build a color-and-label item list,
 * then caches it.
 */
using System;
using System.Collections.Generic;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace PribeTia.Framework.LayerDataLib.LegendViews
{
    public class LegendLayer
    {
        private List<LegendLayerItem> items;
        private string caption;
        private string definition;

        private ThematicMapChartType thematicMapChartType=null;
        private RangeLayerType rangeLayerType=null;

        internal LegendLayer(ThematicMapBaseType thematicMapBaseType)
        {
            items=null;

            // Each cast gives null unless the layer is of that type, and LegendItems reads entries
            // only from the non-null one.
            thematicMapChartType = thematicMapBaseType as ThematicMapChartType;
            rangeLayerType = thematicMapBaseType as RangeLayerType;

            caption = thematicMapBaseType.Caption;

            if (rangeLayerType != null)
            {
                this.definition = rangeLayerType.Definition;
            }
            else
            {
                // Non-range layers get an empty definition rather than null.
                definition = String.Empty;
            }
        }

        public String Caption
        {
            get { return caption; }
        }

        public String Definition
        {
            get { return definition; }
        }

        public List<LegendLayerItem> LegendItems
        {
            get
            {
                // Once built, the same list instance is returned, so definitions or rules changed
                // on the layer later are not reflected.
                if (items != null)
                {
                    return items;
                }

                // Stays empty if neither cast matched or the matching collection is null.
                items=new List<LegendLayerItem>();

                if (thematicMapChartType != null)
                {
                    if (thematicMapChartType.DataDefinitions != null)
                    {
                        foreach (var vdefinition in thematicMapChartType.DataDefinitions)
                        {
                            // One item per data definition, in collection order, using its color
                            // and label.
                            items.Add(new LegendLayerItem(vdefinition.DataDefColor.GetColor(),vdefinition.Label));
                        }
                    }
                }

                if (rangeLayerType != null)
                {
                    if (rangeLayerType.Rules != null)
                    {
                        foreach (var vrule in rangeLayerType.Rules)
                        {
                            // One item per range rule, in rule order.
                            items.Add(new LegendLayerItem(vrule.RuleColor.GetColor(),vrule.RuleLabel));
                        }
                    }
                }

                return items;
            }
        }
    }
}
