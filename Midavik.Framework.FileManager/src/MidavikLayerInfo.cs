/*
 * Wraps one deserialized template layer entry behind IMidavikLayerInfo, passing its layer name
 * straight through and turning its search field entries into MidavikSearchField objects.
 */
using Midavik.Framework.Common.Enums;
using Midavik.Framework.Common.Interfaces;
using Midavik.Framework.FileManager.XsdImpl;

namespace Midavik.Framework.FileManager
{
    internal class MidavikLayerInfo : IMidavikLayerInfo
    {
        private LayerInfoType _layersInfo;

        public MidavikLayerInfo(LayerInfoType layersInfo)
        {
            _layersInfo = layersInfo;
        }

        #region IMidavikLayerInfo Members

        string IMidavikLayerInfo.LayerName
        {
            get { return _layersInfo.LayerName; }
        }

        System.Collections.Generic.IEnumerable<IMidavikSearchField> IMidavikLayerInfo.SearchFields
        {
            get 
            {
              // A null SearchFields array yields an empty sequence instead of throwing. Wrappers
              // are built lazily, so each enumeration creates new objects.
              if (_layersInfo.SearchFields != null)
                foreach (SearchFieldType searchField in _layersInfo.SearchFields)
                    yield return  new MidavikSearchField(searchField);
            }
        }

        #endregion
    }
}
