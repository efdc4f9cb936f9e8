namespace Midavik.Plugins.MapAnalystControl.GeoSeriesGui
{
    partial class GeoSerieDefinitionCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this._gcLabelsContent = new DevExpress.XtraEditors.GroupControl();
            this._spLabelLength = new DevExpress.XtraEditors.SpinEdit();
            this._lblShowOnlyFirstNCharacters = new System.Windows.Forms.Label();
            this._lblShowFullText = new System.Windows.Forms.Label();
            this._cbShowlabels = new DevExpress.XtraEditors.CheckEdit();
            this._rgLabelsTruncRadio = new DevExpress.XtraEditors.RadioGroup();
            this._lblSerieColumn = new DevExpress.XtraEditors.LabelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this._gcListOfObjects = new DevExpress.XtraEditors.GroupControl();
            this._rgDataRowsPresentaion = new DevExpress.XtraEditors.RadioGroup();
            this._gcMarkerSizeInPixels = new DevExpress.XtraEditors.GroupControl();
            this._lblMarkerMaxSize = new DevExpress.XtraEditors.LabelControl();
            this._lblMarkerMinSize = new DevExpress.XtraEditors.LabelControl();
            this._rgGroupingMethod = new DevExpress.XtraEditors.RadioGroup();
            this._spMarkerMaxSize = new DevExpress.XtraEditors.SpinEdit();
            this._spMarkerMinSize = new DevExpress.XtraEditors.SpinEdit();
            this._panelUp = new DevExpress.XtraEditors.PanelControl();
            this.ehSVG = new System.Windows.Forms.Integration.ElementHost();
            this.lblMarkerImage = new DevExpress.XtraEditors.LabelControl();
            this.edImportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.cbLoadMarkerFromFile = new DevExpress.XtraEditors.CheckEdit();
            this._lblMarkerColor = new DevExpress.XtraEditors.LabelControl();
            this._lblMarkerStyle = new DevExpress.XtraEditors.LabelControl();
            this._cbGroupObjects = new DevExpress.XtraEditors.CheckEdit();
            this._ckShowSerieOnMap = new DevExpress.XtraEditors.CheckEdit();
            this._lblSerieName = new DevExpress.XtraEditors.LabelControl();
            this._txtSerieName = new DevExpress.XtraEditors.TextEdit();
            this._ddSerieColumnForLabeling = new Midavik.Plugins.SeriesDefinitionControls.SerieDataColumns();
            this._ddSerieColumnForGrouping = new Midavik.Plugins.SeriesDefinitionControls.SerieDataColumns();
            this._markerColorCtrl = new Midavik.Plugins.SeriesDefinitionControls.MarkerColorControl();
            this._markerStyleCtrl = new Midavik.Plugins.SeriesDefinitionControls.MarkerStyleControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcLabelsContent)).BeginInit();
            this._gcLabelsContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._spLabelLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbShowlabels.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgLabelsTruncRadio.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gcListOfObjects)).BeginInit();
            this._gcListOfObjects.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgDataRowsPresentaion.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcMarkerSizeInPixels)).BeginInit();
            this._gcMarkerSizeInPixels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgGroupingMethod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._spMarkerMaxSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._spMarkerMinSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._panelUp)).BeginInit();
            this._panelUp.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLoadMarkerFromFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbGroupObjects.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._ckShowSerieOnMap.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._txtSerieName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this._gcLabelsContent);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(280, 103);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.panelControl3.Size = new System.Drawing.Size(292, 227);
            this.panelControl3.TabIndex = 8;
            // 
            // _gcLabelsContent
            // 
            this._gcLabelsContent.Controls.Add(this._spLabelLength);
            this._gcLabelsContent.Controls.Add(this._lblShowOnlyFirstNCharacters);
            this._gcLabelsContent.Controls.Add(this._lblShowFullText);
            this._gcLabelsContent.Controls.Add(this._cbShowlabels);
            this._gcLabelsContent.Controls.Add(this._rgLabelsTruncRadio);
            this._gcLabelsContent.Controls.Add(this._ddSerieColumnForLabeling);
            this._gcLabelsContent.Controls.Add(this._lblSerieColumn);
            this._gcLabelsContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcLabelsContent.Location = new System.Drawing.Point(2, 0);
            this._gcLabelsContent.Name = "_gcLabelsContent";
            this._gcLabelsContent.Size = new System.Drawing.Size(290, 227);
            this._gcLabelsContent.TabIndex = 1;
            this._gcLabelsContent.Text = "Labels";
            // 
            // _spLabelLength
            // 
            this._spLabelLength.EditValue = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this._spLabelLength.Location = new System.Drawing.Point(99, 103);
            this._spLabelLength.Name = "_spLabelLength";
            this._spLabelLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._spLabelLength.Properties.IsFloatValue = false;
            this._spLabelLength.Properties.Mask.EditMask = "N00";
            this._spLabelLength.Size = new System.Drawing.Size(45, 20);
            this._spLabelLength.TabIndex = 3;
            // 
            // _lblShowOnlyFirstNCharacters
            // 
            this._lblShowOnlyFirstNCharacters.AutoSize = true;
            this._lblShowOnlyFirstNCharacters.Location = new System.Drawing.Point(34, 106);
            this._lblShowOnlyFirstNCharacters.Name = "_lblShowOnlyFirstNCharacters";
            this._lblShowOnlyFirstNCharacters.Size = new System.Drawing.Size(189, 13);
            this._lblShowOnlyFirstNCharacters.TabIndex = 5;
            this._lblShowOnlyFirstNCharacters.Text = "Show only                    first characters";
            // 
            // _lblShowFullText
            // 
            this._lblShowFullText.AutoSize = true;
            this._lblShowFullText.Location = new System.Drawing.Point(34, 80);
            this._lblShowFullText.Name = "_lblShowFullText";
            this._lblShowFullText.Size = new System.Drawing.Size(73, 13);
            this._lblShowFullText.TabIndex = 4;
            this._lblShowFullText.Text = "Show full text";
            // 
            // _cbShowlabels
            // 
            this._cbShowlabels.Location = new System.Drawing.Point(8, 21);
            this._cbShowlabels.Name = "_cbShowlabels";
            this._cbShowlabels.Properties.Caption = "Show labels";
            this._cbShowlabels.Size = new System.Drawing.Size(176, 19);
            this._cbShowlabels.TabIndex = 0;
            this._cbShowlabels.CheckedChanged += new System.EventHandler(this._cbShowlabels_CheckedChanged);
            // 
            // _rgLabelsTruncRadio
            // 
            this._rgLabelsTruncRadio.Location = new System.Drawing.Point(8, 70);
            this._rgLabelsTruncRadio.Name = "_rgLabelsTruncRadio";
            this._rgLabelsTruncRadio.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgLabelsTruncRadio.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, ""),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "")});
            this._rgLabelsTruncRadio.Properties.SelectedIndexChanged += new System.EventHandler(this._rgLabelsTruncRadio_SelectedIndexChanged);
            this._rgLabelsTruncRadio.Size = new System.Drawing.Size(23, 58);
            this._rgLabelsTruncRadio.TabIndex = 2;
            // 
            // _lblSerieColumn
            // 
            this._lblSerieColumn.Location = new System.Drawing.Point(8, 46);
            this._lblSerieColumn.Name = "_lblSerieColumn";
            this._lblSerieColumn.Size = new System.Drawing.Size(64, 13);
            this._lblSerieColumn.TabIndex = 0;
            this._lblSerieColumn.Text = "Serie column:";
            // 
            // panelControl1
            // 
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this._gcListOfObjects);
            this.panelControl1.Controls.Add(this._gcMarkerSizeInPixels);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelControl1.Location = new System.Drawing.Point(3, 103);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
            this.panelControl1.Size = new System.Drawing.Size(277, 227);
            this.panelControl1.TabIndex = 9;
            // 
            // _gcListOfObjects
            // 
            this._gcListOfObjects.Controls.Add(this._rgDataRowsPresentaion);
            this._gcListOfObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gcListOfObjects.Location = new System.Drawing.Point(0, 116);
            this._gcListOfObjects.Name = "_gcListOfObjects";
            this._gcListOfObjects.Size = new System.Drawing.Size(276, 111);
            this._gcListOfObjects.TabIndex = 1;
            this._gcListOfObjects.Text = "List of objects";
            // 
            // _rgDataRowsPresentaion
            // 
            this._rgDataRowsPresentaion.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rgDataRowsPresentaion.Location = new System.Drawing.Point(2, 21);
            this._rgDataRowsPresentaion.Name = "_rgDataRowsPresentaion";
            this._rgDataRowsPresentaion.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgDataRowsPresentaion.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Flat list"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Hierarchical list")});
            this._rgDataRowsPresentaion.Size = new System.Drawing.Size(272, 88);
            this._rgDataRowsPresentaion.TabIndex = 0;
            // 
            // _gcMarkerSizeInPixels
            // 
            this._gcMarkerSizeInPixels.Controls.Add(this._lblMarkerMaxSize);
            this._gcMarkerSizeInPixels.Controls.Add(this._lblMarkerMinSize);
            this._gcMarkerSizeInPixels.Controls.Add(this._ddSerieColumnForGrouping);
            this._gcMarkerSizeInPixels.Controls.Add(this._rgGroupingMethod);
            this._gcMarkerSizeInPixels.Controls.Add(this._spMarkerMaxSize);
            this._gcMarkerSizeInPixels.Controls.Add(this._spMarkerMinSize);
            this._gcMarkerSizeInPixels.Dock = System.Windows.Forms.DockStyle.Top;
            this._gcMarkerSizeInPixels.Location = new System.Drawing.Point(0, 0);
            this._gcMarkerSizeInPixels.Name = "_gcMarkerSizeInPixels";
            this._gcMarkerSizeInPixels.Size = new System.Drawing.Size(276, 116);
            this._gcMarkerSizeInPixels.TabIndex = 0;
            this._gcMarkerSizeInPixels.Text = "Marker size (in pixels)";
            // 
            // _lblMarkerMaxSize
            // 
            this._lblMarkerMaxSize.Location = new System.Drawing.Point(127, 23);
            this._lblMarkerMaxSize.Name = "_lblMarkerMaxSize";
            this._lblMarkerMaxSize.Size = new System.Drawing.Size(24, 13);
            this._lblMarkerMaxSize.TabIndex = 4;
            this._lblMarkerMaxSize.Text = "Max:";
            // 
            // _lblMarkerMinSize
            // 
            this._lblMarkerMinSize.Location = new System.Drawing.Point(6, 26);
            this._lblMarkerMinSize.Name = "_lblMarkerMinSize";
            this._lblMarkerMinSize.Size = new System.Drawing.Size(20, 13);
            this._lblMarkerMinSize.TabIndex = 3;
            this._lblMarkerMinSize.Text = "Min:";
            // 
            // _rgGroupingMethod
            // 
            this._rgGroupingMethod.Location = new System.Drawing.Point(6, 49);
            this._rgGroupingMethod.Name = "_rgGroupingMethod";
            this._rgGroupingMethod.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._rgGroupingMethod.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(0, "Sum of values"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(1, "Count of object")});
            this._rgGroupingMethod.Properties.SelectedIndexChanged += new System.EventHandler(this._rgGroupingMethod_SelectedIndexChanged);
            this._rgGroupingMethod.Size = new System.Drawing.Size(262, 58);
            this._rgGroupingMethod.TabIndex = 2;
            // 
            // _spMarkerMaxSize
            // 
            this._spMarkerMaxSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spMarkerMaxSize.Location = new System.Drawing.Point(183, 23);
            this._spMarkerMaxSize.Name = "_spMarkerMaxSize";
            this._spMarkerMaxSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._spMarkerMaxSize.Properties.IsFloatValue = false;
            this._spMarkerMaxSize.Properties.Mask.EditMask = "N00";
            this._spMarkerMaxSize.Size = new System.Drawing.Size(50, 20);
            this._spMarkerMaxSize.TabIndex = 0;
            // 
            // _spMarkerMinSize
            // 
            this._spMarkerMinSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._spMarkerMinSize.Location = new System.Drawing.Point(64, 23);
            this._spMarkerMinSize.Name = "_spMarkerMinSize";
            this._spMarkerMinSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this._spMarkerMinSize.Properties.IsFloatValue = false;
            this._spMarkerMinSize.Properties.Mask.EditMask = "N00";
            this._spMarkerMinSize.Size = new System.Drawing.Size(50, 20);
            this._spMarkerMinSize.TabIndex = 0;
            // 
            // _panelUp
            // 
            this._panelUp.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._panelUp.Controls.Add(this.ehSVG);
            this._panelUp.Controls.Add(this.lblMarkerImage);
            this._panelUp.Controls.Add(this.edImportFile);
            this._panelUp.Controls.Add(this.cbLoadMarkerFromFile);
            this._panelUp.Controls.Add(this._lblMarkerColor);
            this._panelUp.Controls.Add(this._lblMarkerStyle);
            this._panelUp.Controls.Add(this._cbGroupObjects);
            this._panelUp.Controls.Add(this._ckShowSerieOnMap);
            this._panelUp.Controls.Add(this._lblSerieName);
            this._panelUp.Controls.Add(this._markerColorCtrl);
            this._panelUp.Controls.Add(this._markerStyleCtrl);
            this._panelUp.Controls.Add(this._txtSerieName);
            this._panelUp.Dock = System.Windows.Forms.DockStyle.Top;
            this._panelUp.Location = new System.Drawing.Point(3, 3);
            this._panelUp.Name = "_panelUp";
            this._panelUp.Size = new System.Drawing.Size(569, 100);
            this._panelUp.TabIndex = 10;
            // 
            // ehSVG
            // 
            this.ehSVG.Location = new System.Drawing.Point(498, 26);
            this.ehSVG.Name = "ehSVG";
            this.ehSVG.Size = new System.Drawing.Size(51, 42);
            this.ehSVG.TabIndex = 34;
            this.ehSVG.Child = null;
            // 
            // lblMarkerImage
            // 
            this.lblMarkerImage.Location = new System.Drawing.Point(392, 37);
            this.lblMarkerImage.Name = "lblMarkerImage";
            this.lblMarkerImage.Size = new System.Drawing.Size(64, 13);
            this.lblMarkerImage.TabIndex = 33;
            this.lblMarkerImage.Text = "Marker image";
            // 
            // edImportFile
            // 
            this.edImportFile.Location = new System.Drawing.Point(140, 70);
            this.edImportFile.Name = "edImportFile";
            this.edImportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edImportFile.Size = new System.Drawing.Size(194, 20);
            this.edImportFile.TabIndex = 31;
            this.edImportFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edImportFile_ButtonPressed);
            // 
            // cbLoadMarkerFromFile
            // 
            this.cbLoadMarkerFromFile.Location = new System.Drawing.Point(6, 70);
            this.cbLoadMarkerFromFile.Name = "cbLoadMarkerFromFile";
            this.cbLoadMarkerFromFile.Properties.Caption = "Load marker from file";
            this.cbLoadMarkerFromFile.Size = new System.Drawing.Size(142, 19);
            this.cbLoadMarkerFromFile.TabIndex = 8;
            this.cbLoadMarkerFromFile.CheckedChanged += new System.EventHandler(this.cbLoadMarkerFromFile_CheckedChanged);
            // 
            // _lblMarkerColor
            // 
            this._lblMarkerColor.Location = new System.Drawing.Point(399, 73);
            this._lblMarkerColor.Name = "_lblMarkerColor";
            this._lblMarkerColor.Size = new System.Drawing.Size(59, 13);
            this._lblMarkerColor.TabIndex = 7;
            this._lblMarkerColor.Text = "Marker color";
            // 
            // _lblMarkerStyle
            // 
            this._lblMarkerStyle.Location = new System.Drawing.Point(399, 37);
            this._lblMarkerStyle.Name = "_lblMarkerStyle";
            this._lblMarkerStyle.Size = new System.Drawing.Size(59, 13);
            this._lblMarkerStyle.TabIndex = 6;
            this._lblMarkerStyle.Text = "Marker style";
            // 
            // _cbGroupObjects
            // 
            this._cbGroupObjects.Location = new System.Drawing.Point(140, 35);
            this._cbGroupObjects.Name = "_cbGroupObjects";
            this._cbGroupObjects.Properties.Caption = "Group Objects";
            this._cbGroupObjects.Size = new System.Drawing.Size(113, 19);
            this._cbGroupObjects.TabIndex = 5;
            this._cbGroupObjects.CheckedChanged += new System.EventHandler(this._cbGroupObjects_CheckedChanged);
            // 
            // _ckShowSerieOnMap
            // 
            this._ckShowSerieOnMap.Location = new System.Drawing.Point(6, 35);
            this._ckShowSerieOnMap.Name = "_ckShowSerieOnMap";
            this._ckShowSerieOnMap.Properties.Caption = "Show Serie on map";
            this._ckShowSerieOnMap.Size = new System.Drawing.Size(142, 19);
            this._ckShowSerieOnMap.TabIndex = 4;
            // 
            // _lblSerieName
            // 
            this._lblSerieName.Location = new System.Drawing.Point(6, 8);
            this._lblSerieName.Name = "_lblSerieName";
            this._lblSerieName.Size = new System.Drawing.Size(58, 13);
            this._lblSerieName.TabIndex = 2;
            this._lblSerieName.Text = "Serie Name:";
            // 
            // _txtSerieName
            // 
            this._txtSerieName.Location = new System.Drawing.Point(66, 5);
            this._txtSerieName.Name = "_txtSerieName";
            this._txtSerieName.Size = new System.Drawing.Size(483, 20);
            this._txtSerieName.TabIndex = 3;
            // 
            // _ddSerieColumnForLabeling
            // 
            this._ddSerieColumnForLabeling.Location = new System.Drawing.Point(88, 43);
            this._ddSerieColumnForLabeling.Name = "_ddSerieColumnForLabeling";
            this._ddSerieColumnForLabeling.SelectedColumnId = null;
            this._ddSerieColumnForLabeling.Size = new System.Drawing.Size(177, 21);
            this._ddSerieColumnForLabeling.TabIndex = 1;
            // 
            // _ddSerieColumnForGrouping
            // 
            this._ddSerieColumnForGrouping.Location = new System.Drawing.Point(127, 55);
            this._ddSerieColumnForGrouping.Name = "_ddSerieColumnForGrouping";
            this._ddSerieColumnForGrouping.SelectedColumnId = null;
            this._ddSerieColumnForGrouping.Size = new System.Drawing.Size(134, 21);
            this._ddSerieColumnForGrouping.TabIndex = 1;
            // 
            // _markerColorCtrl
            // 
            this._markerColorCtrl.Location = new System.Drawing.Point(498, 70);
            this._markerColorCtrl.MarkerColor = System.Drawing.Color.Empty;
            this._markerColorCtrl.Name = "_markerColorCtrl";
            this._markerColorCtrl.Size = new System.Drawing.Size(51, 20);
            this._markerColorCtrl.TabIndex = 0;
            // 
            // _markerStyleCtrl
            // 
            this._markerStyleCtrl.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._markerStyleCtrl.Appearance.Options.UseBackColor = true;
            this._markerStyleCtrl.Location = new System.Drawing.Point(498, 34);
            this._markerStyleCtrl.MarkerStyle = -1;
            this._markerStyleCtrl.Name = "_markerStyleCtrl";
            this._markerStyleCtrl.Size = new System.Drawing.Size(51, 20);
            this._markerStyleCtrl.TabIndex = 1;
            // 
            // GeoSerieDefinitionCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl3);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this._panelUp);
            this.Name = "GeoSerieDefinitionCtrl";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(575, 333);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcLabelsContent)).EndInit();
            this._gcLabelsContent.ResumeLayout(false);
            this._gcLabelsContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._spLabelLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbShowlabels.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._rgLabelsTruncRadio.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._gcListOfObjects)).EndInit();
            this._gcListOfObjects.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._rgDataRowsPresentaion.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._gcMarkerSizeInPixels)).EndInit();
            this._gcMarkerSizeInPixels.ResumeLayout(false);
            this._gcMarkerSizeInPixels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._rgGroupingMethod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._spMarkerMaxSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._spMarkerMinSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._panelUp)).EndInit();
            this._panelUp.ResumeLayout(false);
            this._panelUp.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLoadMarkerFromFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._cbGroupObjects.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._ckShowSerieOnMap.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._txtSerieName.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.GroupControl _gcLabelsContent;
        private DevExpress.XtraEditors.SpinEdit _spLabelLength;
        private DevExpress.XtraEditors.RadioGroup _rgLabelsTruncRadio;
        private SeriesDefinitionControls.SerieDataColumns _ddSerieColumnForLabeling;
        private DevExpress.XtraEditors.LabelControl _lblSerieColumn;
        private DevExpress.XtraEditors.CheckEdit _cbShowlabels;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.GroupControl _gcListOfObjects;
        private DevExpress.XtraEditors.RadioGroup _rgDataRowsPresentaion;
        private DevExpress.XtraEditors.GroupControl _gcMarkerSizeInPixels;
        private DevExpress.XtraEditors.LabelControl _lblMarkerMaxSize;
        private DevExpress.XtraEditors.LabelControl _lblMarkerMinSize;
        private SeriesDefinitionControls.SerieDataColumns _ddSerieColumnForGrouping;
        private DevExpress.XtraEditors.RadioGroup _rgGroupingMethod;
        private DevExpress.XtraEditors.SpinEdit _spMarkerMaxSize;
        private DevExpress.XtraEditors.SpinEdit _spMarkerMinSize;
        private DevExpress.XtraEditors.PanelControl _panelUp;
        private DevExpress.XtraEditors.LabelControl _lblMarkerColor;
        private DevExpress.XtraEditors.LabelControl _lblMarkerStyle;
        private DevExpress.XtraEditors.CheckEdit _cbGroupObjects;
        private DevExpress.XtraEditors.CheckEdit _ckShowSerieOnMap;
        private DevExpress.XtraEditors.LabelControl _lblSerieName;
        private SeriesDefinitionControls.MarkerColorControl _markerColorCtrl;
        private SeriesDefinitionControls.MarkerStyleControl _markerStyleCtrl;
        private DevExpress.XtraEditors.TextEdit _txtSerieName;
        private DevExpress.XtraEditors.CheckEdit cbLoadMarkerFromFile;
        private DevExpress.XtraEditors.ButtonEdit edImportFile;
        private DevExpress.XtraEditors.LabelControl lblMarkerImage;
        private System.Windows.Forms.Integration.ElementHost ehSVG;
        private System.Windows.Forms.Label _lblShowOnlyFirstNCharacters;
        private System.Windows.Forms.Label _lblShowFullText;


    }
}
