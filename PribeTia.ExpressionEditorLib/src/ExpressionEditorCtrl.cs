/*
 * A DevExpress user control for editing formulas in a visible RichTextBox, with syntax colouring,
 * a completion popup and error reporting. Each text change restarts a 2.5 s one-shot timer and
 * runs a lenient Compile. Compile tokenises the text through ExpressionExecutor, writes coloured
 * tokens into a hidden RichTextBox, then copies its Rtf back. While it does so, _ignoreTextChanged
 * blocks re-entry. The completion popup is filled by DrawDictinaryControl from three regexes tried
 * in order on the text before the caret, and HandleSelectedItem splices the chosen name in. When
 * the timer fires with the popup hidden, a strict Compile updates ErrorMessage and the tooltip.
 * ReloadSerieInfo must run again whenever series change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using PribeTia.ExpressionHandlerLib.ExpressionExceptions;
using PribeTia.ExpressionHandlerLib;
using PribeTia.ExpressionDataLib;
using PribeTia.ExpressionHandlerLib.TokensHandlers;

namespace PribeTia.ExpressionEditorLib
{
    public partial class ExpressionEditorCtrl : XtraUserControl
    {
        /// <summary>
        /// Names offered when the text before the caret ends in letters; every entry is added with
        /// image index 0, the same index used for the "function" placeholder.
        /// </summary>
        private string[] _functions = new[] { "sum", "avg", "count", "min", "max" };

        /// <summary>
        /// Series name to field names, rebuilt by ReloadSerieInfo with a case-insensitive comparer,
        /// so lookups match a series whatever case the user typed.
        /// </summary>
        private Dictionary<string, string[]> _serie2field;
        /// <summary>
        /// Matches an unclosed field reference at the end of the text before the caret. For
        /// example, "sum([Sales].[Am" gives FIELDSERIE "Sales" and FIELDPREFIX "Am". With
        /// Multiline, $ can also match before a line break.
        /// </summary>
        private Regex _dictionaryFindFields = new Regex(
              @"\[(?<FIELDSERIE>[^\]]*)\]\.\[(?<FIELDPREFIX>[^\]]*)$", RegexOptions.Multiline);
        /// <summary>
        /// Matches an unclosed "[" at the end. "[Sales].[Am" would match here too, with prefix
        /// "Am", so callers must try the field regex first or a field would be treated as a series.
        /// </summary>
        private Regex _dictionaryFindSeries = new Regex(
              @"\[(?<FIELDPREFIX>[^\]]*)$");
        /// <summary>
        /// Alternation lets a trailing digit plus e/E, such as "2e", match with an empty
        /// FIELDPREFIX, which callers reject by its length, so an exponent does not open the
        /// function list. "1+su" gives "su".
        /// </summary>
        private Regex _dictionaryFunctions = new Regex(
              @"((\d[eE])|(?<FIELDPREFIX>[A-Za-z]+))$");

        /// <summary>
        /// True while Compile rewrites the visible box, so the TextChanged events caused by setting
        /// Rtf do not start another compile.
        /// </summary>
        private bool _ignoreTextChanged = false;

        /// <summary>
        /// Message from the last Compile; empty means none was reported.
        /// </summary>
        private string _errorMessage = String.Empty;

        /// <summary>
        /// Reads and writes the visible box directly; setting it raises TextChanged and so
        /// recolours the text and redraws the popup.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.richTextBoxUserEdit.Text;
            }
            set
            {
                this.richTextBoxUserEdit.Text = value;
            }
        }

        /// <summary>
        /// Inserts at the caret, not at the end. For example, with "a+b" and the caret at 2,
        /// inserting "x" gives "a+xb" with the caret at 3. Setting Text triggers the TextChanged
        /// compile before the caret is moved.
        /// </summary>
        public void AppendText(string text)
        {
            this.richTextBoxUserEdit.Focus();
            int pos = this.richTextBoxUserEdit.SelectionStart;
            this.richTextBoxUserEdit.Text = this.richTextBoxUserEdit.Text.Insert(pos, text);
            this.richTextBoxUserEdit.SelectionStart = pos + text.Length;
        }

        /// <summary>
        /// Call this every time you edit current expression table or does necessary updates to series
        /// execute this to have current info on series field available for this editor
        /// </summary>
        public void ReloadSerieInfo()
        {
            // A new dictionary each call, so removed series disappear. Add throws if two series
            // names are equal when case is ignored.
            _serie2field = new Dictionary<string, string[]>(StringComparer.InvariantCultureIgnoreCase);
            foreach (string serieName in SeriesManager.Instance.CurrentSeriesCollection.GetSeriesNames())
            {
                _serie2field.Add(serieName, SeriesManager.Instance.CurrentSeriesCollection.GetSerieByName(serieName).GetFieldNames());
            }
        }

        /// <summary>
        /// Returns the dictionary instance itself, which a later ReloadSerieInfo replaces rather
        /// than updates.
        /// </summary>
        public Dictionary<string, string[]> GetSeriesDictionary()
        {
            return _serie2field;
        }

        #region ctor

        /// <summary>
        /// InitializeComponent must come first because every later step uses its controls.
        /// ReloadSerieInfo runs here, so SeriesManager.Instance must already be usable when the
        /// control is created. With empty text no regex matches, so the popup stays hidden.
        /// </summary>
        public ExpressionEditorCtrl()
        {
            InitializeComponent();

            PrepareValidTokenList();
            richTextBoxHiddenEdit.Hide();
            richTextBoxUserEdit.Dock = DockStyle.Fill;
            ReloadSerieInfo();
            DrawDictinaryControl();
        }

        /// <summary>
        /// Placeholder entries whose image indices (function 0, field 1, serie 2) are the ones
        /// ShowDictionary uses for each kind; ShowDictionary clears them on first use.
        /// </summary>
        private void PrepareValidTokenList()
        {
            this.tokensDictionaryControl.SuspendLayout();
            this.tokensDictionaryControl.Items.Clear();
            this.tokensDictionaryControl.Items.Add(new DevExpress.XtraEditors.Controls.ImageListBoxItem("function", 0));
            this.tokensDictionaryControl.Items.Add(new DevExpress.XtraEditors.Controls.ImageListBoxItem("serie", 2));
            this.tokensDictionaryControl.Items.Add(new DevExpress.XtraEditors.Controls.ImageListBoxItem("field", 1));
            this.tokensDictionaryControl.ResumeLayout(true);
        }
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (DesignMode)
            {
                return;
            }
        }

        /// <summary>
        /// Turning the timer off and on restarts its 2.5 s countdown, so the strict compile waits
        /// for a pause in typing. The immediate compile here is lenient and leaves the tooltip
        /// alone. Clearing the tooltip while the popup shows keeps it from covering the list.
        /// </summary>
        private void richTextBoxUserEdit_TextChanged(object sender, EventArgs e)
        {
            if (_ignoreTextChanged)
            {
                return;
            }

            timer1.Enabled = false;
            timer1.Enabled = true;
            Compile(false, true);
            DrawDictinaryControl();
            if (this.tokensDictionaryControl.Visible)
            {
                errorTooltip.SetToolTip(richTextBoxUserEdit, string.Empty);
            }
        }

        /// <summary>
        /// Hides the popup first; only ShowDictionary shows it again, and only when a regex matches
        /// and the list has a suitable entry.
        /// </summary>
        private void DrawDictinaryControl()
        {
            int pos = richTextBoxUserEdit.SelectionStart;
            this.tokensDictionaryControl.Hide();
            Point p = richTextBoxUserEdit.GetPositionFromCharIndex(pos);
            // Places the popup 24 px below the caret character and 16 px to its left, unless the
            // caret is within 16 px of the left edge.
            p.Y += 24;
            if (p.X > 16)
            {
                p.X -= 16;
            }
            this.tokensDictionaryControl.Location = p;
            // Only the text before the caret is tested, so text after the caret never affects
            // which list is shown.
            string editceUpToCursor = this.richTextBoxUserEdit.Text.Substring(0, pos);
            // [serie].[PARTIAL_FIELD
            Match  m = _dictionaryFindFields.Match(editceUpToCursor);
            if ( m.Success)
            {
                string fieldPrefix = m.Result("${FIELDPREFIX}");
                string serieName = m.Result("${FIELDSERIE}");
                ShowDictionary(false, serieName, fieldPrefix);

                return;
            }
            // [PARTIAL_SERIE

            m = _dictionaryFindSeries.Match(editceUpToCursor);
            if ( m.Success)
            {
                string serieName = m.Result("${FIELDPREFIX}");
                ShowDictionary(false, String.Empty, serieName);

                return;
            }
            // PARTIAL_FUNCTION or number[eE] (partial operator)
            m = _dictionaryFunctions.Match(editceUpToCursor);
            // The length check rejects the digit-exponent branch of the regex, whose group is
            // empty.
            if ( m.Success && m.Result("${FIELDPREFIX}").Length > 0)
            {
                string functionPrefix = m.Result("${FIELDPREFIX}");
                ShowDictionary(true, String.Empty, functionPrefix);
            }
        }

        /// <summary>
        /// modify the dictionary contents to show current series list or fields (of current serie) or functions
        /// </summary>
        /// <param name="showFunctions"></param>
        /// <param name="serieName"></param>
        /// <param name="fieldPrefix"></param>
        private void ShowDictionary(bool showFunctions, string serieName, string fieldPrefix)
        {
            // Lowering the series name does not change the lookup, since _serie2field ignores
            // case.
            serieName = serieName.ToLower();
            fieldPrefix = fieldPrefix.ToLower();

            this.tokensDictionaryControl.SuspendLayout();
            // BeginUpdate/EndUpdate batch the clear and refill into one redraw.
            this.tokensDictionaryControl.Items.BeginUpdate();
            this.tokensDictionaryControl.Items.Clear();
            // With no series name, either functions or all series are listed. With a series name,
            // its fields are listed, and an unknown series leaves the list empty and the popup
            // hidden.
            if (String.IsNullOrEmpty(serieName))
            {
                if (showFunctions)
                {
                    foreach (string function in _functions)
                    {
                        this.tokensDictionaryControl.Items.Add(
                            new DevExpress.XtraEditors.Controls.ImageListBoxItem(function, 0));
                    }
                }
                else
                {
                    foreach (string serie in _serie2field.Keys)
                    {
                        this.tokensDictionaryControl.Items.Add(
                        new DevExpress.XtraEditors.Controls.ImageListBoxItem(serie, 2));
                    }
                }
            }
            else
            {
                if (_serie2field.ContainsKey(serieName))
                {
                    foreach (string field in _serie2field[serieName])
                    {
                        this.tokensDictionaryControl.Items.Add(
                            new DevExpress.XtraEditors.Controls.ImageListBoxItem(field, 1));
                    }
                }
            }
            // Selection falls back in order: the first item, then an exact match of the prefix,
            // then the first item starting with it.
            if (this.tokensDictionaryControl.Items.Count > 0)
            {
                this.tokensDictionaryControl.SelectedIndex = 0;
            }
            int exactIndex = this.tokensDictionaryControl.FindStringExact(fieldPrefix);
            if (exactIndex < 0)
                exactIndex = this.tokensDictionaryControl.FindString(fieldPrefix);
            if (exactIndex >= 0)
            {
                this.tokensDictionaryControl.SelectedIndex = exactIndex;
            }
            this.tokensDictionaryControl.Items.EndUpdate();
            this.tokensDictionaryControl.ResumeLayout(true);
            // The popup shows only if something matched or no prefix was typed. Typing "[" lists
            // all series; "[zz" with no matching series keeps it hidden.
            if (this.tokensDictionaryControl.Items.Count > 0 && (exactIndex >= 0 || String.IsNullOrEmpty(fieldPrefix)))
            {
                this.tokensDictionaryControl.Show();
            }
        }

        private void richTextBoxUserEdit_KeyDown(object sender, KeyEventArgs e)
        {
            // && binds tighter than ||, so Escape is always consumed while Enter, Up and Down are
            // taken only when the popup is visible. Handled stops Enter adding a line break and
            // the arrows moving the caret while the list is in use.
            if (e.KeyCode == Keys.Escape || (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down || e.KeyCode == Keys.Up) && tokensDictionaryControl.Visible)
            {
                e.Handled = true;
                if (e.KeyCode == Keys.Escape)
                {
                    this.tokensDictionaryControl.Hide();
                }
                else if (e.KeyCode == Keys.Up && this.tokensDictionaryControl.SelectedIndex > 0)
                {
                    this.tokensDictionaryControl.SelectedIndex--;
                }
                else if (e.KeyCode == Keys.Down && this.tokensDictionaryControl.SelectedIndex < this.tokensDictionaryControl.Items.Count - 1)
                {
                    this.tokensDictionaryControl.SelectedIndex++;
                }
                else if (e.KeyCode == Keys.Enter)
                {
                    HandleSelectedItem();
                }
            }
            else
            {
                // KeyDown comes before the key changes text or caret, so this redraw uses the
                // state from before the keystroke; TextChanged redraws again after typing.
                DrawDictinaryControl();
            }
        }

        private void HandleSelectedItem()
        {

            // Works on whichever item is selected, so Enter with the default first item inserts
            // that item.
            DevExpress.XtraEditors.Controls.ImageListBoxItem item = this.tokensDictionaryControl.SelectedItem as DevExpress.XtraEditors.Controls.ImageListBoxItem;
            if (item == null)
            {
                return;
            }

            int pos = richTextBoxUserEdit.SelectionStart;
            // The context is found again with the same regex order as DrawDictinaryControl, so the
            // splice matches the list that was shown.
            string editceUpToCursor = pos == 0 ? string.Empty : this.richTextBoxUserEdit.Text.Substring(0, pos);

            Match m = _dictionaryFindFields.Match(editceUpToCursor);
            if (m.Success)
            {
                string fieldPrefix = m.Result("${FIELDPREFIX}");
                string serieName = m.Result("${FIELDSERIE}");

                //replace current partial field with the selected item, add closing "]", set cursor position after "]"
                string textBeforeField;
                string textAferField = this.richTextBoxUserEdit.Text.Substring(pos);
                if (fieldPrefix.Length > pos)
                {
                    textBeforeField = string.Empty;
                }
                else
                {
                    textBeforeField = this.richTextBoxUserEdit.Text.Substring(0, pos - fieldPrefix.Length);
                }
                // Example: "[Sales].[Am+1" with the caret at 11 and item "Amount" keeps
                // "[Sales].[" and "+1", giving "[Sales].[Amount]+1". The caret goes to 9+6+1=16,
                // just after "]".
                this.richTextBoxUserEdit.Text = textBeforeField + item.Value + "]" + textAferField;
                this.richTextBoxUserEdit.SelectionStart = textBeforeField.Length + item.Value.ToString().Length + 1;
            }
            else
            {
                m = _dictionaryFindSeries.Match(editceUpToCursor);
                if (m.Success)
                {
                    string fieldPrefix = m.Result("${FIELDPREFIX}");

                    //replace current partial serie name with the selected item, add closing and opening "]", set cursor position after "["
                    string textBeforeSeries;
                    string textAferSeries = this.richTextBoxUserEdit.Text.Substring(pos);
                    if (fieldPrefix.Length > pos)
                    {
                        textBeforeSeries = string.Empty;
                    }
                    else
                    {
                        textBeforeSeries = this.richTextBoxUserEdit.Text.Substring(0, pos - fieldPrefix.Length);
                    }

                    // Example: "[Sa" with the caret at 3 and item "Sales" gives "[Sales].[" with
                    // the caret at 1+5+3=9. The following DrawDictinaryControl then matches the
                    // field regex with an empty prefix and opens that series' field list at once.
                    this.richTextBoxUserEdit.Text = textBeforeSeries + item.Value + "].[" + textAferSeries;
                    this.richTextBoxUserEdit.SelectionStart = textBeforeSeries.Length + item.Value.ToString().Length + 3;

                    DrawDictinaryControl();
                }
                else
                {
                    m = _dictionaryFunctions.Match(editceUpToCursor);
                    if (m.Success && m.Result("${FIELDPREFIX}").Length > 0)
                    {
                        string functionPrefix = m.Result("${FIELDPREFIX}");

                        //replace current partial function name with the selected item, add opening "(", set cursor position after "("
                        string textBeforeFunction;
                        string textAferFunction = this.richTextBoxUserEdit.Text.Substring(pos);
                        if (functionPrefix.Length > pos)
                        {
                            textBeforeFunction = string.Empty;
                        }
                        else
                        {
                            textBeforeFunction = this.richTextBoxUserEdit.Text.Substring(0, pos - functionPrefix.Length);
                        }
                        // Example: "1+su" with the caret at 4 and item "sum" gives "1+sum(" with
                        // the caret at 2+3+1=6, inside the parenthesis.
                        this.richTextBoxUserEdit.Text = textBeforeFunction + item.Value + "(" + textAferFunction;
                        this.richTextBoxUserEdit.SelectionStart = textBeforeFunction.Length + item.Value.ToString().Length + 1;
                    }
                }

            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            // Only Compile can set it, and the event fires only when the value changes. Compile
            // resets it to "" first, so one error can raise the event twice.
            private set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    if (ErrorMessageChanged != null)
                    {
                        ErrorMessageChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler ErrorMessageChanged;

        /// <summary>
        /// Returns true only when ignoreErrors is false and Validate returned without throwing.
        /// Lenient mode, empty text and every error path return false. Empty text returns before
        /// ErrorMessage is reset or the text recoloured, so the previous message remains.
        /// </summary>
        public bool Compile(bool moveCursorToError, bool ignoreErrors)
        {
            bool ret = true;
            string originalText = richTextBoxUserEdit.Text;
            if (String.IsNullOrEmpty(originalText))
            {
                return false;
            }
            ErrorMessage = "";
            int? posError = null;
            try
            {
                int selectionPos;
                try
                {
                    this.richTextBoxUserEdit.SuspendLayout();
                    this.richTextBoxHiddenEdit.SuspendLayout();

                    _ignoreTextChanged = true;
                    this.richTextBoxHiddenEdit.Clear();
                    try
                    {
                        // Any exception from here on, including the rethrows below, lands in the
                        // catch at the end of this inner try, which paints the whole text red. The
                        // outer catches with message boxes only see failures outside it, such as
                        // in the finally block.
                        ExpressionExecutor expressionExecutor = ExpressionExecutor.CompileExpression(this.Text, ignoreErrors);
                        if (ignoreErrors == false)
                        {
                            try
                            {
                                expressionExecutor.Validate();
                                // Here ret false means success, since the method returns !ret.
                                ret = false;
                            } catch (ExpressionBaseException ex)
                            {
                                // check if there is a hight-level error
                                bool hasHighLevelError = false;
                                // If any token was marked invalid, the first one's message is
                                // reported and colouring continues so the bad token can be shown
                                // in red. If none was, the exception is rethrown and the whole
                                // text is painted red.
                                foreach (TokenInfo token in expressionExecutor.GetTokens())
                                {
                                    if (token.IsValid == false)
                                    {
                                        hasHighLevelError = true;
                                        ErrorMessage = token.ErrorMessage;
                                        break;
                                    }
                                }
                                if (hasHighLevelError == false)
                                {
                                    throw;
                                }
                            } catch (Exception IEx)
                            {
                                // check if there is a hight-level error
                                bool hasHighLevelError = false;
                                foreach (TokenInfo token in expressionExecutor.GetTokens())
                                {
                                    if (token.IsValid == false)
                                    {
                                        hasHighLevelError = true;
                                        ErrorMessage = token.ErrorMessage;
                                        break;
                                    }
                                }
                                if (hasHighLevelError == false)
                                {
                                    throw;
                                }
                            }
                        }
                        foreach (TokenInfo token in expressionExecutor.GetTokens())
                        {

                            // SelectionColor is set before each AppendText, so each token's text
                            // takes its colour. In lenient mode every token is coloured by type.
                            // In strict mode invalid tokens are red and the first one's position
                            // is kept for the cursor.
                            if (ignoreErrors || token.IsValid)
                            {
                                switch (token.TokenType)
                                {
                                    case Tokeniser.SERIE_NAME:
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Red; break;
                                    case "func":
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Blue; break;
                                    case "gname":
                                    case "fname":
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Brown;
                                        // The continue skips the AppendText below, so a field token
                                        // already merged into its series token adds no text again.
                                        if (token.TokenKind == TokenKind.FieldNameMerged)
                                        {
                                            continue;
                                        }
                                        break;
                                    case "n":
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Green; break;
                                    case "os2":
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Gray; break;
                                    default:
                                        this.richTextBoxHiddenEdit.SelectionColor = Color.Black; break;
                                }
                            }
                            else
                            {
                                if (posError == null)
                                {
                                    posError = token.Possition;
                                }
                                this.richTextBoxHiddenEdit.SelectionColor = Color.Red;
                            }

                            this.richTextBoxHiddenEdit.AppendText(token.TokenValue);
                        }

                    }
                    catch (Exception ex)
                    {
                        // When tokenising fails outright, the unchanged text is shown all in red
                        // with the exception message.
                        this.richTextBoxHiddenEdit.SelectionColor = Color.Red;
                        this.richTextBoxHiddenEdit.AppendText(originalText);
                        ErrorMessage = ex.Message;
                    }
                }
                finally
                {
                    // it seems that setting Rtf twice is necessary, otherwise colors dissapear when style is modified
                    selectionPos = this.richTextBoxUserEdit.SelectionStart;
                    // The caret position was read just before, because replacing the content moves
                    // it.
                    this.richTextBoxUserEdit.Rtf = this.richTextBoxHiddenEdit.Rtf;
                    this.richTextBoxUserEdit.Rtf = this.richTextBoxHiddenEdit.Rtf;
                    // Mono's RichTextBox ends the text it reads from Rtf with line breaks; they are
                    // dropped, so the formula stays as it was typed.
                    int added = this.richTextBoxUserEdit.TextLength - this.richTextBoxHiddenEdit.TextLength;
                    if (added > 0)
                    {
                        this.richTextBoxUserEdit.Select(this.richTextBoxHiddenEdit.TextLength, added);
                        this.richTextBoxUserEdit.SelectedText = string.Empty;
                    }
                    this.richTextBoxUserEdit.ResumeLayout();
                    this.richTextBoxHiddenEdit.ResumeLayout();
                    // posError is only set in strict mode, so only a strict compile can move the
                    // cursor to an error.
                    if (moveCursorToError && posError != null)
                    {
                        this.richTextBoxUserEdit.SelectionStart = posError.Value;
                        this.richTextBoxUserEdit.Focus();
                    }
                    else
                    {
                        this.richTextBoxUserEdit.SelectionStart = selectionPos;
                    }
                    // Reset in finally so every TextChanged raised by the Rtf copy and the
                    // trimming above is ignored.
                    _ignoreTextChanged = false;
                }
            }
            catch (ExpressionBaseException ex)
            {
                XtraMessageBox.Show(ex.Message, ex.Source);
                ErrorMessage = ex.Message;
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(ex.Message, ex.Source);
                ErrorMessage = ex.Message;
            }
            // Only a strict compile changes the tooltip; lenient compiles on each keystroke leave
            // the last error shown.
            if (ignoreErrors == false)
            {
                errorTooltip.SetToolTip(richTextBoxUserEdit, ErrorMessage);
            }
            return !ret;
        }

        private void tokensDictionaryControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (this.tokensDictionaryControl.SelectedIndex >= 0)
            {
                // The double-click is taken only if it lands on the selected item's rectangle, so
                // clicks on blank list area insert nothing.
                Rectangle rectSelectedItem = this.tokensDictionaryControl.GetItemRectangle(this.tokensDictionaryControl.SelectedIndex);
                if (rectSelectedItem.Contains(e.Location))
                {
                    HandleSelectedItem();
                }
            }
        }

        private void richTextBoxUserEdit_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking moves the caret, so the list is hidden; the timer restart delays the strict
            // compile.
            this.tokensDictionaryControl.Hide();
            timer1.Enabled = false;
            timer1.Enabled = true;
        }

        /// <summary>
        /// This contains all information required during/after compilation for EVERY token inside user's formula
        /// </summary>
        internal class InternalTokenInfo
        {
            #region fields

            /// <summary>
            /// Type has no setter and is fixed at construction; operands and priority stay 0 until
            /// set.
            /// </summary>
            int pos;
            string tokenValue;
            string type;
            int operands;
            int priority;

            #endregion

            #region public properties

            public InternalTokenInfo(int pos, string tokenValue, string type)
            {
                this.pos = pos;
                this.tokenValue = tokenValue;
                this.type = type;
            }

            public override string ToString()
            {
                // Comma-separated in invariant culture, as pos,type,value,priority,operands; pos
                // 3, type "n", value "2" with defaults gives "3,n,2,0,0".
                return String.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}", pos, type, tokenValue, priority, operands);
            }

            public string TokenValue
            {
                get { return tokenValue; }
                set { tokenValue = value; }
            }

            public string TokenType
            {
                get { return type; }
            }

            public int Operands
            {
                get { return operands; }
                set { operands = value; }
            }

            public int Priority
            {
                get { return priority; }
                set { priority = value; }
            }
            #endregion
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling on the first tick makes the timer one-shot per restart. If the popup is
            // open, the strict compile is skipped and waits for the next edit or click.
            timer1.Enabled = false;
            if (tokensDictionaryControl.Visible == false)
            {
                Compile(false, false);
            }
        }

        private void tokensDictionaryControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Lets Enter on the focused list insert the selected item, as Enter in the editor does
            // while the popup is visible.
            if (e.KeyCode == Keys.Enter && this.tokensDictionaryControl.SelectedIndex >= 0)
            {
                HandleSelectedItem();
            }
        }
    }
}
