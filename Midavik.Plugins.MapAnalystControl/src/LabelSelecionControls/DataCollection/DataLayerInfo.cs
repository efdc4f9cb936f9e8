/*
 * Holds one layer's label settings as an editable object, filled from an AnalystLayerBase's
 * LabelDefinition and written back with UpdateLabelDefinitionType. Background, shown label and
 * position pass between the two sides by numeric casts, so enum members on both sides must keep
 * matching numbers. The two enabled flags, the name and the key are read in but not written back.
 * ToString returns the layer name for display.
 */
using System;
using System.Drawing;


namespace Midavik.Plugins.MapAnalystControl.LabelSelecionControls.DataCollection
{
  public class DataLayerInfo
  {
    /// <summary>
    /// Members take the values 0, 1 and 2 in order; the constructor and UpdateLabelDefinitionType
    /// convert them to and from the shown-label type by those numbers.
    /// </summary>
    public enum LabelOffCodeNameEnum { Label_Off, Label_Code, Label_Name }
    public enum BackgroundKindEnum 
    {
      BG_None = 0,
      BG_Halo = 1,
      BG_Box = 2,
    }


    private string _layerName;
    private string _layerKey;
    private bool _labelCodeEnabled;
    private bool _labelNameEnabled;
    private TatukGIS.NDK.TGIS_LabelPositions _labelPostion;
    private System.Drawing.Color _labelColor;
    private DataLayerInfo.BackgroundKindEnum _backgroundKind;
    private DataLayerInfo.LabelOffCodeNameEnum _labelOffCodeName;
    private Font _labelFont;
    /// <summary>
    /// Name-only constructor: the key equals the name, the label flags are false, the enums and
    /// position are zero, the color is Color.Empty and the font is null.
    /// </summary>
    public DataLayerInfo(string layerName)
    {
      _layerKey = _layerName = layerName;
    }

    /// <summary>
    /// Requires alb.LabelDefinition and its FontColor to be non-null; a null AvailableLabelTypes
    /// counts as empty, which leaves both enabled flags false.
    /// </summary>
    public DataLayerInfo(PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase alb)
    {
      _layerKey = alb.LayerKey;
      _layerName = alb.Caption;
      PribeTia.Framework.LayerDataLib.XsdImpl.LabelDefinitionType ldt = alb.LabelDefinition;
      System.Collections.Generic.List<PribeTia.Framework.LayerDataLib.XsdImpl.ShownLabelType> slts = new System.Collections.Generic.List<PribeTia.Framework.LayerDataLib.XsdImpl.ShownLabelType>();
      if (ldt.AvailableLabelTypes != null)
      {
        slts.AddRange(ldt.AvailableLabelTypes);
      }
      _labelNameEnabled = slts.Contains(PribeTia.Framework.LayerDataLib.XsdImpl.ShownLabelType.Name);
      _labelCodeEnabled = slts.Contains(PribeTia.Framework.LayerDataLib.XsdImpl.ShownLabelType.Code);
      // There is no range check, so a stored number outside the enum's members becomes an unnamed
      // enum value.
      _backgroundKind = (DataLayerInfo.BackgroundKindEnum)ldt.LabelBackground;
      _labelOffCodeName = (DataLayerInfo.LabelOffCodeNameEnum)ldt.ShownLabel;
      _labelPostion = (TatukGIS.NDK.TGIS_LabelPositions)ldt.Position;
      _labelColor = ldt.FontColor.GetColor();
      _labelFont = PribeTia.Framework.LayerDataLib.FontSerializer.String2Font(ldt.FontDefinition);
    }

    /// <summary>
    /// Writes the editable settings into the layer's LabelDefinition and assigns it back to
    /// alb.LabelDefinition; AvailableLabelTypes is left as it was.
    /// </summary>
    public void UpdateLabelDefinitionType(PribeTia.Framework.LayerDataLib.XsdImpl.AnalystLayerBase alb)
    {
      PribeTia.Framework.LayerDataLib.XsdImpl.LabelDefinitionType ldt = alb.LabelDefinition;
      ldt.LabelBackground = (PribeTia.Framework.LayerDataLib.XsdImpl.LabelBackgroundType)_backgroundKind;
      ldt.ShownLabel = (PribeTia.Framework.LayerDataLib.XsdImpl.ShownLabelType)_labelOffCodeName;
      ldt.Position = (int)_labelPostion;
      ldt.FontColor = new PribeTia.Framework.LayerDataLib.XsdImpl.ColorType(_labelColor);
      ldt.FontDefinition = PribeTia.Framework.LayerDataLib.FontSerializer.Font2String(_labelFont);
      alb.LabelDefinition = ldt;
    }

    public string LayerName
    {
      get { return _layerName; }
      set { _layerName = value; }
    }


    public string LayerKey
    {
      get { return _layerKey; }
      set { _layerKey = value; }
    }
    
    public bool LabelCodeEnabled
    {
      get { return _labelCodeEnabled; }
      set { _labelCodeEnabled = value; }
    }

    public bool LabelNameEnabled
    {
      get { return _labelNameEnabled; }
      set { _labelNameEnabled = value; }
    }

    public TatukGIS.NDK.TGIS_LabelPositions LabelPostion
    {
      get { return _labelPostion; }
      set { _labelPostion = value; }
    }

    public System.Drawing.Color LabelColor
    {
      get { return _labelColor; }
      set { _labelColor = value; }
    }

    public DataLayerInfo.BackgroundKindEnum BackgroundKind
    {
      get { return _backgroundKind; }
      set { _backgroundKind = value; }
    }

    public DataLayerInfo.LabelOffCodeNameEnum LabelOffCodeName
    {
      get { return _labelOffCodeName; }
      set { _labelOffCodeName = value; }
    }

    public Font LabelFont
    {
      get { return _labelFont; }
      set { _labelFont = value; }
    }

    public override string ToString()
    {
      return _layerName;
    }
  }
}
