/*
 * Attribute that holds a fallback text, given once at construction, and an optional settable
 * description; LangTransManager reads its Translation from each LangTransIds member when no
 * resource string overrides it.
 */
namespace Midavik.Framework.LangTransRes {
    using System;

    public class DefaultTranslationAttribute : Attribute {
        // Fields
        private string _description;
        private string _translation;

        // Methods
        public DefaultTranslationAttribute(string translation) {
            this._translation = translation;
        }

        // Properties
        public string Description {
            get {
                return this._description;
            }
            set {
                this._description = value;
            }
        }

        /// <summary>
        /// Read-only, so the text can only be set through the constructor.
        /// </summary>
        public string Translation {
            get {
                return this._translation;
            }
        }
    }
}
