/*
 * Saves and restores a project as XML. Save flattens the data set's level names, data column names
 * and geo tree into a ProjectInfo and serializes it. Load deserializes one, clears the manager,
 * and then rebuilds the columns, the project from its named template, the level names and the tree
 * before raising a change notification. Tree nodes travel as a three-string Values array (name,
 * color text, node type name) plus unit records that carry unit ids and decimal data values.
 * LoadForAnalyst only deserializes a different root type and does not use the manager.
 */
using System;
using System.Text.RegularExpressions;
using Midavik.Framework.BusinessObjects.Access;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using Midavik.Framework.Common.Templates;
using Midavik.Framework.BusinessObjects.Geo;
using Midavik.Framework.FileManager.XsdImpl;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Collections;
using System.Linq;
using Converter = System.Converter<object, decimal>;
using System.Globalization;
using System.Drawing;

namespace Midavik.Framework.FileManager
{
  public class MidavikProjectManager  {

        /// <summary>
        /// Shared by Font2String and String2Font to turn a Font into text and back.
        /// </summary>
        private FontConverter _fontConverter = new FontConverter();

        /// <summary>
        /// StreamWriter(destPath) creates the file or truncates an existing one. Every data column
        /// is written with type "decimal" and with a display text equal to its name, matching the
        /// decimal conversion of unit values in MapGeoTreNode2FgNode.
        /// </summary>
        public void Save(BoDataSetManager boDataSetManager, string destPath)
        {        
            BoDataSet boDataSet = boDataSetManager.BoData;
            XmlSerializer xmlSerializer=new XmlSerializer(typeof(ProjectInfo));

            ProjectInfo projInfo = new ProjectInfo();
            projInfo.TemplateName = boDataSetManager.TemplateName;
            projInfo.LevelNames = LevelLayerInfo.GetCaptions(boDataSet.NamesOfLevels).ToArray();
            List<FGColumn> lstColumns = new List<FGColumn>();
            foreach (DataColumnInfo col in boDataSet.GetDataColumnInfoCollection())
            {
                FGColumn fgCol = new FGColumn();
                fgCol.DisplayText = col.Name;
                fgCol.Name = col.Name;
                fgCol.ColumnType = "decimal";
                lstColumns.Add(fgCol);
            }
            projInfo.DataColumns = lstColumns.ToArray();
            FGNode fgRoot = new FGNode();
            // The data set's own root is mapped as well, so RootNode mirrors that root. Load later
            // skips it and rebuilds only its children.
            MapGeoTreNode2FgNode(boDataSet.TreeNodeRoot, fgRoot);
            projInfo.RootNode = fgRoot;
            using (StreamWriter writer = new StreamWriter(destPath))
                xmlSerializer.Serialize(writer, projInfo);
        }

