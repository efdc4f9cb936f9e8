using System;
using Midavik.Framework.Common.Enums;

namespace Midavik.Framework.BusinessObjects.Interfaces
{
    /// <summary>
    /// Implemented by classes representing layer 
    /// </summary>
    public interface IGeoLayer
    {
        /// <summary>
        /// Indicates whether the layer's geo-objects 
        /// should be rendered on the map
        /// </summary>
        Boolean Visible { get; set; }

        /// <summary>
        /// Layer name
        /// </summary>
        String Name { get; }

        /// <summary>
        /// Whether labels are drawn for the layer's objects.
        /// </summary>
        Boolean ShowLabel { get; set; }

        /// <summary>
        /// The label kinds this layer offers as choices for ShownLabelType.
        /// </summary>
        LabelType[] AvailableLabelTypes { get; }

        /// <summary>
        /// Null means no label kind is chosen.
        /// </summary>
        LabelType? ShownLabelType { get; set; }

        /// <summary>
        /// Change index for the layer object
        /// </summary>
        /// <param name="newIndex"></param>
        void SetIndex(Int32 newIndex);

        /// <summary>
        /// Get index for the layer object
        /// </summary>
        /// <returns></returns>
        Int32 GetIndex();

        /// <summary>
        /// Puts in an byte array which has been stored in project file
        /// </summary>
        /// <param name="extendedInfo"></param>
        void SetAdditionalLayerInfo(Byte[] extendedInfo);

        /// <summary>
        /// Gets custom layer information to be stored in project file
        /// as an byte array
        /// </summary>
        /// <returns></returns>
        Byte[] GetAdditionalLayerInfo();
    }
}
