/*
 * Builds fixed lookup tables from LangTransIds to text, large images and small images for the
 * current UI culture, once, in the static constructor. It first gathers every resource key seen
 * from that culture down to the invariant one. Then, for each enum value, it takes the
 * DefaultTranslationAttribute text and lets any matching resource string replace it. The three
 * static getters read these tables and return a neutral value for keys without an entry.
 */
namespace Midavik.Framework.LangTransRes {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Text;

    public class LangTransManager {
        /// <summary>
        /// Filled only in the static constructor and never changed afterwards, so later changes to
        /// CurrentUICulture have no effect.
        /// </summary>
        private static Dictionary<LangTransIds, string> _langTransSet = new Dictionary<LangTransIds, string>();
        private static Dictionary<LangTransIds, Image> _langImageSet = new Dictionary<LangTransIds, Image>();
        private static Dictionary<LangTransIds, Image> _langSmallImageSet = new Dictionary<LangTransIds, Image>();

        static LangTransManager() {
            ResourceManager manager = new ResourceManager("Midavik.Framework.LangTransRes.Properties.Resources", typeof(Properties.Resources).Assembly);
            HashSet<string> list = new HashSet<string>();

            // A set lists only its own keys, so the keys of the culture, its parents and the
            // neutral resources are all collected; GetString then takes the nearest text.
            for (CultureInfo culture = CultureInfo.CurrentUICulture; ; culture = culture.Parent) {
                ResourceSet resourceSet = manager.GetResourceSet(culture, true, true);
                foreach (System.Collections.DictionaryEntry entry in resourceSet) {
                    list.Add((string)entry.Key);
                }
                // The invariant culture is its own Parent, so without this break the walk would
                // never end.
                if (culture.Equals(CultureInfo.InvariantCulture)) {
                    break;
                }
            }

            foreach (LangTransIds key in Enum.GetValues(typeof(LangTransIds))) {
                // The enum member found by name supplies the default text; members without the
                // attribute get no entry unless a resource string exists.
                object[] attributes = typeof(LangTransIds).GetMember(key.ToString())[0].GetCustomAttributes(typeof(DefaultTranslationAttribute), false);
                if (attributes.Length > 0) {
                    _langTransSet[key] = ((DefaultTranslationAttribute)attributes[0]).Translation;
                }

                // The enum value formats as its member name, so a member Save looks up
                // "LangTransStr_Save", and that string overrides the attribute default.
                if (list.Contains(string.Format(CultureInfo.InvariantCulture, "LangTransStr_{0}", new object[] { key }))) {
                    _langTransSet[key] = manager.GetString(string.Format(CultureInfo.InvariantCulture, "LangTransStr_{0}", new object[] { key }));
                }

                try {
                    if (list.Contains(string.Format(CultureInfo.InvariantCulture, "LangTransImg_{0}", new object[] { key }))) {
                        // A resource that is not an Image is stored as null through "as", and any
                        // exception is swallowed, so the key then reads back as null, just as an
                        // absent one does.
                        _langImageSet[key] = manager.GetObject(string.Format(CultureInfo.InvariantCulture, "LangTransImg_{0}", new object[] { key })) as Image;
                    }
                } catch {
                }

                try {
                    if (list.Contains(string.Format(CultureInfo.InvariantCulture, "LangTransSmallImg_{0}", new object[] { key }))) {
                        _langSmallImageSet[key] = manager.GetObject(string.Format(CultureInfo.InvariantCulture, "LangTransSmallImg_{0}", new object[] { key })) as Image;
                    }
                } catch {
                }
            }
        }

        public static string GetLangTrans(LangTransIds key) {
            if (_langTransSet.ContainsKey(key)) {
                return _langTransSet[key];
            }

            // Keys with neither the attribute nor a resource string give an empty string, not
            // null.
            return "";
        }

        public static Image GetLangImage(LangTransIds key) {
            if (_langImageSet.ContainsKey(key)) {
                return _langImageSet[key];
            }

            return null;
        }

        /// <summary>
        /// Same lookup as GetLangImage, over the small-image table filled from "LangTransSmallImg_"
        /// keys.
        /// </summary>
        public static Image GetLangSmallImage(LangTransIds key) {
            if (_langSmallImageSet.ContainsKey(key)) {
                return _langSmallImageSet[key];
            }

            return null;
        }
    }
}