        /// <summary>
        /// Reads the file as AnalystProjectInfo rather than ProjectInfo and returns it.
        /// boDataSetManager is not touched.
        /// </summary>
        public AnalystProjectInfo LoadForAnalyst(BoDataSetManager boDataSetManager, string srcPath) 
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(AnalystProjectInfo));
            using (StreamReader reader = new StreamReader(srcPath))
                return (AnalystProjectInfo)xmlSerializer.Deserialize(reader);
        }

        /// <summary>
        /// The steps run in a fixed order. Columns are set before CreateNewProject, level names are
        /// replaced after it, and the tree is built last so that unit lookups by id run after the
        /// new project exists. srcPath is the XML to read, and projFilePath is only handed on to
        /// CreateNewProject.
        /// </summary>
        public void Load(BoDataSetManager boDataSetManager, string srcPath,string projFilePath)
        {
            // ClearAll runs before the file is even opened, so an unreadable or malformed file
            // still leaves the manager cleared.
            boDataSetManager.ClearAll();
    
            BoDataSet boDataSet = boDataSetManager.BoData;
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectInfo));
            using (StreamReader reader = new StreamReader(srcPath))
            {
                ProjectInfo projInfo = (ProjectInfo)xmlSerializer.Deserialize(reader);
                DataColumnInfoCollection dataColumns = new DataColumnInfoCollection();
                if (projInfo.DataColumns != null)
                {
                    for (int i = 0; i < projInfo.DataColumns.Length; i++)
                    {
                        dataColumns.Add(new DataColumnInfo(projInfo.DataColumns[i].Name));
                    }
                }
                boDataSetManager.SetDataColumnInfoCollection(dataColumns);
                boDataSetManager.CreateNewProject(MidavikTemplateManager.Singleton().GetMidavikTemplateByName(projInfo.TemplateName), projFilePath);

                boDataSet.NamesOfLevels.Clear();
                // Each level takes its array index as its number. For example, names ["A", "B"]
                // become levels 0 and 1.
                for (int i = 0; i < projInfo.LevelNames.Length; i++)
                {
                    boDataSet.NamesOfLevels.Add(new LevelLayerInfo(i, projInfo.LevelNames[i]));

                }
                if (projInfo.RootNode != null)
                {
                    List<GeoTreeNode> geoTreeNodes = new List<GeoTreeNode>();
                    // The saved root itself is skipped and its children become the top-level
                    // nodes. Children whose Values are missing or shorter than three entries map
                    // to null and are left out.
                    foreach (FGNode child in projInfo.RootNode.Childs)
                    {
                        GeoTreeNode geoTreNode = MapFgNode2GeoTreNode(child, boDataSet);
                        if (geoTreNode != null)
                        {
                            geoTreeNodes.Add(geoTreNode);
                        }
                    }
                    boDataSetManager.CreateNewTree(geoTreeNodes);
                }
            }
            // Raised whether or not a tree was rebuilt, including when RootNode is null.
            boDataSetManager.NotifyAboutChangesInTreeNodeCollection();
        }

        private string Font2String(Font font)
        {
            return _fontConverter.ConvertToString(font);
        }

        private Font String2Font(string strFont)
        {
            return (Font)_fontConverter.ConvertFromString(strFont);

        }

        /// <summary>
        /// Parses the text of Color.ToString(). "Color [Red]" becomes "Red" and goes to
        /// Color.FromName. "Color [A=255, R=10, G=20, B=30]" leaves "A=255, R=10, G=20, B=30",
        /// which matches the second pattern and gives Color.FromArgb(255, 10, 20, 30). Text without
        /// the wrapper passes through unchanged, and a component over 255 makes FromArgb throw.
        /// </summary>
        private Color String2Color(string strColor)
        {
            Regex colorRegex= new Regex(@"Color \[(?<COLORNAME>.*)\]");
            string colorName = colorRegex.Replace(strColor, "${COLORNAME}");
            Regex rgbRegex= new Regex(@"^A=(?<A>\d{1,3}), R=(?<R>\d{1,3}), G=(?<G>\d{1,3}), B=(?<B>\d{1,3})$");
            Match match= rgbRegex.Match(colorName);
            if(match.Success)
            {
                return Color.FromArgb(int.Parse(match.Result("${A}"), CultureInfo.InvariantCulture),
                                      int.Parse(match.Result("${R}"), CultureInfo.InvariantCulture),
                                      int.Parse(match.Result("${G}"), CultureInfo.InvariantCulture),
                                      int.Parse(match.Result("${B}"), CultureInfo.InvariantCulture));
            }
            else
                return Color.FromName(colorName);
        }

        /// <summary>
        /// Returns null when Values has fewer than three entries. Values[2] must be a TreeNodeType
        /// member name or Enum.Parse throws, and a non-empty AssignedMapUnit must parse as a Guid.
        /// </summary>
        private GeoTreeNode MapFgNode2GeoTreNode(FGNode src,BoDataSet boDataSet)
        {
            if (src.Values != null && src.Values.Length >= 3)
            {
                Color color = String2Color(src.Values[1]);

                GeoTreeNode treeNodeRoot = new GeoTreeNode((TreeNodeType)Enum.Parse(typeof(TreeNodeType), src.Values[2]),
                                                           src.Values[0],
                                                           color,
                                                           string.IsNullOrEmpty(src.AssignedMapUnit) ? (Guid?)null : new Guid(src.AssignedMapUnit));
                if (src.Units != null)
                {
                    foreach (FGUnit unit in src.Units)
                    {
                        // Each unit is looked up by id in the data set, and its parent group is
                        // assigned to the new node. The `as` cast gives null when the parent is
                        // not a GeoUnitGroup.
                        GeoUnit geoUnit = boDataSet.GeoUnitByUniqueId(unit.UniqueId);
                        treeNodeRoot.Value.AssignGeoUnitGroup(geoUnit.Parent as GeoUnitGroup);
                        if (unit.UnitDataValues != null)
                        {
                            List<object> lstUnitData = new List<object>();
                            // Values were saved as decimals and are boxed back into a list of
                            // objects for ImportExportValues.
                            foreach (decimal val in unit.UnitDataValues)
                            {
                                lstUnitData.Add(val);
                            }
                            geoUnit.ImportExportValues = lstUnitData;
                        }

                    }
                }
                if (src.Childs != null)
                {
                    foreach (FGNode fgChild in src.Childs)
                    {
                        GeoTreeNode geoChild = MapFgNode2GeoTreNode(fgChild, boDataSet);
                        treeNodeRoot.AppendChild(geoChild);
                    }
                }
                return treeNodeRoot;
            }
            return null;

        }

        /// <summary>
        /// Writes the node and its whole subtree recursively. A node whose Value is null gets no
        /// Values, an empty unit list and no AssignedMapUnit. Load treats such a node as one to
        /// drop.
        /// </summary>
        private void MapGeoTreNode2FgNode(GeoTreeNode src, FGNode dest)
        {

            if (src.Value != null)
            {
                // Values[1] is Color.ToString() text, which String2Color parses back. Values[2] is
                // the enum name, which Enum.Parse reads back.
                dest.Values = new string[]
                                  {
                                      src.Value.NodeName, src.Value.NodeColor.ToString(),src.Value.NodeType.ToString()
                                  };
            }
            List<FGNode> lstChilds = new List<FGNode>();
            foreach (GeoTreeNode child in src.ChildNodes)
            {
                FGNode fgChild = new FGNode();
                MapGeoTreNode2FgNode(child, fgChild);
                lstChilds.Add(fgChild);
            }
            dest.Childs = lstChilds.ToArray();

            List<FGUnit> lstUnits = new List<FGUnit>();
            if (src.Value != null)
            {
                // Every unit of every group assigned to the node is written with its id, so Load
                // can find it again through GeoUnitByUniqueId.
                foreach (GeoUnitGroup group in src.Value.AssignedGeoUnitGroups())
                {
                    foreach (GeoUnit geoUnit in group)
                    {
                        FGUnit unit = new FGUnit();
                        unit.UniqueId = geoUnit.UniqueId;
                        if (geoUnit.ImportExportValues != null)
                        {
                            // The invariant culture keeps string values from being parsed with the
                            // machine's locale. A value that cannot be converted to decimal throws
                            // and stops the save.
                            unit.UnitDataValues = geoUnit.ImportExportValues.ConvertAll(s => Convert.ToDecimal(s, CultureInfo.InvariantCulture)).ToArray();
                        }
                        lstUnits.Add(unit);
                    }
                }
            }
            dest.Units = lstUnits.ToArray();
            GeoTreeNodeValue nodeValue= src.Value;
            if(nodeValue != null)
            {
                if (nodeValue.AssignedMapUnit.HasValue)
                {
                    // The "B" format writes the Guid in braces, a form that new Guid in Load
                    // accepts.
                    dest.AssignedMapUnit = nodeValue.AssignedMapUnit.Value.ToString("B");
                }
                else
                {
                    // An empty string makes Load restore a null map unit.
                    dest.AssignedMapUnit = string.Empty;
                }
            }
        }
    }
}
