/*
 * Holds the choices made in a startup wizard: how to start, the recent file path, template info
 * and a four-level hierarchy of unit counts, from which FinalName2UnitCount drops the unused
 * broader levels. Two static methods keep a newest-first list of project paths in a text file with
 * one path per line: RecentProjects reads it and AppendRecentProject rewrites it. The constructor
 * sets the show-dialog flag from whether midavik.ssts exists. DataChanged exposes a private event
 * that CallDataChanged raises only when its flag is true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Midavik.Framework.Common;
using Midavik.Framework.Common.HelpLib;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.LangTransRes;

namespace Midavik.Plugins.DesignerStartup
{
    public class WizardData
    {
        public enum StartOption { OpenExistingTerritory, CreateNewTerritory, RestorePreviousSession };
        /// <summary>
        /// Pairs of localized level name and unit count. Name2unitCount returns this same list, so
        /// callers change counts by replacing entries.
        /// </summary>
        private List<KeyValuePair<String, int>> _name2unitCount;
        private string _recentFilePath = String.Empty;
        private IMidavikTemplateInfo _iMidavikTemplateBase;
        private StartOption _startupOpt;
        private bool _showDialogNextStartup = true;

        public WizardData()
        {
            // Order runs from broadest to finest level, which FinalName2UnitCount relies on. Only
            // Territory starts at 1, so by default only Territory is used.
            _name2unitCount =
            new List<KeyValuePair<String, int>>
            {
                new KeyValuePair<String, int>(LangTransManager.GetLangTrans(LangTransIds.WizardData_HierarchyArea), 0),
                new KeyValuePair<String, int>(LangTransManager.GetLangTrans(LangTransIds.WizardData_HierarchyRegion), 0),
                new KeyValuePair<String, int>(LangTransManager.GetLangTrans(LangTransIds.WizardData_HierarchyDistrict), 0),
                new KeyValuePair<String, int>(LangTransManager.GetLangTrans(LangTransIds.WizardData_HierarchyTerritory), 1),
            };

            var iFo = new FileInfo(Path.Combine(FolderHelper.Instance.GetMidavikSstsFolder(), "midavik.ssts"));
            // Replaces the field initializer's true, so the flag is true only when the file
            // exists.
            _showDialogNextStartup = iFo.Exists;
        }

        /// <summary>
        /// The new path goes to the front and the file is overwritten with at most five entries.
        /// With five paths already stored, the sixth-oldest falls off.
        /// </summary>
        public static void AppendRecentProject(string projFileXml)
        {
            var listRecentProj = RecentProjects();
            // This is an exact, case-sensitive string match. An existing path returns early
            // without being moved to the front or rewritten.
            if (listRecentProj.Contains(projFileXml)) return;
            listRecentProj.Insert(0, projFileXml);
            using (var sw = new StreamWriter(Path.Combine(FolderHelper.Instance.GetMidavikRpfsFolder(), "midavik.rpfs"), false))
            {
                for (int i = 0; i < listRecentProj.Count && i < 5; i++) sw.WriteLine(listRecentProj[i]);
                sw.Close();
            }
        }

        /// <summary>
        /// Returns an empty list when the file is missing. Blank lines are skipped, and the file's
        /// order is kept, which is newest first as AppendRecentProject writes it.
        /// </summary>
        public static List<string> RecentProjects()
        {
            var progFileList = new List<string>();
            var iFo = new FileInfo(Path.Combine(FolderHelper.Instance.GetMidavikRpfsFolder(), "midavik.rpfs"));
            if (iFo.Exists)
            {
                using (var sr = iFo.OpenText())
                {
                    while (!sr.EndOfStream)
                    {
                        String input = sr.ReadLine();
                        if (!String.IsNullOrEmpty(input)) progFileList.Add(input);
                    }
                }
            }
            return progFileList;
        }

        public string RecentFilePath
        {
            get { return _recentFilePath; }
            set { _recentFilePath = value; }
        }

        public List<KeyValuePair<String,int>> Name2unitCount
        {
            get { return _name2unitCount; }
        }

        /// <summary>
        /// name2unitCount with unused name removed, example: if territory count == 1 then the region and district wont show
        /// </summary>
        public List<KeyValuePair<String, int>> FinalName2UnitCount
        {
            get
            {
                var IntOptChosenRes = new List<KeyValuePair<String, int>>(); //Output
                // Walks from the finest level upward and stops at the first count of zero or less.
                // Counts {0,2,0,1} give only Territory; {0,2,3,1} give Region, District, Territory.
                for (int i = _name2unitCount.Count - 1; i >= 0; --i)
                {
                    // If Territory's count is zero or less, the loop stops at once and the result
                    // is empty.
                    if (_name2unitCount[i].Value <= 0) break;
                    IntOptChosenRes.Insert(0, _name2unitCount[i]);
                }
                return IntOptChosenRes;
            }
        }

        public IMidavikTemplateInfo MidavikTemplateInfo
        {
            get { return _iMidavikTemplateBase; }
            set { _iMidavikTemplateBase = value; }
        }

        public StartOption StartupOpt
        {
            get { return _startupOpt; }
            set { _startupOpt = value; }
        }

        public bool ShowDialogNextStartup
        {
            get { return _showDialogNextStartup; }
            set { _showDialogNextStartup = value; }
        }

        #region Events

        /// <summary>
        /// A null delegate means no subscribers, so CallDataChanged returns before invoking it.
        /// </summary>
        private event System.EventHandler _dataChanged;
        private void CallDataChanged(bool change)
        {
            if (_dataChanged == null || !change) return;
            _dataChanged(this, System.EventArgs.Empty);
        }
        /// <summary>
        /// The accessors forward to the private field, so handlers are only ever raised through
        /// CallDataChanged.
        /// </summary>
        public event System.EventHandler DataChanged
        {
            add { _dataChanged += value; }
            remove { _dataChanged -= value; }
        }

        #endregion
    }
}
