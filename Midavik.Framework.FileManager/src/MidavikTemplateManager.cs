/*
 * Loads the template descriptions once, from the top level of the templates folder, and serves
 * them either as a sequence or by a name lookup that ignores case. One shared instance is created
 * lazily under a lock, so the folder scan happens on the first Singleton() call and the list is
 * not refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using Midavik.Framework.Common.HelpLib;
using System.IO;
using Midavik.Framework.Common.Interfaces;

namespace Midavik.Framework.FileManager
{
	public class MidavikTemplateManager
	{
        /// <summary>
        /// Filled only by the constructor; later calls read it without taking the lock.
        /// </summary>
        private List<IMidavikTemplateInfo> _midavikTemplateInfoList;

        private static object _lock = typeof(MidavikTemplateManager);
        private static MidavikTemplateManager _midavikTemplateManager = null;

        public static MidavikTemplateManager Singleton()
        {
            lock (_lock)
            {
                if (_midavikTemplateManager == null)
                {
                    _midavikTemplateManager = new MidavikTemplateManager();
                }

                return _midavikTemplateManager;
            }
        }

        /// <summary>
        /// Yields the loaded entries in the order the folder listing returned them, and the loop
        /// only runs as the caller iterates.
        /// </summary>
        public IEnumerable<IMidavikTemplateInfo> GetMapertTemplates()
        {
            foreach (IMidavikTemplateInfo templateInfo in _midavikTemplateInfoList)
            {
                yield return templateInfo;
            }
        }

        public IMidavikTemplateInfo GetMidavikTemplateByName(string templateName)
        {
            foreach (IMidavikTemplateInfo templateInfo in _midavikTemplateInfoList)
            {
                // The comparison ignores case, so "Report" and "REPORT" select the same entry, and
                // the first match in list order wins.
                if (string.Compare(templateName, templateInfo.TemplateName, true) == 0)
                {
                    return templateInfo;
                }
            }

            // Reached when no entry matched, which includes the case of an empty templates folder.
            throw new Exception("Template [" + templateName + "] not found");
        }


		private MidavikTemplateManager()
		{
            _midavikTemplateInfoList = new List<IMidavikTemplateInfo>();

            // Only files ending in .mprt directly in the folder are taken, and subfolders are not
            // searched. An exception from the scan escapes Singleton() and leaves the field null,
            // so the next call tries again.
            string[] templates =
                Directory.GetFiles(FolderHelper.Instance.GetMidavikTemplatesFolder(), "*.mprt",
                SearchOption.TopDirectoryOnly);

            foreach (string file in templates)
            {
                _midavikTemplateInfoList.Add(new MidavikTemplateInfo(file));
            }
                
		}

	}
}
