/*
 * Read-only pair of a color and label text for one legend entry. Only code in the same assembly
 * can create it, and both values are fixed by the constructor.
 */
using System;
using System.Drawing;

namespace PribeTia.Framework.LayerDataLib.LegendViews
{
    public class LegendLayerItem
    {
        private Color itemColor;
        private string itemText;

        internal LegendLayerItem(Color itemColor, string itemText)
        {
            this.itemColor = itemColor;
            this.itemText = itemText;
        }

        public Color ItemColor
        {
            get { return itemColor; }
        }

        public String ItemText
        {
            get { return itemText; }
        }
    }
}
