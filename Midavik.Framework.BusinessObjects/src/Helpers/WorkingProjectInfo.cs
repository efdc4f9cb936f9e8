using System.IO;

namespace Midavik.Framework.BusinessObjects.Helpers
{
    /// <summary>
    /// Plain holder of paths and settings for the project currently open.
    /// </summary>
    public class WorkingProjectInfo
    {
        #region Props
        /// <summary>
        /// Path to temporary project folder
        /// </summary>
        private string templateTmpFolder;
        public string TemplateTmpFolder
        {
            get { return templateTmpFolder; }
            set { templateTmpFolder = value; }
        }

        /// <summary>
        /// Path to temporary symbols folder
        /// </summary>
        public string TemplateTmpSymbolsFolder
        {
            // Derived on every read from TemplateTmpFolder; Path.Combine throws while that folder
            // is null. For example, a folder of C:\Tmp\Proj gives C:\Tmp\Proj\Symbols.
            get { return Path.Combine(templateTmpFolder, "Symbols"); }
        }

        /// <summary>
        /// Path to project map file
        /// </summary>
        private string projFilePath;
        public string ProjFilePath
        {
            get { return projFilePath; }
            set { projFilePath = value; }
        }
        /// <summary>
        /// Number of categories (infraUnit, infraUnit class, infraUnit group, infraUnit sector ...)
        /// </summary>
        private int hierarchyLayersCount;
        /// <summary>
        /// Number of hierarchy categories; the stored value is not checked against anything.
        /// </summary>
        public int HierarchyLayersCount
        {
            get { return hierarchyLayersCount; }
            set { hierarchyLayersCount = value; }
        }
        /// <summary>
        /// Project MapName (*.mproj)
        /// </summary>
        private string mapProjectFileName;
        public string MapProjectFileName
        {
            get { return mapProjectFileName; }
            set { mapProjectFileName = value; }
        }
        /// <summary>
        /// InfraMapName
        /// </summary>
        private string templateName;
        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }
        /// <summary>
        /// MapCoordinatesConverionCode
        /// </summary>
        private string mapCoordinatesConverionCode;
        /// <summary>
        /// Stored as given; no validation happens here.
        /// </summary>
        public string MapCoordinatesConverionCode
        {
            get { return mapCoordinatesConverionCode; }
            set { mapCoordinatesConverionCode = value; }
        }

        /// <summary>
        /// ActivLayerUnitCode
        /// </summary>
        private string activLayerUnitCodeField;
        /// <summary>
        /// Name of the field holding the unit code in the active layer.
        /// </summary>
        public string ActivLayerUnitCodeField
        {
            get { return activLayerUnitCodeField; }
            set { activLayerUnitCodeField = value; }
        }
        /// <summary>
        /// ActivLayerUnitName
        /// </summary>
        private string activLayerUnitNameField;
        /// <summary>
        /// Name of the field holding the unit name in the active layer.
        /// </summary>
        public string ActivLayerUnitNameField
        {
            get { return activLayerUnitNameField; }
            set { activLayerUnitNameField = value; }
        }
        #endregion

    }


}
