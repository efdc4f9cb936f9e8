/*
 * Turns a numeric column or expression of the units into a list of coloured range rules for a
 * thematic layer, and lets the user edit that layer's settings. InititializeByRangeLayerType
 * (reached through ILayerPropertyEditor.Load) fills the controls from a RangeLayerType and keeps
 * that object as shared state. After that, each edit to the field, class count, source map, scheme
 * or scale calls RecalcThematicMapRules, which rebuilds the rule list and shows it in the rule-set
 * control. UpdateRangeLayerType (through Save) copies the edited state into the layer passed to
 * it. The eventsOff flag keeps handlers from recalculating while the code itself is changing the
 * controls.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using PribeTia.Framework.GisGraphicsLib;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Collections;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
	public partial class ThematicMapRuleDefMainCtrl : DevExpress.XtraEditors.XtraUserControl, ILayerPropertyEditor
	{
		private BoDataSetManager _boDataSetManager;
		/// <summary>
		/// Current rule list: rebuilt by each recalculation, shown in the rule-set control and
		/// written out by UpdateRangeLayerType.
		/// </summary>
		private List<ThematicMapRuleType> thematicMapRuleType;
		/// <summary>
		/// Set while controls are changed in code, so their change handlers return instead of
		/// recalculating part-way through.
		/// </summary>
		private bool eventsOff;
		/// <summary>
		/// The layer being edited, kept from InititializeByRangeLayerType; the recalculation writes
		/// Definition, IsExpression and SourceLayerKey straight into it.
		/// </summary>
		private RangeLayerType rangeLayerType;

		public ThematicMapRuleDefMainCtrl()
		{
			InitializeComponent();
			thematicMapRuleType = new List<ThematicMapRuleType>();

			_rgLabelsToShow.Properties.Items[0].Description = Midavik.Framework.LangTransRes.LangTransManager.GetLangTrans(Midavik.Framework.LangTransRes.LangTransIds.ThematicMapRuleCtrl_RgLabelsToShow_LabelsOff);
			_rgLabelsToShow.Properties.Items[1].Description = Midavik.Framework.LangTransRes.LangTransManager.GetLangTrans(Midavik.Framework.LangTransRes.LangTransIds.ThematicMapRuleCtrl_RgLabelsToShow_CodeLabels);
			_rgLabelsToShow.Properties.Items[2].Description = Midavik.Framework.LangTransRes.LangTransManager.GetLangTrans(Midavik.Framework.LangTransRes.LangTransIds.ThematicMapRuleCtrl_RgLabelsToShow_NameLabels);
			_lblClassificationField.Text = Midavik.Framework.LangTransRes.LangTransManager.GetLangTrans(Midavik.Framework.LangTransRes.LangTransIds.ThematicMapRuleCtrl_LblClassificationField);
			_lblNumberOfClasses.Text = Midavik.Framework.LangTransRes.LangTransManager.GetLangTrans(Midavik.Framework.LangTransRes.LangTransIds.ThematicMapRuleCtrl_LblNumberOfClasses);

		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
			if (DesignMode)
				return;
			// Builds rules on first show only when the layer has no definition yet; otherwise the
			// rules loaded from the layer stay as they are.
			if (string.IsNullOrEmpty(this.rangeLayerType.Definition))
				RecalcThematicMapRules();
		}

		public string NewMapName
		{
			get { return _thematicMapConfigCtrl.NewMapName; }
		}

		public string SourceMapName
		{
			get { return _thematicMapConfigCtrl.SourceMapName; }
		}
		public string ChosenColumn
		{
			// Null when nothing is selected, for example when an expression is shown as free text.
			get { return _cbClassificationField.SelectedItem as string; }
		}

		public int LabelOffCodeName
		{
			// 0, 1 or 2 for the off, code and name label items set up in the designer, or -1 when
			// none is selected.
			get { return _rgLabelsToShow.SelectedIndex; }
		}

		private void _txtNumberOfCLasses_TextChanged(object sender, System.EventArgs e)
		{
			if (eventsOff)
				return;
			RecalcThematicMapRules();
		}

		private void _cbClassificationField_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (eventsOff)
				return;
			RecalcThematicMapRules();
		}

		private void _thematicMapConfigCtrl_SourceNameChanged(object sender, System.EventArgs e)
		{
			if (eventsOff)
				return;
			RecalcThematicMapRules();
		}

		private void _thematicMapConfigCtrl_RangeSchemeChanged(object sender, System.EventArgs e)
		{
			if (eventsOff)
				return;
			RecalcThematicMapRules();
		}

		private void _thematicMapConfigCtrl_RangeScaleChanged(object sender, System.EventArgs e)
		{
			if (eventsOff)
				return;
			RecalcThematicMapRules();
		}

		/// <summary>
		/// Reads the class count and the chosen field, asks the GIS viewer for the unit values of
		/// the source map, and splits them into ranges by the layer's ValueScaleSplit. It does
		/// nothing if the count is not a whole number of at least 1 or if there is no definition.
		/// </summary>
		private void RecalcThematicMapRules()
		{
			int numberOfClasses = 0;
			try
			{
				// A parse failure is swallowed, so text such as "" or "abc" leaves the count at 0
				// and the guard below returns.
				numberOfClasses = int.Parse(_txtNumberOfCLasses.Text, CultureInfo.InvariantCulture);
			}
			catch
			{
			}
			if (numberOfClasses < 1)
				return;

			// A selected list item replaces the definition; with no selection an expression
			// already set from the editor is kept.
			if (_cbClassificationField.SelectedIndex != -1)
			{
				rangeLayerType.IsExpression = false;
				rangeLayerType.Definition = _cbClassificationField.SelectedItem as string;
			}
			if (string.IsNullOrEmpty(this.rangeLayerType.Definition))
				return;
			try
			{
				// Raised for the whole rebuild and lowered in finally, so it is cleared even when
				// the viewer call throws.
				eventsOff = true;
				this.rangeLayerType.SourceLayerKey = _thematicMapConfigCtrl.SourceMapName;
				List<KeyValuePair<string, bool>> parameters = new List<KeyValuePair<string, bool>>();
				parameters.Add(new KeyValuePair<string, bool>(this.rangeLayerType.Definition, this.rangeLayerType.IsExpression));
				IUnitToValuesCollection unitCollection = PribeTia.Framework.GisGraphicsLib.Gis.GisViewFactory.Instance.Viewer.GetUnitToValuesCollection(rangeLayerType.SourceLayerKey, parameters);

				// Index 0 matches the single parameter passed above.
				List<decimal> sortedValues = unitCollection.GetValues(0);
				sortedValues.Sort();

				decimal max = unitCollection.GetMax(0);
				decimal min = unitCollection.GetMin(0);

				// Widens min and max by 0.01 when two-decimal rounding would cut off an end value.
				// Example: min 1.236 shows as 1.24, which is above 1.236, so min becomes 1.226 and
				// shows as 1.23; max 4.561 shows as 4.56, so max becomes 4.571 and shows as 4.57.
				if (decimal.Parse(min.ToString("0.00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) > min)
					min -= (new decimal(1, 0, 0, false, 2));
				if (decimal.Parse(max.ToString("0.00", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture) < max)
					max += (new decimal(1, 0, 0, false, 2));

				// Decimal division. With min 0, max 10 and 3 classes the step is 3.333…, so 0 + 3
				// × step would be 9.999… and not 10.
				decimal equalStep = (max - min) / numberOfClasses;
				thematicMapRuleType = new List<ThematicMapRuleType>();
				// One colour per class, indexed by class number in every branch below.
				List<Color> colors = this.rangeLayerType.GenerateColors(numberOfClasses);
				switch (rangeLayerType.ValueScaleSplit)
				{
					case RangeValueScaleSplitType.EqualInterval:
						// With min 0, max 10 and 4 classes this gives 0.00:2.50, 2.50:5.00,
						// 5.00:7.50 and 7.50:10.00. The last class takes max itself, so decimal
						// rounding cannot leave the top value out. The label uses N2, which adds
						// group separators (1,234.50), while the value keeps plain 0.00.
						for (int i = 0; i < numberOfClasses; i++)
						{
							ThematicMapRuleType ruleType = new ThematicMapRuleType()
							{
								RuleColor = new ColorType(colors[i]),
								RuleValue = string.Format(CultureInfo.InvariantCulture, "{0:0.00}:{1:0.00}", 
								  (min + equalStep * i),(i == numberOfClasses - 1)? max : (min + equalStep*(i+1))),
								RuleLabel = string.Format(CultureInfo.InvariantCulture, "{0:N2}  :  {1:N2}", (min + equalStep * i),
								   (i == numberOfClasses - 1) ? max : (min + equalStep * (i + 1))),
								RuleBrushStyle = 0
							};
							thematicMapRuleType.Add(ruleType);
						}
						break;
					case RangeValueScaleSplitType.EqualCount:

            // Boundaries here grow with the square of the class index. With min 0, max 100 and 5
            // classes the step becomes 20 / 5 = 4, giving 0:4, 4:16, 16:36, 36:64 and 64:100.
            if (numberOfClasses > 0)
              equalStep = equalStep / numberOfClasses;
            for (int i = 0; i < numberOfClasses; i++)
						{
							ThematicMapRuleType ruleType = new ThematicMapRuleType()
							                               	{
							                               		RuleColor = new ColorType(colors[i]),
							                               		RuleValue = 
                          string.Format(CultureInfo.InvariantCulture, "{0:0.00}:{1:0.00}",
							                               		              (min + equalStep*i*i),
							                               		              (i == numberOfClasses - 1)
							                               		              	? max
							                               		              	: (min + equalStep*(i + 1)*(i+1))),
							                               		RuleLabel = 
                          string.Format(CultureInfo.InvariantCulture, "{0:0.00}:{1:0.00}",
							                               		              (min + equalStep*i*i),
							                               		              (i == numberOfClasses - 1)
							                               		              	? max
							                               		              	: (min + equalStep*(i + 1)*(i+1))),
							                               		RuleBrushStyle = 0
							                               	};
							thematicMapRuleType.Add(ruleType);
						}
						break;	
					case RangeValueScaleSplitType.NaturalBreaks:
						// Fewer values than classes: one class is made for each gap between
						// neighbouring sorted values, starting at min, and the remaining classes
						// are padded below.
						if (sortedValues.Count < numberOfClasses)
						{
							decimal lowValue = min;
							// With values 2, 5, 9 and min 2 this gives 2.00:5.00 and 5.00:9.00;
							// lowValue carries each upper bound into the next class so ranges
							// touch.
							for (int i = 0; i < sortedValues.Count - 1; i++)
							{
								decimal highValue = sortedValues[i + 1];
								ThematicMapRuleType ruleType = new ThematicMapRuleType()
								                               	{
								                               		RuleColor = new ColorType(colors[i]),
								                               		RuleValue =
								                               			string.Format(CultureInfo.InvariantCulture,
								                               			              "{0:0.00}:{1:0.00}", lowValue,
								                               			              highValue),
								                               		RuleLabel =
								                               			string.Format(CultureInfo.InvariantCulture,
								                               			              "{0:0.00}:{1:0.00}", lowValue,
								                               			              highValue),
								                               		RuleBrushStyle = 0
								                               	};
								thematicMapRuleType.Add(ruleType);
							
								lowValue = highValue;
							}
							// Starts at Count-1 (0 when there are no values) so the leftover classes
							// carry on from the first loop with no gap in the colour index. With 3
							// values and 5 classes, the indexes 2 to 4 become max:max.
							for (int i = System.Math.Max(0, sortedValues.Count - 1); i < numberOfClasses; i++)
							{
								ThematicMapRuleType ruleType = new ThematicMapRuleType()
								                               	{
								                               		RuleColor = new ColorType(colors[i]),
								                               		RuleValue =
								                               			string.Format(CultureInfo.InvariantCulture, "{0:0.00}:{1:0.00}",
								                               			              max, max),
								                               		RuleLabel =
								                               			string.Format(CultureInfo.InvariantCulture, "{0:0.00}:{1:0.00}",
								                               			              max, max),
								                               		RuleBrushStyle = 0
								                               	};
								thematicMapRuleType.Add(ruleType);
							}
						}
						else
						{
							decimal lowValue = min;
							// Splits the sorted values into classes of roughly equal count. With
							// 10 values and 4 classes the upper bounds come from indexes 10·1/4 =
							// 2, 10·2/4 = 5 and 10·3/4 = 7, and the last class ends at max. The
							// index stays below Count because i + 1 < numberOfClasses until the
							// last class.
							for (int i = 0; i < numberOfClasses; i++)
							{
								decimal highValue = (i == numberOfClasses - 1)? max : sortedValues[sortedValues.Count*(i+1)/numberOfClasses];
								ThematicMapRuleType ruleType = new ThematicMapRuleType()
								                               	{
								                               		RuleColor = new ColorType(colors[i]),
								                               		RuleValue =
								                               			string.Format(CultureInfo.InvariantCulture,
								                               			              "{0:0.00}:{1:0.00}", lowValue,
								                               			              highValue),
								                               		RuleLabel =
								                               			string.Format(CultureInfo.InvariantCulture,
								                               			              "{0:0.00}:{1:0.00}", lowValue,
								                               			              highValue),
								                               		RuleBrushStyle = 0
								                               	};
								thematicMapRuleType.Add(ruleType);
							
								lowValue = highValue;
							}
						}
						break;
				}

				_thematicMapRuleSetCtrl.AssignBoThematicMapRuleCollection(thematicMapRuleType);
			}
			finally
			{
				eventsOff = false;
			}
		}

	  /// <summary>
	  /// Loads the layer into the controls while eventsOff is set, so none of the changes below
	  /// start a recalculation. The layer is kept by reference and later edits change it directly.
	  /// </summary>
	  internal void InititializeByRangeLayerType(BoDataSetManager boDataSetManager, RangeLayerType rangeLayerType)
	  {
      eventsOff = true;
	    _boDataSetManager = boDataSetManager;
	    this.rangeLayerType = rangeLayerType;

      // A new layer with no rules starts with 5 classes; otherwise the count of its saved rules is
      // shown.
      if (rangeLayerType.Rules == null)
        _txtNumberOfCLasses.Text = "5";
      else
        _txtNumberOfCLasses.Text = rangeLayerType.Rules.Length.ToString(CultureInfo.InvariantCulture);

        _cbClassificationField.Properties.Items.Clear();
        var unitDataSerie = AllLayersManager.Instance.UnitDataSerie;
      if(unitDataSerie != null)
      foreach (var unitDataColumn in unitDataSerie.DataColumns)
      {
        // Only double and int columns are listed, since the rules need numeric values.
        if(unitDataColumn.ColumnType == "System.Double" || unitDataColumn.ColumnType == "System.Int32")
          _cbClassificationField.Properties.Items.Add(unitDataColumn.ColumnName);
      }
      // An expression is shown as free text because it is not one of the listed columns.
      if (rangeLayerType.IsExpression)
        _cbClassificationField.Text = rangeLayerType.Definition;
      else
      {
        for (int i = 0; i < _cbClassificationField.Properties.Items.Count; i++)
        {
          // Case-insensitive match of the saved column name; if none matches, the first column is
          // selected, and the list stays unselected if it is empty.
          if (string.Compare(rangeLayerType.Definition, _cbClassificationField.Properties.Items[i] as string, true) == 0)
          {
            _cbClassificationField.SelectedIndex = i;
            break;
          }
          
        }
        if (_cbClassificationField.SelectedIndex == -1 && _cbClassificationField.Properties.Items.Count > 0)
          _cbClassificationField.SelectedIndex = 0;
      }
      _thematicMapConfigCtrl.InititializeByThematicMapInfo(boDataSetManager, rangeLayerType);

		// Existing rules are copied into a new list, so later rebuilds replace the list and leave
		// the layer's Rules array unchanged until UpdateRangeLayerType.
		if (rangeLayerType.Rules != null)
			thematicMapRuleType = new List<ThematicMapRuleType>(rangeLayerType.Rules);
		_thematicMapRuleSetCtrl.AssignBoThematicMapRuleCollection(thematicMapRuleType);
    // Assumes the ShownLabelType values line up with the radio item order 0, 1, 2.
    _rgLabelsToShow.SelectedIndex = (int)rangeLayerType.LabelDefinition.ShownLabel;
    eventsOff = false;
    }

    private void ExpressionEditorButtonClick(object sender, ButtonPressedEventArgs e)
    {
      // Only the ellipsis button opens the editor; other editor buttons are ignored.
      if (e.Button.Kind != ButtonPredefines.Ellipsis)
        return;
      try
      {
        eventsOff = true;
        using (ExpressionEditor form = new ExpressionEditor())
        {
          // The dialog starts empty when the layer uses a column rather than an expression.
          if (this.rangeLayerType.IsExpression)
            form.Expression = this.rangeLayerType.Definition;
          else
            form.Expression = string.Empty;
          // Cancelling leaves the layer and the combo unchanged.
          if (form.ShowDialog(this.FindForm()) != DialogResult.OK) return;
          this.rangeLayerType.IsExpression = true;
          this.rangeLayerType.Definition = form.Expression;
            // The combo shows the expression as text with an "Expr:" prefix, while Definition
            // holds the bare expression.
            _cbClassificationField.Text = "Expr:" + this.rangeLayerType.Definition;
            RecalcThematicMapRules();
        }
      }
      finally
      {
        eventsOff = false;
      }
    }

    /// <summary>
    /// RecalcThematicMapRules sets Definition again from the selected item whenever an index is
    /// selected.
    /// </summary>
    private void _cbClassificationField_Properties_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if (eventsOff)
        return;
      if (_cbClassificationField.SelectedIndex == -1)
        return;
      this.rangeLayerType.IsExpression = false;
      this.rangeLayerType.Definition = _cbClassificationField.SelectedText;
      RecalcThematicMapRules();
    }

    /// <summary>
    /// Copies the edited state into the given layer. The source key and caption are also stored
    /// back into the held layer, and the rules are written as a new array from the current list.
    /// </summary>
    internal void UpdateRangeLayerType(RangeLayerType rangeLayerType)
    {
      rangeLayerType.IsExpression = this.rangeLayerType.IsExpression;
      rangeLayerType.Definition = this.rangeLayerType.Definition;
      rangeLayerType.SourceLayerKey = this.rangeLayerType.SourceLayerKey = _thematicMapConfigCtrl.SourceMapName;
      rangeLayerType.Caption = this.rangeLayerType.Caption = _thematicMapConfigCtrl.NewMapName;
      rangeLayerType.Rules = thematicMapRuleType.ToArray();
	  rangeLayerType.LabelDefinition.ShownLabel = (ShownLabelType) _rgLabelsToShow.SelectedIndex;
	}

    /// <summary>
    /// Cast fails with InvalidCastException for any layer that is not a RangeLayerType; the same
    /// holds for Save.
    /// </summary>
    void ILayerPropertyEditor.Load(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
    {
      InititializeByRangeLayerType(boDataSetManager, (RangeLayerType)analystLayerBase);
    }

    void ILayerPropertyEditor.Save(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
    {
      UpdateRangeLayerType((RangeLayerType) analystLayerBase);
    }
	} 
}
