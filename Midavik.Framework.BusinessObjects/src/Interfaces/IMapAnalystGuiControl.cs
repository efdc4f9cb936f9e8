/*
 * Describes the analysis map control, which can also be locked, through the calls it must offer.
 * It creates maps from a template, loads maps and saves projects, and stores geocoding layers by
 * folder. It also finds a unit at a position, removes thematic maps and tree nodes, builds a new
 * node tree, and reports the selection mode.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.Common.Interfaces;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    public interface IMapAnalystGuiControl : IMapGuiControl, IMapGuiLocker
    {
        void CreateMap(IMidavikTemplateInfo midavikTemplateInfo, 
                       String projFilePath,
                       System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, int>> newLevels);
        void LoadMap(String selectedFilePath);
        void SaveProject(String selectedFilePath);
        void RemoveThematicMapByName(String mapName);
        void LoadGeocodingLayers(String projectFolder);
        void SaveGeocodingLayers(String projectFolder);
        Int32? GetUnitIdByPosition(Double x, Double y);
        void RemoveTreeNode(GeoTreeNode gtnList);

        ShapeSelectionModeEnum ShapeSelectionMode { get; }

        void CreateNewNodeTree(List<GeoTreeNode> gtn);
    }
}
