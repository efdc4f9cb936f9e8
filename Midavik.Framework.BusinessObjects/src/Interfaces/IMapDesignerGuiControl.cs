/*
 * Describes the designer map control: it switches active-layer selection on and off, saves and
 * loads tree layers by folder and removes tree nodes.
 */
using System;
using Midavik.Framework.BusinessObjects.Geo;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    public interface IMapDesignerGuiControl : IMapGuiControl
    {
        void ActiveLayerSelectionOff();
        void ActiveLayerSelectionOn();
        void SaveTreeLayers(String destinationFolder);
        void LoadTreeLayers(String sourceFolder);
        void RemoveTreeNode(GeoTreeNode gtn);
    }
}
