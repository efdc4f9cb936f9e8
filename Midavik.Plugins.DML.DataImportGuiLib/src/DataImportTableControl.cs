/*
 * Shows one imported table inside the data import dialog as two grids bound to the same table from
 * the host DataImportGuiManager. gridView1 lists the data, while gridView2 shows only a header row
 * whose filter popups act as pickers that write a choice into each column's ColumnData.ComboSel.
 * The constructor picks one of two layouts from useEditAsName: a radio button with a free name
 * box, or a checkbox with a series combo plus marker settings. It then fills the series names and
 * calls ReloadGrid, which needs the manager's ImportTables and ColDataArr already filled for the
 * table index. Scroll offset and column widths are copied between the two views so each header
 * stays above its data column. The host reads Import, TableName and the marker properties
 * afterwards and may subscribe to ImportChanged, which the control itself raises only from the
 * radio button handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Utils;
using Midavik.Framework.LangTransRes;
using Midavik.Plugins.SeriesDefinitionControls;
using Midavik.Framework.BusinessObjects.Helpers;
using Midavik.Plugins.SeriesDefinitionControls.SVG;

namespace Midavik.Plugins.DML.DataImportGuiLib
{

    /// <summary>
    /// UserControl pro jednu tabulku z importovanych dat v DataImportDlg.
    /// </summary>
    public class DataImportTableControl : DevExpress.XtraEditors.XtraUserControl
    {

        #region Members

        /// <summary>
        /// Fixes the layout for the lifetime of the control: true uses rbImport and edSeriesName
        /// and hides every marker setting, false uses cbImport and cbSeriesName with the marker
        /// controls shown.
        /// </summary>
        bool _bUseEditAsName;
        /// <summary>
        /// Host that supplies ImportTables, ColDataArr and the series names; ColumnData objects
        /// read from it are changed in place when a column mapping is picked.
        /// </summary>
        DataImportGuiManager _diGuiManager;
        /// <summary>
        /// Used as the index into both ImportTables and ColDataArr, so the two lists must line up
        /// table by table.
        /// </summary>
        int _tableIndex;

        #endregion

        #region Events

        /// <summary>
        /// Backing delegate for ImportChanged; null while nobody subscribes.
        /// </summary>
        event EventHandler _importChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Importovat/nenaimportovat tabulku
        /// </summary>
        public bool Import
        {
            get
            {
                // Only the control belonging to the current layout is read; the hidden one keeps
                // its default unchecked state.
                if (_bUseEditAsName)
                    return rbImport.Checked;
                else
                    return cbImport.Checked;
            }
        }

        /// <summary>
        /// Index importovane tabulky
        /// </summary>
        public int TableIndex
        {
            get { return _tableIndex; }
        }

        /// <summary>
        /// Mapovacka pouziva symbol markeru
        /// </summary>
        public int MarkerStyle
        {
            // Read straight from the selector; in edit mode the selector is hidden and keeps the
            // constructor's value 0, just as MarkerColor keeps red.
            get { return markerStyle.MarkerStyle; }
        }

        /// <summary>
        /// Specifikace barvy znacky
        /// </summary>
        public Color MarkerColor
        {
            get { return markerColor.MarkerColor; }
        }

        /// <summary>
        /// Use marker SVG files
        /// </summary>
        public bool UseMarkerFile
        {
            get { return cbLoadMarkerFromFile.Checked; }
        }

        /// <summary>
        /// Holds only the file name without its folder; the file itself lives in the project's
        /// TemplateTmpSymbolsFolder. It is set by a file pick or by loading an existing series
        /// whose marker file exists, and cleared when the chosen series uses a symbol marker.
        /// </summary>
        private string _markerFileName;
        /// <summary>
        /// Name of marker file
        /// </summary>
        public string MarkerFileName
        {
            get { return _markerFileName; }
        } 

        /// <summary>
        /// Nazev, pod kterym se tabulka zobrazi v mapovacce. Pouze pokud je Import = true.
        /// </summary>
        public string TableName
        {
            get 
            {
                // In combo mode the constructor switches the combo to the Standard text edit
                // style, so this may be a name typed by the user that is not in the list.
                if (_bUseEditAsName)
                    return edSeriesName.Text;
                else
                    return cbSeriesName.Text;
            }
        }

        #endregion

        #region Manipulation events

        /// <summary>
        /// Notifikace o zmene u nastaveni importu tabulky
        /// </summary>
        public event EventHandler ImportChanged
        {
            add { _importChanged += value; }
            remove { _importChanged -= value; }
        }

       
        #endregion

        #region Construction, Disposition

        /// <summary>
        /// Vytvori instanci tridy
        /// </summary>
        /// <param name="useEditAsName">Nazev tabulky bude editbox, v opacnem pripade bude comboListEdit</param>
        /// <param name="diGuiManager">Hostitelska instance DataImportGuiManager</param>
        /// <param name="tableindex">Index naimportovane tabulky</param>
        public DataImportTableControl(bool useEditAsName, DataImportGuiManager diGuiManager, int tableindex)
        {
            _tableIndex = tableindex;
            _bUseEditAsName = useEditAsName;
            _diGuiManager = diGuiManager;

            InitializeComponent();

            //
            //// Lokalizace
            //
            this.lblSeriesName.Text = LangTransManager.GetLangTrans(LangTransIds.DmlDataImportDlg_lblSeriesName);
            this.lblLoadMarkerFromFile.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblLoadMarkerFromFile);
            this.lblMarkerStyle.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerStyle);
            this.lblMarkerColor.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerColor);
            this.lblMarkerImage.Text = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_LblMarkerImage);

            // Both variants sit at the same positions in the designer, so exactly one control of
            // each pair is made visible.
            if (_bUseEditAsName)
            {
                this.cbImport.Visible = false;
                this.rbImport.Visible = true;

                this.edSeriesName.Visible = true;
                this.cbSeriesName.Visible = false;
            }
            else
            {
                this.cbImport.Visible = true;
                this.rbImport.Visible = false;

                this.edSeriesName.Visible = false;
                this.cbSeriesName.Visible = true;
                // The designer sets HideTextEditor, which allows picking from the list only;
                // Standard lets the user type a new series name as well.
                this.cbSeriesName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            }

            // Marker style, colour and the marker-file checkbox appear only in combo mode; the
            // defaults set here (style 0, red) replace the designer values and remain unless a
            // matching series overrides them.
            this.lblMarkerStyle.Visible = !_bUseEditAsName;
            this.markerStyle.Visible = !_bUseEditAsName;
            markerStyle.MarkerStyle = 0;

            this.lblMarkerColor.Visible = !_bUseEditAsName;
            this.markerColor.Visible = !_bUseEditAsName;
            markerColor.MarkerColor = Color.Red;

            this.lblLoadMarkerFromFile.Visible = !_bUseEditAsName;
            this.cbLoadMarkerFromFile.Visible = !_bUseEditAsName;
            // The file editor, its label and the SVG preview start hidden and are shown only when
            // a file marker is chosen.
            this.edImportFile.Visible = false;
            this.lblMarkerImage.Visible = false;
            this.ehSVG.Visible = false;

            // Inicializuj SVG Imagy
            SVGImage svgImage = new SVGImage();
            // The preview is an SVGImage hosted in the ElementHost ehSVG; later file picks and
            // series lookups call SetImage on this same instance.
            svgImage.SizeType = SVGImage.eSizeType.SizeToRequestedSize;
            svgImage.Width = 70;
            svgImage.Height = 45;
            ehSVG.Child = svgImage;

            //
            // Enablovani/disablovani
            //
            SetEnabled(Import);

            //
            // Pridej nazvy geosoucasti do comba
            //
            string[] geoSerieLayerNames = _diGuiManager.LoadSeriesNamesByType();

            // SetEnabled has already run with the initial unchecked state, so the name editors and
            // both grids start disabled until import is turned on.
            if (_bUseEditAsName)
            {
                // EditBox s nazvem tabulky. Prednastaveno na prvni nazev serie
                if ((geoSerieLayerNames != null) && (geoSerieLayerNames.Length > 0))
                {
                    this.edSeriesName.Text = geoSerieLayerNames[0];
                }
            }
            else
            {
                // ComboBox s nazvy serii
                this.cbSeriesName.Properties.Items.AddRange(geoSerieLayerNames);
            }

            // Selecting the first entry and applying its stored marker settings makes the marker
            // controls start from that existing series rather than from the defaults above.
            if (!_bUseEditAsName && cbSeriesName.Properties.Items.Count > 0)
            {
                cbSeriesName.SelectedIndex = 0;
                SetMarkerBasedOnSelectedGeoSeries();
            }

            //
            // Naplneni gridu
            //
            this.ReloadGrid();
        }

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

        #endregion

        #region Methods

        /// <summary>
        /// Nastav pozadovany folkus checkboxu/rdioboxu importu
        /// </summary>
        /// <param name="import">When true checux or rabiobox are checked, otherwise a contrario.</param>
        public void SetImport(bool import)
        {
            // The flag stops rbImport_CheckedChanged from raising ImportChanged while the host
            // sets the state itself. SetEnabled is still called afterwards, so the child controls
            // follow the value even when Checked did not change and no event fired.
            _suppressCheckChanged = true;

            if (_bUseEditAsName)
            {
                this.rbImport.Checked = import;
            }
            else
            {
                this.cbImport.Checked = import;
            }

            _suppressCheckChanged = false;
            SetEnabled(import);
        }

        /// <summary>
        /// Nastav activovani/deaktivovani podrizenych prvku
        /// </summary>
        /// <param name="enabled">When true, all subordinate elements will be enabled</param>
        public void SetEnabled(bool enabled)
        {
            // Only the name editors, marker style and colour, and both grids are toggled;
            // cbLoadMarkerFromFile, edImportFile and the SVG preview keep their enabled state.
            edSeriesName.Enabled = enabled;
            cbSeriesName.Enabled = enabled;
            markerStyle.Enabled = enabled;
            markerColor.Enabled = enabled;
            dataOptionsGrid.Enabled = enabled;
            dataImportGrid.Enabled = enabled;
        }

        /// <summary>
        /// Vyvola event o zmene u nastaveni importu tabulky
        /// </summary>
        public void NotifyAboutImportChanged()
        {
            // Raised synchronously to every subscriber with this control as sender; it does
            // nothing when there are no subscribers.
            if (_importChanged != null)
                _importChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Pokud pouzivame RadioButton, nastaveni failsafe stavu pri nactem dialogu
        /// nema spoustet akci.
        /// </summary>
        bool _suppressCheckChanged;

        /// <summary>
        /// Zmena aktivni volby v RadioButton. Nezapomen brzdit zmenami pri initu dat.
        /// </summary>
        private void rbImport_CheckedChanged(object sender, System.EventArgs e)
        {
            // Enabling follows the radio state on every change; the notification is skipped only
            // while SetImport is setting the state.
            SetEnabled(Import);

            if (!_suppressCheckChanged)
                NotifyAboutImportChanged();
        }

        /// <summary>
        /// Zmena aktivni volby v CheckBox.
        /// </summary>
        private void cbImport_CheckedChanged(object sender, System.EventArgs e)
        {
            // Checkbox changes only update enabling and never raise ImportChanged from here.
            SetEnabled(Import);
        }

        // Pouzito v gridView1_PopupMenuShowing pro zobrazeni popup menu
        private DevExpress.Utils.Menu.DXMenuItem GetItemByStringId(DevExpress.Utils.Menu.DXPopupMenu menu, GridStringId id)
        {
            // Items are matched by displayed caption against the active grid localizer, so this
            // returns the first item whose text equals the localized string for id, or null when
            // none does.
            foreach (DevExpress.Utils.Menu.DXMenuItem item in menu.Items)
                if (item.Caption == GridLocalizer.Active.GetLocalizedString(id))
                    return item;
            return null;
        }

        /// <summary>
        /// Rebinds both views to the table at _tableIndex, or to null when there are no tables.
        /// Columns are cleared first so each view builds its columns afresh from the new source.
        /// The index-based loops below rely on this and assume each view has at least as many
        /// columns as the table.
        /// </summary>
        private void ReloadGrid()
        {
            // Vytvor spojeni podle existence dat
            this.dataImportGrid.MainView = this.gridView1;
            this.gridView1.Columns.Clear();

            this.dataImportGrid.DataSource =
                        (_diGuiManager.ImportTables != null && _diGuiManager.ImportTables.Count > 0
                        ? _diGuiManager.ImportTables[_tableIndex] : null);

            this.dataOptionsGrid.MainView = this.gridView2;
            this.gridView2.Columns.Clear();

            // gridView2 is bound to the same table, but the filter set just below compares two
            // unequal constants, so no row ever matches and the view shows only its header row,
            // where each column's mapping is displayed and picked.
            this.dataOptionsGrid.DataSource =
                (_diGuiManager.ImportTables != null && _diGuiManager.ImportTables.Count > 0
                ? _diGuiManager.ImportTables[_tableIndex] : null);

            // Zabran filtrovani gridu
            this.gridView2.ActiveFilterString = "'1' = '2'";

            // Sizing and captions need both the tables and the column data; if either is missing,
            // the grids stay bound with their generated captions and widths.
            if (_diGuiManager.ImportTables == null || _diGuiManager.ImportTables.Count == 0 ||
                _diGuiManager.ColDataArr == null || _diGuiManager.ColDataArr.Count == 0)
                return;


            // colCount comes from the table, not from ColDataArr, so widths and bold headers cover
            // every table column while captions stop at the end of the column data.
            int colCount = _diGuiManager.ImportTables[_tableIndex].Columns.Count;

            // Nastav sirku sloupciku
            for (int i = 0; i < colCount; i++)
            {
                // Every column starts 129 pixels wide in both views so headers line up with the
                // data; sorting is turned off in the header view.
                this.gridView1.Columns[i].Width = 129;
                this.gridView2.Columns[i].Width = 129;
                this.gridView2.Columns[i].OptionsColumn.AllowSort = DefaultBoolean.False;
            }

            // Column 0 is narrower (57) in both views and its header filter is disabled, so no
            // mapping popup is offered for it; its caption is cleared further down.
            this.gridView1.Columns[0].Width = 57;
            this.gridView2.Columns[0].Width = 57;
            this.gridView2.Columns[0].OptionsFilter.AllowFilter = false;

            // Nastav captiony a vyhledej doporucene sloupce
            for (int i = 0; i < colCount; i++)
            {
                // Example: with 5 table columns and 3 ColumnData entries, captions are set for
                // columns 0 to 2 and the loop stops, leaving columns 3 and 4 with their generated
                // captions.
                if (i >= _diGuiManager.ColDataArr[_tableIndex].Count)
                    break;

                ColumnData cd = (ColumnData)_diGuiManager.ColDataArr[_tableIndex][i];
                // The caption is the text stored under the current ComboSel key; a key missing
                // from ComboBoxKeyVals shows the fixed error text instead.
                if (cd.ComboBoxKeyVals.ContainsKey(cd.ComboSel))
                    this.gridView2.Columns[i].Caption = cd.ComboBoxKeyVals[cd.ComboSel].ToString();
                else
                    this.gridView2.Columns[i].Caption = "<<error>>";
            }

            // Nastaveni indexu pro ktere mame obarvovat zahlavi.
            this.gridView2.Columns[0].Caption = "";
            // One bold font derived from column 0's header font is shared by every header cell,
            // and each header is then coloured by its mapping.
            Font f = this.gridView2.Columns[0].AppearanceHeader.GetFont();
            Font bolded = new System.Drawing.Font(f, FontStyle.Bold);
            for (int i = 0; i < colCount; i++)
            {
                this.gridView2.Columns[i].AppearanceHeader.Font = bolded;
                this.SetHeaderTextAttribs(i);
            }
        }

        /* Mapovani datoveho sloupce na mapovaci ud√°lost
         */
        private void SetHeaderTextAttribs(int colNum)
        {
            // Colours a header by its ColumnData: ComboSel 1 or less gives red and anything higher
            // gives green, so ComboSel 0 is red and 3 is green. A column without a ColumnData
            // entry, or a table with no column data at all, is left unchanged.
            if (_diGuiManager.ColDataArr == null || _diGuiManager.ColDataArr.Count == 0)
                return;

            if (colNum < 0 || colNum >= _diGuiManager.ColDataArr[_tableIndex].Count)
                return;

            ColumnData cd = (ColumnData)_diGuiManager.ColDataArr[_tableIndex][colNum];
            if (cd.ComboSel <= 1)
                this.gridView2.Columns[colNum].AppearanceHeader.ForeColor = System.Drawing.Color.Red;
            else
                this.gridView2.Columns[colNum].AppearanceHeader.ForeColor = System.Drawing.Color.Green;
        }

        /* Synchronizace prekreslenim obou gridu
         */
        private void gridView1_LeftCoordChanged(object sender, System.EventArgs e)
        {
            // gridView2 never shows a horizontal scrollbar, so this copy of gridView1's offset is
            // the only thing that scrolls it sideways.
            this.gridView2.LeftCoord = this.gridView1.LeftCoord;
        }
        
        /* Synchronizace sirkou sloupcu v obou gridech
         */
        private void gridView1_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            // The visible index of the resized column is used as an index into the other view's
            // columns. This matches only because both views are built from the same table and
            // column moving is disabled in both.
            int vi = e.Column.VisibleIndex;
            int w = e.Column.Width;
            this.gridView2.Columns[vi].Width = w;
        }
        
        /* Synchronizace sirkou sloupcu v obou gridech
         */
        private void gridView2_ColumnWidthChanged(object sender, DevExpress.XtraGrid.Views.Base.ColumnEventArgs e)
        {
            // Mirror of gridView1_ColumnWidthChanged for resizes made in the header view.
            int vi = e.Column.VisibleIndex;
            int w = e.Column.Width;
            this.gridView1.Columns[vi].Width = w;
        }

        /* Pro ne-sloupce vytvori nove combo boxy
         */
        private void gridView2_ShowFilterPopupListBox(object sender, FilterPopupListBoxEventArgs e)
        {
            // Replaces the standard filter list of a gridView2 header with the mapping choices
            // from that column's ColumnData. The handler is detached before being attached, so it
            // stays registered once even if the grid reuses the same combo box for later popups.
            e.ComboBox.PopupSizeable = false;

            e.ComboBox.SelectedIndexChanged -= ComboBox_SelectedIndexChanged;
            e.ComboBox.SelectedIndexChanged += ComboBox_SelectedIndexChanged;

            // EndUpdate runs in finally so the combo leaves update mode on every early return
            // below, each of which leaves the list empty.
            e.ComboBox.BeginUpdate();

            try
            {
                e.ComboBox.Items.Clear();

                if (_diGuiManager.ColDataArr == null || _diGuiManager.ColDataArr.Count == 0)
                    return;

                int colIdx = e.Column.AbsoluteIndex;
                if (colIdx < 0)
                    return;

                if (colIdx >= _diGuiManager.ColDataArr[_tableIndex].Count)
                    return;

                // And now, fill comboboxes with data
                ColumnData cd = (ColumnData)_diGuiManager.ColDataArr[_tableIndex][colIdx];
                foreach (int key in cd.ComboBoxKeyVals.Keys)
                {
                    string value = cd.ComboBoxKeyVals[key].ToString();
                    
                    // The visible text of the entry is the mapping name;
                    // ComboBox_SelectedIndexChanged reads DisplayText back as the absolute column
                    // index and Value as the mapping key.
                    ColumnFilterInfo cfinfo = new ColumnFilterInfo("", colIdx.ToString(), key, ColumnFilterType.Value);
                    e.ComboBox.Items.Insert(e.ComboBox.Items.Count, new FilterItem(value, cfinfo));
                }
            }
            finally
            {
                e.ComboBox.EndUpdate();
            }

        }
        /// <summary>
        /// Applies a mapping picked from the header popup. Example: choosing the entry for key 5 in
        /// column 2 parses "2" from DisplayText, sets column 2's caption to the entry text, stores
        /// 5 in that ColumnData's ComboSel, and SetHeaderTextAttribs turns the header green because
        /// 5 is above 1.
        /// </summary>
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Base.ColumnFilterPopup.FilterComboBox cb =
                sender as DevExpress.XtraGrid.Views.Base.ColumnFilterPopup.FilterComboBox;
            FilterItem fi = cb.SelectedItem as FilterItem; // retezec v sorted listu
            ColumnFilterInfo cfi = fi.Value as ColumnFilterInfo;    // FilterInfo (sloupec a filterID).
            // sortedIdx and colfIdx are parsed from the same DisplayText, so the caption, the
            // ColumnData entry and the colouring all refer to the same absolute column.
            int sortedIdx = Convert.ToInt32(cfi.DisplayText);       // Ziskej index, ktery uzivatel zmenil

            // A z hodnot v comboboxu si zjistim sloupce, ktere zmenil
            int colfIdx = Convert.ToInt32(((ColumnFilterInfo)((FilterItem)cb.SelectedItem).Value).DisplayText); // ziskej absolutni index

            // Nastav zahlavi gridu
            this.gridView2.Columns[colfIdx].Caption = cb.SelectedItem.ToString();

            // The caption is changed before this check, so without column data only the header
            // text changes.
            if (_diGuiManager.ColDataArr == null || _diGuiManager.ColDataArr.Count == 0)
                return;

            // Nastav data
            ColumnData cd = (ColumnData)_diGuiManager.ColDataArr[_tableIndex][colfIdx];
            cd.ComboSel = Convert.ToInt32(((ColumnFilterInfo)((FilterItem)cb.SelectedItem).Value).Value);

            // A od tud navazuj na standardni obarvovani
            this.SetHeaderTextAttribs(sortedIdx);
        }
        
        /* Hide sorting and column chooser items in the column menu of the first grid
         */
        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Only the column header menu is trimmed; items are found by localized caption through
            // GetItemByStringId and hidden rather than removed, and any item not present is
            // ignored.
            if (e.MenuType == GridMenuType.Column)
            {
                DevExpress.Utils.Menu.DXMenuItem item1;

                item1 = GetItemByStringId(e.Menu, GridStringId.MenuColumnClearSorting);
                if (item1 != null)
                    item1.Visible = false;

                item1 = GetItemByStringId(e.Menu, GridStringId.MenuColumnSortDescending);
                if (item1 != null)
                    item1.Visible = false;

                item1 = GetItemByStringId(e.Menu, GridStringId.MenuColumnColumnCustomization);
                if (item1 != null)
                    item1.Visible = false;
            }
        }

        /// <summary>
        /// Loads the marker settings of the existing series named by the combo text from
        /// AllLayersManager; when no such series exists, the controls keep their current values.
        /// Changing cbLoadMarkerFromFile.Checked also runs its CheckedChanged handler, which sets
        /// the same visibility as the lines after it.
        /// </summary>
        private void SetMarkerBasedOnSelectedGeoSeries()
        {
            PribeTia.Framework.LayerDataLib.XsdImpl.GeoSerieLayerType geoSerie = 
                PribeTia.Framework.LayerDataLib.AllLayersManager.Instance.GetGeoSerieLayer(this.cbSeriesName.Text.ToString());
            if (geoSerie != null)
            {
                this.cbLoadMarkerFromFile.Checked = geoSerie.UseMarkerFile;
                this.edImportFile.Visible = geoSerie.UseMarkerFile;
                this.lblMarkerImage.Visible = geoSerie.UseMarkerFile;
                this.ehSVG.Visible = geoSerie.UseMarkerFile;

                this.lblMarkerStyle.Visible = !geoSerie.UseMarkerFile;
                this.markerStyle.Visible = !geoSerie.UseMarkerFile;
                // Colour is copied for both marker kinds; the style is copied only for symbol
                // markers and reset to 0 for file markers.
                markerColor.MarkerColor = geoSerie.MarkerColor.GetColor();
                if (!geoSerie.UseMarkerFile)
                {
                    markerStyle.MarkerStyle = geoSerie.MarkerStyle;
                    this.edImportFile.Text = null;
                    _markerFileName = null;
                }
                else
                {
                    markerStyle.MarkerStyle = 0;
                    // The stored name is resolved against the project's TemplateTmpSymbolsFolder.
                    // Only if that file exists is _markerFileName updated and the preview loaded;
                    // otherwise the editor shows the path while _markerFileName keeps its previous
                    // value.
                    this.edImportFile.Text = System.IO.Path.Combine(
                        ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder,
                        geoSerie.MarkerFileName);
                    if (!String.IsNullOrEmpty(this.edImportFile.Text))
                    {
                        System.IO.FileInfo fileInfo = new System.IO.FileInfo(this.edImportFile.Text);
                        if (fileInfo.Exists)
                        {
                            _markerFileName = fileInfo.Name;
                            SVGImage svgImage = ehSVG.Child as SVGImage;
                            if (svgImage != null)
                                svgImage.SetImage(System.IO.Path.Combine(
                                    ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder,
                                    _markerFileName));
                        }
                    }
                }
            }
        }

        private void cbSeriesName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit mode never shows the combo, so selection changes are ignored there.
            if (!_bUseEditAsName)
                SetMarkerBasedOnSelectedGeoSeries();
        }

        private void cbLoadMarkerFromFile_CheckedChanged(object sender, EventArgs e)
        {
            // Shows either the symbol style selector or the file editor, label and SVG preview,
            // depending on the checkbox; the colour selector stays visible either way.
            this.lblMarkerStyle.Visible = !cbLoadMarkerFromFile.Checked;
            this.markerStyle.Visible = !cbLoadMarkerFromFile.Checked;
            this.edImportFile.Visible = cbLoadMarkerFromFile.Checked;
            this.lblMarkerImage.Visible = cbLoadMarkerFromFile.Checked;
            this.ehSVG.Visible = cbLoadMarkerFromFile.Checked;
        }

        private void edImportFile_ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Cancelling the dialog leaves the editor text, _markerFileName and the preview
            // unchanged.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Title = ofd.Title = LangTransManager.GetLangTrans(LangTransIds.GeoSeries_OpenFile_SVG);
            ofd.Filter = "Scalable Vector Graphics files (*.svg)|*.svg";
            ofd.FilterIndex = 1;
            ofd.RestoreDirectory = true;
            if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            string srcPath = ofd.FileName;

            // Copy SVG Symbol to Tmp folder
            System.IO.FileInfo fi = new System.IO.FileInfo(srcPath);
            // The chosen SVG is copied into the project's TemplateTmpSymbolsFolder under a new
            // GUID name with an .svg extension, so picks of files with the same name get separate
            // copies. The editor shows the full path of the copy while MarkerFileName gets only
            // the copy's name.
            fi = fi.CopyTo(System.IO.Path.Combine(
                                ApplicationState.Instance.CurrentWorkingProjectInfo.TemplateTmpSymbolsFolder,
                                String.Format("{0}.svg", Guid.NewGuid())));
            edImportFile.Text = fi.FullName;
            _markerFileName = fi.Name;

            // Load SVG Symbol to marker control
            SVGImage svgImage = ehSVG.Child as SVGImage;
            if (svgImage != null)
                svgImage.SetImage(fi.FullName);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components; Dispose releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblImport;
        private System.Windows.Forms.CheckBox cbImport;
        private System.Windows.Forms.RadioButton rbImport;
        private DevExpress.XtraEditors.TextEdit edSeriesName;
        private DevExpress.XtraEditors.ComboBoxEdit cbSeriesName;
        private DevExpress.XtraEditors.LabelControl lblSeriesName;
        private Midavik.Plugins.SeriesDefinitionControls.MarkerStyleControl markerStyle;
        private DevExpress.XtraEditors.LabelControl lblMarkerStyle;
        private Midavik.Plugins.SeriesDefinitionControls.MarkerColorControl markerColor;
        private DevExpress.XtraEditors.LabelControl lblMarkerColor;
        /// <summary>
        /// Header strip whose view gridView2 shows no rows and hosts the mapping popups.
        /// </summary>
        private DevExpress.XtraGrid.GridControl dataOptionsGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        /// <summary>
        /// Main data grid whose view gridView1 drives scrolling and column widths in gridView2.
        /// </summary>
        private DevExpress.XtraGrid.GridControl dataImportGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraEditors.LabelControl lblLoadMarkerFromFile;
        private System.Windows.Forms.CheckBox cbLoadMarkerFromFile;
        private DevExpress.XtraEditors.ButtonEdit edImportFile;
        private System.Windows.Forms.Integration.ElementHost ehSVG;
        private DevExpress.XtraEditors.LabelControl lblMarkerImage;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblImport = new System.Windows.Forms.Label();
            this.cbImport = new System.Windows.Forms.CheckBox();
            this.rbImport = new System.Windows.Forms.RadioButton();
            this.edSeriesName = new DevExpress.XtraEditors.TextEdit();
            this.cbSeriesName = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblSeriesName = new DevExpress.XtraEditors.LabelControl();
            this.markerStyle = new Midavik.Plugins.SeriesDefinitionControls.MarkerStyleControl();
            this.lblMarkerStyle = new DevExpress.XtraEditors.LabelControl();
            this.markerColor = new Midavik.Plugins.SeriesDefinitionControls.MarkerColorControl();
            this.lblMarkerColor = new DevExpress.XtraEditors.LabelControl();
            this.dataOptionsGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.dataImportGrid = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.lblLoadMarkerFromFile = new DevExpress.XtraEditors.LabelControl();
            this.cbLoadMarkerFromFile = new System.Windows.Forms.CheckBox();
            this.edImportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.ehSVG = new System.Windows.Forms.Integration.ElementHost();
            this.lblMarkerImage = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.edSeriesName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSeriesName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOptionsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataImportGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblImport
            // 
            this.lblImport.AutoSize = true;
            this.lblImport.Location = new System.Drawing.Point(22, 3);
            this.lblImport.Name = "lblImport";
            this.lblImport.Size = new System.Drawing.Size(39, 13);
            this.lblImport.TabIndex = 0;
            this.lblImport.Text = "Import";
            // 
            // cbImport
            // 
            this.cbImport.Location = new System.Drawing.Point(4, 2);
            this.cbImport.Name = "cbImport";
            this.cbImport.Size = new System.Drawing.Size(15, 17);
            this.cbImport.TabIndex = 1;
            this.cbImport.UseVisualStyleBackColor = true;
            this.cbImport.CheckedChanged += new System.EventHandler(this.cbImport_CheckedChanged);
            // 
            // rbImport
            // 
            this.rbImport.Location = new System.Drawing.Point(4, 1);
            this.rbImport.Name = "rbImport";
            this.rbImport.Size = new System.Drawing.Size(15, 17);
            this.rbImport.TabIndex = 2;
            this.rbImport.TabStop = true;
            this.rbImport.UseVisualStyleBackColor = true;
            this.rbImport.CheckedChanged += new System.EventHandler(this.rbImport_CheckedChanged);
            // 
            // edSeriesName
            // 
            this.edSeriesName.Enabled = false;
            this.edSeriesName.Location = new System.Drawing.Point(171, 0);
            this.edSeriesName.Name = "edSeriesName";
            this.edSeriesName.Size = new System.Drawing.Size(194, 20);
            this.edSeriesName.TabIndex = 16;
            this.edSeriesName.Visible = false;
            // 
            // cbSeriesName
            // 
            this.cbSeriesName.Enabled = false;
            this.cbSeriesName.Location = new System.Drawing.Point(171, 0);
            this.cbSeriesName.Name = "cbSeriesName";
            this.cbSeriesName.Properties.AutoComplete = false;
            this.cbSeriesName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbSeriesName.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.cbSeriesName.Size = new System.Drawing.Size(194, 20);
            this.cbSeriesName.TabIndex = 15;
            this.cbSeriesName.Visible = false;
            this.cbSeriesName.SelectedIndexChanged += new System.EventHandler(this.cbSeriesName_SelectedIndexChanged);
            // 
            // lblSeriesName
            // 
            this.lblSeriesName.Location = new System.Drawing.Point(82, 3);
            this.lblSeriesName.Name = "lblSeriesName";
            this.lblSeriesName.Size = new System.Drawing.Size(83, 13);
            this.lblSeriesName.TabIndex = 14;
            this.lblSeriesName.Text = "Data series name";
            // 
            // markerStyle
            // 
            this.markerStyle.Appearance.BackColor = System.Drawing.Color.FromArgb(128, 255, 255);
            this.markerStyle.Appearance.Options.UseBackColor = true;
            this.markerStyle.Location = new System.Drawing.Point(509, 25);
            this.markerStyle.MarkerStyle = -1;
            this.markerStyle.Name = "markerStyle";
            this.markerStyle.Size = new System.Drawing.Size(42, 20);
            this.markerStyle.TabIndex = 21;
            // 
            // lblMarkerStyle
            // 
            this.lblMarkerStyle.Location = new System.Drawing.Point(422, 29);
            this.lblMarkerStyle.Name = "lblMarkerStyle";
            this.lblMarkerStyle.Size = new System.Drawing.Size(59, 13);
            this.lblMarkerStyle.TabIndex = 20;
            this.lblMarkerStyle.Text = "Marker style";
            // 
            // markerColor
            // 
            this.markerColor.Location = new System.Drawing.Point(641, 25);
            this.markerColor.MarkerColor = System.Drawing.Color.Empty;
            this.markerColor.Name = "markerColor";
            this.markerColor.Size = new System.Drawing.Size(51, 20);
            this.markerColor.TabIndex = 23;
            // 
            // lblMarkerColor
            // 
            this.lblMarkerColor.Location = new System.Drawing.Point(560, 29);
            this.lblMarkerColor.Name = "lblMarkerColor";
            this.lblMarkerColor.Size = new System.Drawing.Size(59, 13);
            this.lblMarkerColor.TabIndex = 22;
            this.lblMarkerColor.Text = "Marker color";
            // 
            // dataOptionsGrid
            // 
            this.dataOptionsGrid.Location = new System.Drawing.Point(1, 58);
            this.dataOptionsGrid.MainView = this.gridView2;
            this.dataOptionsGrid.Name = "dataOptionsGrid";
            this.dataOptionsGrid.Size = new System.Drawing.Size(692, 28);
            this.dataOptionsGrid.TabIndex = 27;
            this.dataOptionsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // gridView2
            // 
            this.gridView2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.gridView2.ColumnPanelRowHeight = 26;
            this.gridView2.GridControl = this.dataOptionsGrid;
            this.gridView2.HorzScrollStep = 1;
            this.gridView2.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsBehavior.Editable = false;
            this.gridView2.OptionsCustomization.AllowColumnMoving = false;
            this.gridView2.OptionsMenu.EnableColumnMenu = false;
            this.gridView2.OptionsMenu.EnableFooterMenu = false;
            this.gridView2.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView2.OptionsView.ColumnAutoWidth = false;
            this.gridView2.OptionsView.HeaderFilterButtonShowMode = DevExpress.XtraEditors.Controls.FilterButtonShowMode.SmartTag;
            this.gridView2.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridView2.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.gridView2.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(this.gridView2_ColumnWidthChanged);
            this.gridView2.ShowFilterPopupListBox += new DevExpress.XtraGrid.Views.Grid.FilterPopupListBoxEventHandler(this.gridView2_ShowFilterPopupListBox);
            // 
            // dataImportGrid
            // 
            this.dataImportGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.dataImportGrid.Location = new System.Drawing.Point(1, 83);
            this.dataImportGrid.MainView = this.gridView1;
            this.dataImportGrid.Name = "dataImportGrid";
            this.dataImportGrid.Size = new System.Drawing.Size(692, 334);
            this.dataImportGrid.TabIndex = 26;
            this.dataImportGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.gridView1.GridControl = this.dataImportGrid;
            this.gridView1.HorzScrollStep = 5;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsMenu.EnableGroupPanelMenu = false;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.VertScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Always;
            this.gridView1.LeftCoordChanged += new System.EventHandler(this.gridView1_LeftCoordChanged);
            this.gridView1.ColumnWidthChanged += new DevExpress.XtraGrid.Views.Base.ColumnEventHandler(this.gridView1_ColumnWidthChanged);
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            // 
            // lblLoadMarkerFromFile
            // 
            this.lblLoadMarkerFromFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLoadMarkerFromFile.Location = new System.Drawing.Point(25, 29);
            this.lblLoadMarkerFromFile.Name = "lblLoadMarkerFromFile";
            this.lblLoadMarkerFromFile.Size = new System.Drawing.Size(101, 13);
            this.lblLoadMarkerFromFile.TabIndex = 28;
            this.lblLoadMarkerFromFile.Text = "Load marker from file";
            // 
            // cbLoadMarkerFromFile
            // 
            this.cbLoadMarkerFromFile.Location = new System.Drawing.Point(4, 28);
            this.cbLoadMarkerFromFile.Name = "cbLoadMarkerFromFile";
            this.cbLoadMarkerFromFile.Size = new System.Drawing.Size(15, 17);
            this.cbLoadMarkerFromFile.TabIndex = 29;
            this.cbLoadMarkerFromFile.UseVisualStyleBackColor = true;
            this.cbLoadMarkerFromFile.CheckedChanged += new System.EventHandler(this.cbLoadMarkerFromFile_CheckedChanged);
            // 
            // edImportFile
            // 
            this.edImportFile.Location = new System.Drawing.Point(171, 25);
            this.edImportFile.Name = "edImportFile";
            this.edImportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edImportFile.Size = new System.Drawing.Size(194, 20);
            this.edImportFile.TabIndex = 30;
            this.edImportFile.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.edImportFile_ButtonPressed);
            // 
            // ehSVG
            // 
            this.ehSVG.Location = new System.Drawing.Point(509, 0);
            this.ehSVG.Name = "ehSVG";
            this.ehSVG.Size = new System.Drawing.Size(45, 45);
            this.ehSVG.TabIndex = 31;
            this.ehSVG.Child = null;
            // 
            // lblMarkerImage
            // 
            this.lblMarkerImage.Location = new System.Drawing.Point(419, 29);
            this.lblMarkerImage.Name = "lblMarkerImage";
            this.lblMarkerImage.Size = new System.Drawing.Size(64, 13);
            this.lblMarkerImage.TabIndex = 32;
            this.lblMarkerImage.Text = "Marker image";
            // 
            // DataImportTableControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMarkerImage);
            this.Controls.Add(this.ehSVG);
            this.Controls.Add(this.edImportFile);
            this.Controls.Add(this.cbLoadMarkerFromFile);
            this.Controls.Add(this.lblLoadMarkerFromFile);
            this.Controls.Add(this.dataOptionsGrid);
            this.Controls.Add(this.dataImportGrid);
            this.Controls.Add(this.markerColor);
            this.Controls.Add(this.lblMarkerColor);
            this.Controls.Add(this.markerStyle);
            this.Controls.Add(this.lblMarkerStyle);
            this.Controls.Add(this.edSeriesName);
            this.Controls.Add(this.cbSeriesName);
            this.Controls.Add(this.lblSeriesName);
            this.Controls.Add(this.rbImport);
            this.Controls.Add(this.cbImport);
            this.Controls.Add(this.lblImport);
            this.Name = "DataImportTableControl";
            this.Size = new System.Drawing.Size(695, 420);
            ((System.ComponentModel.ISupportInitialize)(this.edSeriesName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbSeriesName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataOptionsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataImportGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edImportFile.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }

}
