/*
 * A DevExpress user control that edits one geo series layer: its caption, whether it is shown, the
 * marker (a built-in style and color, or an SVG file), the marker size range, grouping and
 * calculation method, list presentation and labels. LoadFrom copies a GeoSerieLayerType into the
 * editors and binds both column dropdowns to the series found by the layer's key. SaveTo writes
 * the editors back into the object passed to it. The ILayerPropertyEditor members cast the layer
 * and forward to these two methods. Event handlers keep captions, visibility and enabled state in
 * step with the checkboxes and radio groups, and a picked SVG file's name is held in a field until
 * SaveTo stores it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using DevExpress.XtraEditors.Controls;
using Midavik.Framework.BusinessObjects.Access;
using Midavik.Framework.BusinessObjects.Helpers;
using PribeTia.Framework.DataManagerLib.DataMediator;
using Midavik.Framework.LangTransRes;
using PribeTia.Framework.LayerDataLib;
using PribeTia.Framework.LayerDataLib.XsdImpl;
using Midavik.Plugins.SeriesDefinitionControls.SVG;
using WF = System.Windows.Forms;


namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
    public partial class GeoSerieDefinitionCtrl : DevExpress.XtraEditors.XtraUserControl, ILayerPropertyEditor
    {
        /// <summary>
        /// Name only, not the full path, of the SVG marker inside the project's temporary symbols
        /// folder. It is set by LoadFrom or by picking a file, and SaveTo keeps it only when the
        /// file checkbox is ticked and the name is non-empty.
        /// </summary>
        string _markerFileName;
        /// <summary>
        /// The layer last given to LoadFrom; SaveTo writes to its own argument, not to this field.
        /// </summary>
        GeoSerieLayerType _dataSerieLayerProperties;
        #region Constructors - Destructors
        /// <summary>
        /// Replaces designer captions with translated text. The grouping radio captions and the Min
        /// label are not set here; GropObjectCheckedHandle sets them at the end of LoadFrom.
        /// </summary>
        public GeoSerieDefinitionCtrl()
        {
            InitializeComponent();
            _lblMarkerMaxSize.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_Max);
            _gcLabelsContent.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_GcLabelsContent);
            _ckShowSerieOnMap.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_CkShowSerieOnMap);
            _cbGroupObjects.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_CbGroupObjects);
            _lblSerieName.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblSerieName) + ":";
            _lblMarkerStyle.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerStyle);
            _lblMarkerColor.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerColor);
            _gcMarkerSizeInPixels.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_GcMarkerSizeInPixels);
            _lblShowFullText.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_RgLabelsTruncRadio_ShowFullText);
            _lblShowOnlyFirstNCharacters.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_RgLabelsTruncRadio_ShowOnlyFirstCharacters);
            _lblSerieColumn.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblSerieColumn) + ":";
            _cbShowlabels.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_CbShowlabels);
            _gcListOfObjects.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_GcListOfObjects);
            // Indexes 0 and 1 follow the designer's item order; LoadFrom and SaveTo map index 0 to
            // Flat.
            _rgDataRowsPresentaion.Properties.Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_RgDataRowsPresentaion_FlatList);
            _rgDataRowsPresentaion.Properties.Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_RgDataRowsPresentaion_HierarchicalList);
            cbLoadMarkerFromFile.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblLoadMarkerFromFile);
            lblMarkerImage.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerImage);
            

        }
        #endregion

        #region Methods

        /// <summary>
        /// The dropdowns are given their series first, and their selected column ids are set only
        /// near the end of the method.
        /// </summary>
        public void LoadFrom(GeoSerieLayerType dataSerieInfo)
        {
            _txtSerieName.Text = dataSerieInfo.Caption;
            _ckShowSerieOnMap.Checked = dataSerieInfo.Visible;
            IDataSerieLayerManager serieLayerMgr = AllLayersManager.Instance;

            IDataSerie serieDefinition = serieLayerMgr.GetDetaSerieForSerieKey(dataSerieInfo.SerieKey);

            //olny numeric types because columns are used for calculations
            _ddSerieColumnForGrouping.AssignSerie(serieDefinition,true);

            //all avaliable columns
            _ddSerieColumnForLabeling.AssignSerie(serieDefinition,false);


            _dataSerieLayerProperties = dataSerieInfo;
            _markerColorCtrl.MarkerColor = _dataSerieLayerProperties.MarkerColor.GetColor();
            // The stored integer sizes become decimals for the spin editors, whose designer
            // default is 0.
            _spMarkerMinSize.Value = Convert.ToDecimal(_dataSerieLayerProperties.MarkerSizeMin);
            _spMarkerMaxSize.Value = Convert.ToDecimal(_dataSerieLayerProperties.MarkerSizeMax);
            _spLabelLength.Value = Convert.ToDecimal(_dataSerieLayerProperties.LabelDefinition.LabelTruncLenght);
            _cbGroupObjects.Checked = _dataSerieLayerProperties.GroupObjects;

            // Index 0 is ByValue and every other index is ByCount; SaveTo uses the same mapping, so item
            // order in the radio group must match.
            _rgGroupingMethod.SelectedIndex = _dataSerieLayerProperties.CalculationMethod == GsCalculationMethodType.ByValue ? 0 : 1;
            _rgDataRowsPresentaion.SelectedIndex = _dataSerieLayerProperties.DataShowStyle == GsDataShowStyle.Flat ? 0 : 1;

            // Index 0 means full text and index 1 means truncated, the same mapping SaveTo uses.
            _rgLabelsTruncRadio.SelectedIndex = _dataSerieLayerProperties.LabelDefinition.LabelShowStyle == LabelShowStyleType.FullText ? 0 : 1;
            ShownLabelType _shownLabelType = _dataSerieLayerProperties.LabelDefinition.ShownLabel;
            // Any shown-label type other than None ticks the box, and saving writes Code, the
            // only type a series offers.
            _cbShowlabels.Checked = !(_shownLabelType == ShownLabelType.None);

            //load svg file
            SVGImage _svgImgCtrl = new SVGImage();
            // A fresh viewer is built on every load, sized to the control at 70 by 42, and hosted
            // in ehSVG; edImportFile_ButtonPressed later finds it through ehSVG.Child.
            _svgImgCtrl.SizeType = SVGImage.eSizeType.ControlSize;
            _svgImgCtrl.Width = 70;
            _svgImgCtrl.Height = 42;

                // Assigned before the branch, so the host has a child in both modes; in style mode
                // it is only hidden.
                ehSVG.Child = _svgImgCtrl;
            if (_dataSerieLayerProperties.UseMarkerFile)
            {
                cbLoadMarkerFromFile.Checked = true;
                edImportFile.Visible = true;
                lblMarkerImage.Visible = true;
                ehSVG.Visible = true;
                _lblMarkerStyle.Visible = false;
                _markerStyleCtrl.Visible = false;
                // While a file marker is in use the style is reset to 0, and SaveTo then writes 0
                // as MarkerStyle.
                _markerStyleCtrl.MarkerStyle = 0;
                // The text box shows the full path in the symbols folder, while the field below
                // keeps only the file name.
                edImportFile.Text = Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder, _dataSerieLayerProperties.MarkerFileName);
                _markerFileName = _dataSerieLayerProperties.MarkerFileName;
               
                // The preview is loaded only if the file exists on disk; otherwise the viewer
                // stays empty but visible.
                if (!string.IsNullOrEmpty(edImportFile.Text))
                {
                    FileInfo fi = new FileInfo(edImportFile.Text);
                    if (fi.Exists)
                    {
                        if (_svgImgCtrl != null)
                        {

                            _svgImgCtrl.SetImage(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder, fi.Name));
                        }
                    }
                }
            }
            else
            {
                cbLoadMarkerFromFile.Checked = false;
                edImportFile.Visible = false;
                lblMarkerImage.Visible = false;
                ehSVG.Visible = false;
                _lblMarkerStyle.Visible = true;
                _markerStyleCtrl.Visible = true;
                _markerStyleCtrl.MarkerStyle = _dataSerieLayerProperties.MarkerStyle;
            }

            _ddSerieColumnForGrouping.SelectedColumnId = dataSerieInfo.CalculationColumn;
            _ddSerieColumnForLabeling.SelectedColumnId = dataSerieInfo.LabelColumn;

            // Run last so the radio captions, Min/Max visibility and label enabled state match the
            // loaded values, whatever change events fired while the values were assigned.
            GropObjectCheckedHandle();
            EnableDisableLabelProperties();
        }

        /// <summary>
        /// Every editor value is written back, including MarkerStyle in file mode, and
        /// ResetAvailableTypes is called after all fields are set.
        /// </summary>
        public void SaveTo(GeoSerieLayerType dataSerieInfo)
        {

            dataSerieInfo.Caption = _txtSerieName.Text;
            dataSerieInfo.Visible = _ckShowSerieOnMap.Checked;
            // Ticking the file box without picking a file saves UseMarkerFile as false and clears
            // the name.
            if (cbLoadMarkerFromFile.Checked && !string.IsNullOrEmpty(_markerFileName))
            {
                dataSerieInfo.UseMarkerFile = true;
                dataSerieInfo.MarkerFileName = _markerFileName;
            }
            else
            {
                dataSerieInfo.UseMarkerFile = false;
                dataSerieInfo.MarkerFileName = null;
            }
            dataSerieInfo.MarkerStyle = _markerStyleCtrl.MarkerStyle;
             dataSerieInfo.MarkerColor = new ColorType(_markerColorCtrl.MarkerColor);
                // The spin editors take integers only, so these conversions receive whole numbers.
                dataSerieInfo.MarkerSizeMin = Convert.ToInt32(_spMarkerMinSize.Value);
                dataSerieInfo.MarkerSizeMax = Convert.ToInt32(_spMarkerMaxSize.Value);
            dataSerieInfo.LabelDefinition.LabelTruncLenght = Convert.ToInt32(_spLabelLength.Value);
            dataSerieInfo.GroupObjects = _cbGroupObjects.Checked;
            // Any index other than 0 is saved as ByCount.
            dataSerieInfo.CalculationMethod = _rgGroupingMethod.SelectedIndex == 0 ? GsCalculationMethodType.ByValue : GsCalculationMethodType.ByCount;
            // Same index-to-value mapping that LoadFrom uses in reverse.
            dataSerieInfo.DataShowStyle = _rgDataRowsPresentaion.SelectedIndex == 0 ? GsDataShowStyle.Flat : GsDataShowStyle.Hierarchical;
            dataSerieInfo.LabelDefinition.LabelShowStyle = _rgLabelsTruncRadio.SelectedIndex == 0 ? LabelShowStyleType.FullText : LabelShowStyleType.Truncated;
            dataSerieInfo.LabelDefinition.ShownLabel = _cbShowlabels.Checked ? ShownLabelType.Code : ShownLabelType.None;
            dataSerieInfo.CalculationColumn = _ddSerieColumnForGrouping.SelectedColumnId;
            dataSerieInfo.LabelColumn = _ddSerieColumnForLabeling.SelectedColumnId;
            dataSerieInfo.ResetAvailableTypes();
        }
        #endregion

        #region  Event Subscribers
        private void _cbGroupObjects_CheckedChanged(object sender, EventArgs e)
        {
            GropObjectCheckedHandle();
        }
        /// <summary>
        /// Relabels the two method items: with grouping they read as sum and count, without it as
        /// value-of and constant size. Only ungrouped with index 1 shows a single editor labelled
        /// Size; every other case shows Min and Max. For example, unchecked with index 1 gives
        /// "Size:" alone, while checked with index 1 gives Min and Max.
        /// </summary>
        private void GropObjectCheckedHandle()
        {
            if (_cbGroupObjects.Checked)
            {
                _rgGroupingMethod.Properties.Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_SumOfValues);
                _rgGroupingMethod.Properties.Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_CountOfObjects);

            }
            else
            {
                _rgGroupingMethod.Properties.Items[0].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_ValueOf);
                _rgGroupingMethod.Properties.Items[1].Description = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_ConstantSize);

                if (_rgGroupingMethod.SelectedIndex == 1)
                {
                    _lblMarkerMinSize.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_Size) + ":";
                    _lblMarkerMaxSize.Visible = false;
                    _spMarkerMaxSize.Visible = false;
                    // Returning here skips the lines below that would restore the Min label and
                    // show Max again.
                    return;
                }
            }
            _lblMarkerMinSize.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_Min) + ":";
            _lblMarkerMaxSize.Visible = true;
            _spMarkerMaxSize.Visible = true;
        }


        private void _rgGroupingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            GropObjectCheckedHandle();
        }

        private void _cbShowlabels_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisableLabelProperties();
        }

        private void _rgLabelsTruncRadio_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableLabelProperties();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            ParentForm.DialogResult = WF.DialogResult.Cancel;
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            ParentForm.DialogResult = WF.DialogResult.OK;
            ParentForm.Close();
        }


        /// <summary>
        /// Column and truncation editors follow the Show labels box, and the length box also needs
        /// truncation (index 1). For example, checked with index 0 leaves the length disabled, and
        /// unchecked disables all three.
        /// </summary>
        private void EnableDisableLabelProperties()
        {
            _ddSerieColumnForLabeling.Enabled = _cbShowlabels.Checked;
            _rgLabelsTruncRadio.Enabled = _cbShowlabels.Checked;
            _spLabelLength.Enabled = _cbShowlabels.Checked && _rgLabelsTruncRadio.SelectedIndex == 1;
        }
        #endregion

        #region ILayerPropertyEditor Members

        /// <summary>
        /// The manager argument is not used; a layer that is not a GeoSerieLayerType makes the cast
        /// throw InvalidCastException.
        /// </summary>
        void ILayerPropertyEditor.Load(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
        {
            LoadFrom((GeoSerieLayerType)analystLayerBase);
        }

        void ILayerPropertyEditor.Save(BoDataSetManager boDataSetManager, AnalystLayerBase analystLayerBase)
        {
            SaveTo((GeoSerieLayerType)analystLayerBase);
        }

        #endregion

        /// <summary>
        /// Toggles the same controls as LoadFrom, but neither resets the marker style nor clears
        /// _markerFileName, so unticking and ticking again keeps the picked file.
        /// </summary>
        private void cbLoadMarkerFromFile_CheckedChanged(object sender, EventArgs e)
        {
            if(cbLoadMarkerFromFile.Checked)
            {
                _lblMarkerStyle.Visible = false;
                _markerStyleCtrl.Visible = false;
                edImportFile.Visible = true;
                lblMarkerImage.Visible = true;
                ehSVG.Visible = true;

            }
            else
            {
                _lblMarkerStyle.Visible = true;
                _markerStyleCtrl.Visible = true;
                edImportFile.Visible = false;
                lblMarkerImage.Visible = false;
                ehSVG.Visible = false;
            }
        }

        /// <summary>
        /// Cancelling the dialog changes nothing. A chosen SVG is copied into the symbols folder
        /// under a new GUID name, so repeated picks never overwrite each other and the original
        /// file is no longer needed.
        /// </summary>
        private void edImportFile_ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            WF.OpenFileDialog openFileDialog = new WF.OpenFileDialog();
            openFileDialog.Title = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_OpenFile_SVG);
            openFileDialog.Filter = "Scalable Vector Graphics files (*.svg)|*.svg";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() != WF.DialogResult.OK) return;


            string strImportFileName = openFileDialog.FileName;
            FileInfo fi = new FileInfo(strImportFileName);
            // CopyTo returns the FileInfo of the copy, so the full path and name below refer to
            // the copied file.
            fi = fi.CopyTo(Path.Combine(ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder, string.Format("{0}.svg", Guid.NewGuid())));
            edImportFile.Text = fi.FullName;
            _markerFileName = fi.Name;
            
            // The viewer is the one LoadFrom created; if LoadFrom has not run, the child is null
            // and the preview is skipped.
            SVGImage _svgImgCtrl = ehSVG.Child as SVGImage;
            if (_svgImgCtrl != null)
            {
                _svgImgCtrl.SetImage(fi.FullName);
            }
        }
    }
}
