/*
 * Reads a template stored as a zip package. The constructor opens it read-only and deserializes
 * the configuration part into a TemplCfg, and most interface members read their values from that
 * object. PrepareTemplateTmpFolder reopens the package and extracts the parts under the map
 * control folder into a fresh temporary subfolder. It can also copy an existing project file over
 * the template's map project file. Layer entries are wrapped lazily as MidavikLayerInfo objects.
 */
using System;
using System.IO.Packaging;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.FileManager.XsdImpl;
using System.Xml.Serialization;
using System.IO;
using Midavik.Framework.Common.Base;
namespace Midavik.Framework.FileManager
{
    public class MidavikTemplateInfo : IMidavikTemplateInfo
    {
        private string _templateFilePath;
        private TemplCfg _templCfg;
        private XmlSerializer _xmlSerializer;

        /// <summary>
        /// A missing configuration part or malformed XML makes construction throw, so a constructed
        /// instance holds a loaded _templCfg.
        /// </summary>
        internal MidavikTemplateInfo(string templateFilePath)
        {
            _templateFilePath = templateFilePath;
            _xmlSerializer = new XmlSerializer(typeof(TemplCfg));
            using (ZipPackage package = System.IO.Packaging.Package.Open(_templateFilePath, FileMode.Open, FileAccess.Read) as System.IO.Packaging.ZipPackage)
            {
                PackagePart part = package.GetPart(MidavikTemplateDefinition.TemplateConfigFile);
                using (Stream stream = part.GetStream(FileMode.Open))
                {
                    _templCfg = (TemplCfg)_xmlSerializer.Deserialize(stream);
                }
            }
        }

        /// <summary>
        /// Resolves relativePath against baseFolder and throws unless the result stays inside it.
        /// For example, base C:\tmp\x with "..\y.txt" resolves to C:\tmp\y.txt and is rejected. The
        /// trailing separator stops a sibling such as C:\tmp\x2 from passing the prefix check.
        /// </summary>
        private static string CombineInsideFolder(string baseFolder, string relativePath)
        {
            string baseFull = Path.GetFullPath(baseFolder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(Path.Combine(baseFull, relativePath));
            if (!fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("The template refers to a file outside its folder: " + relativePath);
            }
            return fullPath;
        }

        /// <summary>
        /// Copies from the current position to the end in chunks of at most 1024 bytes. The
        /// remaining count is worked out from Length and Position on each pass, so ins must support
        /// seeking.
        /// </summary>
        private void CopyStream(Stream ins, Stream outs)
        {
            byte[] buffer = new byte[1024];

            for (long i = ins.Length - ins.Position; i > 0; i = ins.Length - ins.Position)
            {
                if (i > 1024)
                {
                    i = 1024;
                }
                // Read may return fewer bytes than asked for, so only those are written.
                int read = ins.Read(buffer, 0, (int)i);
                outs.Write(buffer, 0, read);
            }
        }

        #region IMidavikTemplateInfo Members

        string IMidavikTemplateInfo.TemplateName
        {
            get { return _templCfg.TemplateName; }
        }

        string IMidavikTemplateInfo.ActivLayerUnitCodeField
        {
            get { return _templCfg.ActivLayerUnitCodeField; }
        }

        string IMidavikTemplateInfo.ActivLayerUnitNameField
        {
            get { return _templCfg.ActivLayerUnitNameField; }
        }

        ushort IMidavikTemplateInfo.MapId
        {
            get { return _templCfg.MapId; }
        }

        string IMidavikTemplateInfo.MapCoordinatesConverionCode
        {
            get { return _templCfg.MapCoordinatesConverionCode; }
        }

        string IMidavikTemplateInfo.PrepareTemplateTmpFolder(string projFilePath)
        {
            // Each call gets a new subfolder. The Symbols folder is created up front even if no
            // extracted part lands in it.
            string subFolder = TemporaryFolderManager.Instance.CreateSubfolder();
            DirectoryInfo rootDirInfo = Directory.CreateDirectory(Path.Combine(subFolder, "Symbols"));
            using (ZipPackage package = System.IO.Packaging.Package.Open(_templateFilePath, FileMode.Open, FileAccess.Read) as System.IO.Packaging.ZipPackage)
            {
                string baseFolder = MidavikTemplateDefinition.MapControlFolder.OriginalString;
                foreach (ZipPackagePart part in package.GetParts())
                {
                    string strUri = part.Uri.OriginalString;
                    // Only parts under /MapInfo/ are extracted, with that prefix stripped. For
                    // example, /MapInfo/a/b.tab lands at subFolder\a\b.tab, and its directory is
                    // created first.
                    if (strUri.StartsWith(baseFolder))
                    {
                        string relativeFileName = strUri.Substring(baseFolder.Length);
                        FileInfo fileInfo = new FileInfo(CombineInsideFolder(subFolder, relativeFileName));
                        Directory.CreateDirectory(fileInfo.DirectoryName);
                        using (Stream oStream = fileInfo.Create())
                        {
                            using (Stream stream = part.GetStream(FileMode.Open))
                            {
                                CopyStream(stream, oStream);
                            }
                            oStream.Close();

                        }
                    }
                }
            }
            // When a project file is given and exists, it replaces the template's map project
            // file, using the name from the configuration. The old file is deleted first because
            // File.Copy without overwrite throws on an existing target, and FileInfo.Delete does
            // nothing if the file is absent.
            if(!string.IsNullOrEmpty(projFilePath))
            {
                FileInfo projInfo = new FileInfo(projFilePath);
                if(projInfo.Exists)
                {
                    string destFile = CombineInsideFolder(subFolder, _templCfg.MapProjectName);
                    FileInfo dest = new FileInfo(destFile);
                    dest.Delete();
                    File.Copy(projFilePath, destFile);
                }
            }
            // The caller gets the subfolder path, which holds the extracted map files.
            return subFolder;
        }

        string IMidavikTemplateInfo.ActiveLayerName
        {
            get { return _templCfg.ActiveLayerName; }
        }

        Midavik.Framework.Common.Base.MapProjection IMidavikTemplateInfo.MapProjection
        {
            // Builds a new MapProjection from the conversion code on every access.
            get { return new MapProjection(_templCfg.MapCoordinatesConverionCode); }
        }

        System.Collections.Generic.IEnumerable<IMidavikLayerInfo> IMidavikTemplateInfo.LayersInfo
        {
            get 
            {
              // A null LayersInfo yields an empty sequence.
              if(_templCfg.LayersInfo!=null)
                foreach (LayerInfoType layerInfo in _templCfg.LayersInfo)
                     yield return new MidavikLayerInfo(layerInfo);

            }
        }

        string IMidavikTemplateInfo.MapProjectFileName
        {
            get { return _templCfg.MapProjectName; }
        }

        #endregion
    }
}
