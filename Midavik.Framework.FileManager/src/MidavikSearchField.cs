/*
 * Adapts a deserialized search field entry to IMidavikSearchField. It exposes the entry's field
 * name and reduces its search kind to one of two values.
 */
using Midavik.Framework.Common.Enums;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.FileManager.XsdImpl;

namespace Midavik.Framework.FileManager
{
    internal class MidavikSearchField : IMidavikSearchField
    {
        private SearchFieldType _searchField;
        public MidavikSearchField(SearchFieldType searchField)
        {
            _searchField = searchField;
        }
        #region IMidavikSearchField Members

        MidavikSearchFieldKind IMidavikSearchField.SearchFieldKind
        {
            get 
            {
              // Only SearchKindType.Code maps to Code. Every other value, whatever it is, is
              // reported as Name.
              if (_searchField.SearchKind == SearchKindType.Code)
                  return MidavikSearchFieldKind.Code;
              else
                  return MidavikSearchFieldKind.Name;
            }
        }

        string IMidavikSearchField.FieldName
        {
            get { return _searchField.FieldName; }
        }

        #endregion
    }
}
