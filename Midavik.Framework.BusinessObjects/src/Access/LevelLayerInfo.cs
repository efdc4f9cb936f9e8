/*
 * Describes one level as a key and a display caption, with static helpers that search or project a
 * list of such entries. The searches compare case-insensitively and return the index of the first
 * match or -1. The projection helpers return new lists in the source order.
 */
using System;
using System.Collections.Generic;

namespace Midavik.Framework.BusinessObjects.Access
{
    public class LevelLayerInfo
    {
        private string levelKey;
        private string levelCaption;

        /// <summary>
        /// Linear scan, so the first of duplicate keys wins; for example "__LAYER2" finds an entry
        /// keyed "__layer2".
        /// </summary>
        public static int IndexOfKey(List<LevelLayerInfo> srcList, string keyToFind)
        {
            for (int i = 0; i < srcList.Count; i++)
            {
                if (String.Compare(keyToFind, srcList[i].LevelKey, true) == 0)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Same scan as IndexOfKey, applied to captions.
        /// </summary>
        public static int IndexOfCaption(List<LevelLayerInfo> srcList, string captionToFind)
        {
            for (int i = 0; i < srcList.Count; i++)
            {
                if (String.Compare(captionToFind, srcList[i].LevelCaption, true) == 0)
                    return i;
            }
            return -1;
        }

        public static List<string> GetCaptions(List<LevelLayerInfo> srcList)
        {
            List<string> list = new List<string>();
            foreach (LevelLayerInfo info in srcList)
                list.Add(info.LevelCaption);
            return list;
        }

        public static List<string> GetKeys(List<LevelLayerInfo> srcList)
        {
            List<string> list = new List<string>();
            foreach (LevelLayerInfo info in srcList)
                list.Add(info.LevelKey);
            return list;
        }

        public LevelLayerInfo(int levelIndex, string levelCaption)
        {
            // Builds a generated key from the index, so index 2 gives "__layer2".
            this.levelKey = string.Concat("__layer", levelIndex);
            this.levelCaption = levelCaption;
        }

        public LevelLayerInfo(string levelKey, string levelCaption)
        {
            this.levelKey = levelKey;
            this.levelCaption = levelCaption;
        }

        #region Properties

        public string LevelKey
        {
            get { return levelKey; }
            set { levelKey = value; }
        }

        public string LevelCaption
        {
            get { return levelCaption; }
            set { levelCaption = value; }
        }

        #endregion
    }
}
