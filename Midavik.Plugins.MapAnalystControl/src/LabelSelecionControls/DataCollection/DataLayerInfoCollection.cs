/*
 * Builds a DataLayerInfo list from the AllLayersManager layers, skipping selection and label
 * layers. It later writes each entry back to the manager layer whose LayerKey matches ignoring
 * case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;

namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection
{
	public class DataLayerInfoCollection : List<DataLayerInfo>
	{
		public static DataLayerInfoCollection InitUsingAllLayersManager()
		{
			var ret = new DataLayerInfoCollection();
			foreach (AnalystLayerBase layer in AllLayersManager.Instance.Layers)
			{
				if (!(layer is SelectionLayerType) && !(layer is LabelLayerType))
				ret.Add(new DataLayerInfo(layer));
			}
			return ret;
		}
		public static void UpdateAllLayersManager(DataLayerInfoCollection res)
		{
			foreach (DataLayerInfo dli in res)
			{
				// With duplicate keys only the first matching layer is updated; entries with no
				// match are skipped.
				AnalystLayerBase layer = AllLayersManager.Instance.Layers.Where(x => x.LayerKey.Equals(dli.LayerKey, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
				if (layer != null)
					dli.UpdateLabelDefinitionType(layer);
			}
		}
	}
}
