/*
 * Shows a list of ranges-map rules in an editable DevExpress grid with four columns: fill pattern,
 * label, value and colour. AssignBoThematicMapRuleCollection wraps each rule in a private Wrapper
 * and binds the grid to the list of those wrappers. Each column's FieldName matches a Wrapper
 * property name, so every grid edit goes through a property setter into the rule object itself.
 * InitializeComponent builds the grid first, and the constructor then swaps its English captions
 * for translated texts.
 */
using System.Collections.Generic;
using System.Drawing;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using TatukGIS.NDK;

namespace Midavik.Plugins.MapAnalystControl.ThematicMapCtrls
{
    /// <summary>
    /// The rules of a ranges map as a grid: fill pattern, label, value range and colour. The rules
    /// are edited in place, so the list passed in holds the user's changes.
    /// </summary>
    public class ThematicMapRuleSetCtrl : DevExpress.XtraEditors.XtraUserControl
    {
        private DevExpress.XtraGrid.GridControl _gcRuleSet;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainView;
        private DevExpress.XtraGrid.Columns.GridColumn _gcFillPattern;
        private DevExpress.XtraGrid.Columns.GridColumn _gcLabel;
        private DevExpress.XtraGrid.Columns.GridColumn _gcValue;
        private DevExpress.XtraGrid.Columns.GridColumn _gcColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit _rpItemColorEdit;

        public ThematicMapRuleSetCtrl()
        {
            InitializeComponent();

            // The captions set in InitializeComponent are only fallbacks; these translated texts
            // overwrite them, so this has to run after InitializeComponent.
            _gcFillPattern.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRuleSetCtrl_gcFillPattern);
            _gcLabel.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRuleSetCtrl_gcLabel);
            _gcValue.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRuleSetCtrl_gcValue);
            _gcColor.Caption = LangTransManager.GetLangTrans(LangTransIds.ThematicMapRuleSetCtrl_gcColor);
        }

        /// <summary>
        /// Builds a new wrapper list on each call, so calling again rebinds the grid to the new
        /// rules. The wrappers hold the caller's rule objects, so grid edits change the items of
        /// the list passed in. A null list throws in the foreach.
        /// </summary>
        public void AssignBoThematicMapRuleCollection(List<ThematicMapRuleType> rules)
        {
            var wrappers = new List<Wrapper>();
            foreach (var rule in rules)
            {
                wrappers.Add(new Wrapper(rule));
            }
            // The list order is the row order, so row n edits rules[n].
            _gcRuleSet.DataSource = wrappers;
        }

        private void InitializeComponent()
        {
            _gcRuleSet = new DevExpress.XtraGrid.GridControl();
            _mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            _gcFillPattern = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "FillPattern", Caption = "Fill pattern", VisibleIndex = 0, Width = 80 };
            _gcLabel = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Label", Caption = "Label", VisibleIndex = 1, Width = 160 };
            _gcValue = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Value", Caption = "Value", VisibleIndex = 2, Width = 160 };
            _rpItemColorEdit = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            _gcColor = new DevExpress.XtraGrid.Columns.GridColumn { FieldName = "Color", Caption = "Color", ColumnEdit = _rpItemColorEdit, VisibleIndex = 3, Width = 52 };
            _gcRuleSet.Dock = System.Windows.Forms.DockStyle.Fill;
            _gcRuleSet.MainView = _mainView;
            _gcRuleSet.RepositoryItems.Add(_rpItemColorEdit);
            _gcRuleSet.ViewCollection.Add(_mainView);
            _mainView.Columns.AddRange(new[] { _gcFillPattern, _gcLabel, _gcValue, _gcColor });
            _mainView.GridControl = _gcRuleSet;
            _mainView.OptionsView.ShowGroupPanel = false;
            Controls.Add(_gcRuleSet);
            Size = new Size(516, 309);
        }

        /// <summary>
        /// Gives the grid property names to bind to; every change is written straight through to
        /// the wrapped rule.
        /// </summary>
        private class Wrapper
        {
            private readonly ThematicMapRuleType rule;

            public Wrapper(ThematicMapRuleType rule)
            {
                this.rule = rule;
            }

            public TGIS_BrushStyle FillPattern
            {
                get { return (TGIS_BrushStyle)rule.RuleBrushStyle; }
                set { rule.RuleBrushStyle = (int)value; }
            }

            public string Label
            {
                get { return rule.RuleLabel; }
                set { rule.RuleLabel = value; }
            }

            public string Value
            {
                get { return rule.RuleValue; }
                set { rule.RuleValue = value; }
            }

            public Color Color
            {
                get { return rule.RuleColor.GetColor(); }
                // Each colour edit stores a new ColorType built from the picked colour's A, R, G
                // and B bytes, replacing the rule's previous ColorType object.
                set { rule.RuleColor = new ColorType(value); }
            }
        }
    }
}
