/*
 * Declares an editor that loads a layer's properties from a business-object data set manager and
 * saves them back to it.
 */
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;

namespace PribeTia.Framework.LayerDataLib
{
    public interface ILayerPropertyEditor
    {
        void Load(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase);

        void Save(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase);
    }
}
