/*
 * The constructor ties each key to the control that holds its value, fills those controls from
 * earlier key=value lines if it is given any, and then shows only the page of the selected date
 * way. Switching radio buttons swaps which page is visible, and fields on hidden pages keep their
 * text. OK walks the common fields and then the selected way's fields, turns each value that is
 * not empty into a line, stores the list and closes the form; GetFunction hands that list back.
 * Loading and saving both match lines to controls only through the keys in the QueryParameter
 * lists.
 */
using Resources;

namespace brabeBex {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Reports wizard: the user fills the values that RunFunctionReports reads, and OK returns them
    /// as function lines, key=value. The dates are given one of three ways, each a TabChoice of its
    /// radio button, its page and the parameters of its fields; only the chosen way's values go into
    /// the lines.
    /// </summary>
    internal class ReportsWizard : System.Windows.Forms.Form {
        
        /// <summary>
        /// The constructor's parameter of the same name hides this field, so passing in earlier
        /// lines never sets it; only OkButton_Click assigns it.
        /// </summary>
        private List<string> functionLines;
        
        /// <summary>
        /// These fields are written out whichever date way is chosen; each QueryParameter's Value
        /// is the control that holds its text, and it is cast back to Control when read.
        /// </summary>
        private List<QueryParameter> commonParameters;
        
        /// <summary>
        /// Order matters: GetChoice falls back to the first entry, and LoadFunctionLines picks the
        /// earliest way that owns a key shared by several ways.
        /// </summary>
        private List<TabChoice> choices;
        
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// functionLines, when given, are lines this wizard returned before: their values fill the
        /// form, and the first line of a way chooses that way.
        /// </summary>
        internal ReportsWizard(brabeBex owner, List<string> functionLines) {
            InitializeComponent();
            // Cancel is the default, so closing by any path other than OK reports Cancel.
            DialogResult = DialogResult.Cancel;
            commonParameters = new List<QueryParameter>() {
                new QueryParameter(ResourceStrings.eHJNYN113(3510), profileTextBox, null),
                new QueryParameter(ResourceStrings.eHJNYN113(3626), reportTypeTextBox, null),
                new QueryParameter(ResourceStrings.eHJNYN113(3642), clientIdTextBox, null),
                new QueryParameter(ResourceStrings.eHJNYN113(3688), fieldsTextBox, null),
                new QueryParameter(ResourceStrings.eHJNYN113(3716), conditionsTextBox, null)
            };
            // The fixed and relative ways reuse the same two keys for shift count and shift unit,
            // and each way binds those keys to its own page's controls.
            choices = new List<TabChoice>() {
                new TabChoice(rangeRadioButton, rangePage, new List<QueryParameter>() {
                    new QueryParameter(ResourceStrings.eHJNYN113(3732), rangeTextBox, null)
                }),
                new TabChoice(fixedRadioButton, fixedPage, new List<QueryParameter>() {
                    new QueryParameter(ResourceStrings.eHJNYN113(616), fixedStartTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1014), fixedEndTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1400), fixedShiftCountTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1432), fixedShiftUnitComboBox, null)
                }),
                new TabChoice(relativeRadioButton, relativePage, new List<QueryParameter>() {
                    new QueryParameter(ResourceStrings.eHJNYN113(638), relativeStartComboBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(656), relativeStartFallbackTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1032), relativeEndComboBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1046), relativeEndFallbackTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1400), relativeShiftCountTextBox, null),
                    new QueryParameter(ResourceStrings.eHJNYN113(1432), relativeShiftUnitComboBox, null)
                })
            };
            if (functionLines != null) {
                LoadFunctionLines(functionLines);
            }
            // This is needed even when no lines are given, because InitializeComponent attaches
            // all three pages and this call strips the tab control down to the chosen one.
            ShowChoice();
        }
        
        /// <summary>
        /// This stays null until OK is pressed.
        /// </summary>
        internal List<string> GetFunction() {
            return functionLines;
        }
        
        internal void SetProMode(bool proMode) {
        }
        
        /// <summary>
        /// Returns the way whose radio button is checked, or the first way when none is checked;
        /// rangeRadioButton starts checked, so range is also the default.
        /// </summary>
        private TabChoice GetChoice() {
            foreach (TabChoice choice in choices) {
                if (choice.RadioOption.Checked) {
                    return choice;
                }
            }
            return choices[0];
        }
        
        /// <summary>
        /// Only the chosen way's page is attached, as AuthorizationForm does with its pages.
        /// </summary>
        private void ShowChoice() {
            // Pages removed here are still referenced by choices and keep their controls' text, so
            // switching back shows the earlier values.
            datesTabControl.TabPages.Clear();
            datesTabControl.TabPages.Add(GetChoice().Page);
        }
        
        private void RadioButton_CheckedChanged(object sender, EventArgs e) {
            // CheckedChanged fires both for the button turning off and for the one turning on;
            // reacting only to the checked one runs ShowChoice once per switch.
            if (((RadioButton)sender).Checked) {
                ShowChoice();
            }
        }
        
        private void LoadFunctionLines(List<string> lines) {
            // chosen is shared across all lines, so only the first line whose key belongs to any
            // way checks a radio button. For example, a line for rangeTextBox's key followed by a
            // fixed start line chooses range, and the fixed start box is still filled but not
            // shown. A shift line coming first fills both shift boxes and chooses fixed, the
            // earlier of the two ways that hold that key.
            bool chosen = false;
            foreach (string line in lines) {
                // Lines without '=' are skipped, and splitting at the first '=' keeps any later
                // '=' in the value, so "a=b=c" gives key "a" and value "b=c". Keys match only by
                // exact ordinal equality, so a difference in case or a stray space makes a line go
                // unused.
                int split = line.IndexOf('=');
                if (split < 0) {
                    continue;
                }
                string key = line.Substring(0, split);
                string value = line.Substring(split + 1);
                foreach (QueryParameter parameter in commonParameters) {
                    if (parameter.Name == key) {
                        SetValue((Control)parameter.Value, value);
                    }
                }
                foreach (TabChoice choice in choices) {
                    foreach (QueryParameter parameter in choice.Parameters) {
                        if (parameter.Name == key) {
                            SetValue((Control)parameter.Value, value);
                            if (!chosen) {
                                choice.RadioOption.Checked = true;
                                chosen = true;
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// A multi-line box takes one value a line; any other field takes the value as its text.
        /// </summary>
        private static void SetValue(Control control, string value) {
            TextBox box = control as TextBox;
            // TextLength > 0 keeps the first value from getting a leading newline; with the values
            // x then y, the box ends as x, a newline, then y.
            if (box != null && box.Multiline && box.TextLength > 0) {
                box.AppendText(Environment.NewLine + value);
            } else {
                control.Text = value;
            }
        }
        
        /// <summary>
        /// One line per value that is not empty: the common fields, then the chosen way's fields.
        /// A multi-line box gives one line per line it holds.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e) {
            // This is a copy, so AddRange does not grow commonParameters when OK is clicked more
            // than once.
            List<QueryParameter> parameters = new List<QueryParameter>(commonParameters);
            parameters.AddRange(GetChoice().Parameters);
            List<string> lines = new List<string>();
            foreach (QueryParameter parameter in parameters) {
                Control control = (Control)parameter.Value;
                TextBox box = control as TextBox;
                // Lines of a multi-line box are taken as typed, so blank lines between conditions
                // are dropped by the check below, while values made only of spaces are kept.
                string[] values = box != null && box.Multiline ? box.Lines : new string[] { control.Text };
                foreach (string value in values) {
                    if (!string.IsNullOrEmpty(value)) {
                        lines.Add(parameter.Name + "=" + value);
                    }
                }
            }
            // The list is stored before DialogResult is set, because setting it closes the modal
            // form, and GetFunction must see the list once ShowDialog returns.
            functionLines = lines;
            DialogResult = DialogResult.OK;
        }
        
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// datesTabControl gets tabs that are 1 pixel tall and owner-drawn, with no DrawItem
        /// handler, so its pages are switched through the radio buttons and not through tab
        /// headers.
        /// </summary>
        private void InitializeComponent() {
            this.reportGroupBox = new System.Windows.Forms.GroupBox();
            this.profileLabel = new System.Windows.Forms.Label();
            this.profileTextBox = new System.Windows.Forms.TextBox();
            this.reportTypeLabel = new System.Windows.Forms.Label();
            this.reportTypeTextBox = new System.Windows.Forms.TextBox();
            this.clientIdLabel = new System.Windows.Forms.Label();
            this.clientIdTextBox = new System.Windows.Forms.TextBox();
            this.fieldsLabel = new System.Windows.Forms.Label();
            this.fieldsTextBox = new System.Windows.Forms.TextBox();
            this.conditionsLabel = new System.Windows.Forms.Label();
            this.conditionsTextBox = new System.Windows.Forms.TextBox();
            this.datesGroupBox = new System.Windows.Forms.GroupBox();
            this.rangeRadioButton = new System.Windows.Forms.RadioButton();
            this.fixedRadioButton = new System.Windows.Forms.RadioButton();
            this.relativeRadioButton = new System.Windows.Forms.RadioButton();
            this.datesTabControl = new System.Windows.Forms.TabControl();
            this.rangePage = new System.Windows.Forms.TabPage();
            this.rangeLabel = new System.Windows.Forms.Label();
            this.rangeTextBox = new System.Windows.Forms.TextBox();
            this.fixedPage = new System.Windows.Forms.TabPage();
            this.fixedStartLabel = new System.Windows.Forms.Label();
            this.fixedStartTextBox = new System.Windows.Forms.TextBox();
            this.fixedEndLabel = new System.Windows.Forms.Label();
            this.fixedEndTextBox = new System.Windows.Forms.TextBox();
            this.fixedShiftLabel = new System.Windows.Forms.Label();
            this.fixedShiftCountTextBox = new System.Windows.Forms.TextBox();
            this.fixedShiftUnitComboBox = new System.Windows.Forms.ComboBox();
            this.relativePage = new System.Windows.Forms.TabPage();
            this.relativeStartLabel = new System.Windows.Forms.Label();
            this.relativeStartComboBox = new System.Windows.Forms.ComboBox();
            this.relativeStartFallbackLabel = new System.Windows.Forms.Label();
            this.relativeStartFallbackTextBox = new System.Windows.Forms.TextBox();
            this.relativeEndLabel = new System.Windows.Forms.Label();
            this.relativeEndComboBox = new System.Windows.Forms.ComboBox();
            this.relativeEndFallbackLabel = new System.Windows.Forms.Label();
            this.relativeEndFallbackTextBox = new System.Windows.Forms.TextBox();
            this.relativeShiftLabel = new System.Windows.Forms.Label();
            this.relativeShiftCountTextBox = new System.Windows.Forms.TextBox();
            this.relativeShiftUnitComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.reportGroupBox.SuspendLayout();
            this.datesGroupBox.SuspendLayout();
            this.datesTabControl.SuspendLayout();
            this.rangePage.SuspendLayout();
            this.fixedPage.SuspendLayout();
            this.relativePage.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportGroupBox
            // 
            this.reportGroupBox.Controls.Add(this.profileLabel);
            this.reportGroupBox.Controls.Add(this.profileTextBox);
            this.reportGroupBox.Controls.Add(this.reportTypeLabel);
            this.reportGroupBox.Controls.Add(this.reportTypeTextBox);
            this.reportGroupBox.Controls.Add(this.clientIdLabel);
            this.reportGroupBox.Controls.Add(this.clientIdTextBox);
            this.reportGroupBox.Controls.Add(this.fieldsLabel);
            this.reportGroupBox.Controls.Add(this.fieldsTextBox);
            this.reportGroupBox.Controls.Add(this.conditionsLabel);
            this.reportGroupBox.Controls.Add(this.conditionsTextBox);
            this.reportGroupBox.Location = new System.Drawing.Point(12, 12);
            this.reportGroupBox.Name = "reportGroupBox";
            this.reportGroupBox.Size = new System.Drawing.Size(560, 205);
            this.reportGroupBox.TabIndex = 0;
            this.reportGroupBox.TabStop = false;
            this.reportGroupBox.Text = "Report";
            // 
            // profileLabel
            // 
            this.profileLabel.AutoSize = true;
            this.profileLabel.Location = new System.Drawing.Point(15, 25);
            this.profileLabel.Name = "profileLabel";
            this.profileLabel.Size = new System.Drawing.Size(45, 15);
            this.profileLabel.TabIndex = 0;
            this.profileLabel.Text = "Profile:";
            // 
            // profileTextBox
            // 
            this.profileTextBox.Location = new System.Drawing.Point(140, 22);
            this.profileTextBox.Name = "profileTextBox";
            this.profileTextBox.Size = new System.Drawing.Size(400, 21);
            this.profileTextBox.TabIndex = 1;
            // 
            // reportTypeLabel
            // 
            this.reportTypeLabel.AutoSize = true;
            this.reportTypeLabel.Location = new System.Drawing.Point(15, 52);
            this.reportTypeLabel.Name = "reportTypeLabel";
            this.reportTypeLabel.Size = new System.Drawing.Size(75, 15);
            this.reportTypeLabel.TabIndex = 2;
            this.reportTypeLabel.Text = "Report type:";
            // 
            // reportTypeTextBox
            // 
            this.reportTypeTextBox.Location = new System.Drawing.Point(140, 49);
            this.reportTypeTextBox.Name = "reportTypeTextBox";
            this.reportTypeTextBox.Size = new System.Drawing.Size(400, 21);
            this.reportTypeTextBox.TabIndex = 3;
            // 
            // clientIdLabel
            // 
            this.clientIdLabel.AutoSize = true;
            this.clientIdLabel.Location = new System.Drawing.Point(15, 79);
            this.clientIdLabel.Name = "clientIdLabel";
            this.clientIdLabel.Size = new System.Drawing.Size(55, 15);
            this.clientIdLabel.TabIndex = 4;
            this.clientIdLabel.Text = "Client id:";
            // 
            // clientIdTextBox
            // 
            this.clientIdTextBox.Location = new System.Drawing.Point(140, 76);
            this.clientIdTextBox.Name = "clientIdTextBox";
            this.clientIdTextBox.Size = new System.Drawing.Size(400, 21);
            this.clientIdTextBox.TabIndex = 5;
            // 
            // fieldsLabel
            // 
            this.fieldsLabel.AutoSize = true;
            this.fieldsLabel.Location = new System.Drawing.Point(15, 106);
            this.fieldsLabel.Name = "fieldsLabel";
            this.fieldsLabel.Size = new System.Drawing.Size(40, 15);
            this.fieldsLabel.TabIndex = 6;
            this.fieldsLabel.Text = "Fields:";
            // 
            // fieldsTextBox
            // 
            this.fieldsTextBox.Location = new System.Drawing.Point(140, 103);
            this.fieldsTextBox.Name = "fieldsTextBox";
            this.fieldsTextBox.Size = new System.Drawing.Size(400, 21);
            this.fieldsTextBox.TabIndex = 7;
            // 
            // conditionsLabel
            // 
            this.conditionsLabel.Location = new System.Drawing.Point(15, 133);
            this.conditionsLabel.Name = "conditionsLabel";
            this.conditionsLabel.Size = new System.Drawing.Size(115, 34);
            this.conditionsLabel.TabIndex = 8;
            this.conditionsLabel.Text = "Conditions (one per line):";
            // 
            // conditionsTextBox
            // 
            this.conditionsTextBox.AcceptsReturn = true;
            this.conditionsTextBox.Location = new System.Drawing.Point(140, 130);
            this.conditionsTextBox.Multiline = true;
            this.conditionsTextBox.Name = "conditionsTextBox";
            this.conditionsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.conditionsTextBox.Size = new System.Drawing.Size(400, 60);
            this.conditionsTextBox.TabIndex = 9;
            // 
            // datesGroupBox
            // 
            this.datesGroupBox.Controls.Add(this.rangeRadioButton);
            this.datesGroupBox.Controls.Add(this.fixedRadioButton);
            this.datesGroupBox.Controls.Add(this.relativeRadioButton);
            this.datesGroupBox.Controls.Add(this.datesTabControl);
            this.datesGroupBox.Location = new System.Drawing.Point(12, 225);
            this.datesGroupBox.Name = "datesGroupBox";
            this.datesGroupBox.Size = new System.Drawing.Size(560, 190);
            this.datesGroupBox.TabIndex = 1;
            this.datesGroupBox.TabStop = false;
            this.datesGroupBox.Text = "Dates";
            // 
            // rangeRadioButton
            // 
            this.rangeRadioButton.AutoSize = true;
            this.rangeRadioButton.Checked = true;
            this.rangeRadioButton.Location = new System.Drawing.Point(15, 22);
            this.rangeRadioButton.Name = "rangeRadioButton";
            this.rangeRadioButton.Size = new System.Drawing.Size(85, 19);
            this.rangeRadioButton.TabIndex = 0;
            this.rangeRadioButton.TabStop = true;
            this.rangeRadioButton.Text = "Date range";
            this.rangeRadioButton.UseVisualStyleBackColor = true;
            this.rangeRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // fixedRadioButton
            // 
            this.fixedRadioButton.AutoSize = true;
            this.fixedRadioButton.Location = new System.Drawing.Point(150, 22);
            this.fixedRadioButton.Name = "fixedRadioButton";
            this.fixedRadioButton.Size = new System.Drawing.Size(90, 19);
            this.fixedRadioButton.TabIndex = 1;
            this.fixedRadioButton.Text = "Fixed dates";
            this.fixedRadioButton.UseVisualStyleBackColor = true;
            this.fixedRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // relativeRadioButton
            // 
            this.relativeRadioButton.AutoSize = true;
            this.relativeRadioButton.Location = new System.Drawing.Point(285, 22);
            this.relativeRadioButton.Name = "relativeRadioButton";
            this.relativeRadioButton.Size = new System.Drawing.Size(105, 19);
            this.relativeRadioButton.TabIndex = 2;
            this.relativeRadioButton.Text = "Relative dates";
            this.relativeRadioButton.UseVisualStyleBackColor = true;
            this.relativeRadioButton.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // datesTabControl
            // 
            this.datesTabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.datesTabControl.Controls.Add(this.rangePage);
            this.datesTabControl.Controls.Add(this.fixedPage);
            this.datesTabControl.Controls.Add(this.relativePage);
            this.datesTabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.datesTabControl.ItemSize = new System.Drawing.Size(65, 1);
            this.datesTabControl.Location = new System.Drawing.Point(15, 50);
            this.datesTabControl.Name = "datesTabControl";
            this.datesTabControl.SelectedIndex = 0;
            this.datesTabControl.Size = new System.Drawing.Size(530, 125);
            this.datesTabControl.TabIndex = 3;
            // 
            // rangePage
            // 
            this.rangePage.Controls.Add(this.rangeLabel);
            this.rangePage.Controls.Add(this.rangeTextBox);
            this.rangePage.Location = new System.Drawing.Point(4, 4);
            this.rangePage.Name = "rangePage";
            this.rangePage.Size = new System.Drawing.Size(522, 116);
            this.rangePage.TabIndex = 0;
            this.rangePage.Text = "Date range";
            this.rangePage.UseVisualStyleBackColor = true;
            // 
            // rangeLabel
            // 
            this.rangeLabel.AutoSize = true;
            this.rangeLabel.Location = new System.Drawing.Point(10, 12);
            this.rangeLabel.Name = "rangeLabel";
            this.rangeLabel.Size = new System.Drawing.Size(70, 15);
            this.rangeLabel.TabIndex = 0;
            this.rangeLabel.Text = "Date range:";
            // 
            // rangeTextBox
            // 
            this.rangeTextBox.Location = new System.Drawing.Point(125, 9);
            this.rangeTextBox.Name = "rangeTextBox";
            this.rangeTextBox.Size = new System.Drawing.Size(380, 21);
            this.rangeTextBox.TabIndex = 1;
            // 
            // fixedPage
            // 
            this.fixedPage.Controls.Add(this.fixedStartLabel);
            this.fixedPage.Controls.Add(this.fixedStartTextBox);
            this.fixedPage.Controls.Add(this.fixedEndLabel);
            this.fixedPage.Controls.Add(this.fixedEndTextBox);
            this.fixedPage.Controls.Add(this.fixedShiftLabel);
            this.fixedPage.Controls.Add(this.fixedShiftCountTextBox);
            this.fixedPage.Controls.Add(this.fixedShiftUnitComboBox);
            this.fixedPage.Location = new System.Drawing.Point(4, 4);
            this.fixedPage.Name = "fixedPage";
            this.fixedPage.Size = new System.Drawing.Size(522, 116);
            this.fixedPage.TabIndex = 1;
            this.fixedPage.Text = "Fixed dates";
            this.fixedPage.UseVisualStyleBackColor = true;
            // 
            // fixedStartLabel
            // 
            this.fixedStartLabel.AutoSize = true;
            this.fixedStartLabel.Location = new System.Drawing.Point(10, 12);
            this.fixedStartLabel.Name = "fixedStartLabel";
            this.fixedStartLabel.Size = new System.Drawing.Size(65, 15);
            this.fixedStartLabel.TabIndex = 0;
            this.fixedStartLabel.Text = "Start date:";
            // 
            // fixedStartTextBox
            // 
            this.fixedStartTextBox.Location = new System.Drawing.Point(125, 9);
            this.fixedStartTextBox.Name = "fixedStartTextBox";
            this.fixedStartTextBox.Size = new System.Drawing.Size(150, 21);
            this.fixedStartTextBox.TabIndex = 1;
            // 
            // fixedEndLabel
            // 
            this.fixedEndLabel.AutoSize = true;
            this.fixedEndLabel.Location = new System.Drawing.Point(10, 39);
            this.fixedEndLabel.Name = "fixedEndLabel";
            this.fixedEndLabel.Size = new System.Drawing.Size(60, 15);
            this.fixedEndLabel.TabIndex = 2;
            this.fixedEndLabel.Text = "End date:";
            // 
            // fixedEndTextBox
            // 
            this.fixedEndTextBox.Location = new System.Drawing.Point(125, 36);
            this.fixedEndTextBox.Name = "fixedEndTextBox";
            this.fixedEndTextBox.Size = new System.Drawing.Size(150, 21);
            this.fixedEndTextBox.TabIndex = 3;
            // 
            // fixedShiftLabel
            // 
            this.fixedShiftLabel.AutoSize = true;
            this.fixedShiftLabel.Location = new System.Drawing.Point(10, 66);
            this.fixedShiftLabel.Name = "fixedShiftLabel";
            this.fixedShiftLabel.Size = new System.Drawing.Size(55, 15);
            this.fixedShiftLabel.TabIndex = 4;
            this.fixedShiftLabel.Text = "Shift by:";
            // 
            // fixedShiftCountTextBox
            // 
            this.fixedShiftCountTextBox.Location = new System.Drawing.Point(125, 63);
            this.fixedShiftCountTextBox.Name = "fixedShiftCountTextBox";
            this.fixedShiftCountTextBox.Size = new System.Drawing.Size(60, 21);
            this.fixedShiftCountTextBox.TabIndex = 5;
            // 
            // fixedShiftUnitComboBox
            // 
            this.fixedShiftUnitComboBox.FormattingEnabled = true;
            this.fixedShiftUnitComboBox.Items.AddRange(new object[] {
            ResourceStrings.eHJNYN113(1464),
            ResourceStrings.eHJNYN113(1496),
            ResourceStrings.eHJNYN113(1530),
            ResourceStrings.eHJNYN113(1566),
            ResourceStrings.eHJNYN113(1598),
            ResourceStrings.eHJNYN113(1632)});
            this.fixedShiftUnitComboBox.Location = new System.Drawing.Point(195, 63);
            this.fixedShiftUnitComboBox.Name = "fixedShiftUnitComboBox";
            this.fixedShiftUnitComboBox.Size = new System.Drawing.Size(120, 23);
            this.fixedShiftUnitComboBox.TabIndex = 6;
            // 
            // relativePage
            // 
            this.relativePage.Controls.Add(this.relativeStartLabel);
            this.relativePage.Controls.Add(this.relativeStartComboBox);
            this.relativePage.Controls.Add(this.relativeStartFallbackLabel);
            this.relativePage.Controls.Add(this.relativeStartFallbackTextBox);
            this.relativePage.Controls.Add(this.relativeEndLabel);
            this.relativePage.Controls.Add(this.relativeEndComboBox);
            this.relativePage.Controls.Add(this.relativeEndFallbackLabel);
            this.relativePage.Controls.Add(this.relativeEndFallbackTextBox);
            this.relativePage.Controls.Add(this.relativeShiftLabel);
            this.relativePage.Controls.Add(this.relativeShiftCountTextBox);
            this.relativePage.Controls.Add(this.relativeShiftUnitComboBox);
            this.relativePage.Location = new System.Drawing.Point(4, 4);
            this.relativePage.Name = "relativePage";
            this.relativePage.Size = new System.Drawing.Size(522, 116);
            this.relativePage.TabIndex = 2;
            this.relativePage.Text = "Relative dates";
            this.relativePage.UseVisualStyleBackColor = true;
            // 
            // relativeStartLabel
            // 
            this.relativeStartLabel.AutoSize = true;
            this.relativeStartLabel.Location = new System.Drawing.Point(10, 12);
            this.relativeStartLabel.Name = "relativeStartLabel";
            this.relativeStartLabel.Size = new System.Drawing.Size(80, 15);
            this.relativeStartLabel.TabIndex = 0;
            this.relativeStartLabel.Text = "Relative start:";
            // 
            // relativeStartComboBox
            // 
            this.relativeStartComboBox.FormattingEnabled = true;
            this.relativeStartComboBox.Items.AddRange(new object[] {
            ResourceStrings.eHJNYN113(670),
            ResourceStrings.eHJNYN113(704),
            ResourceStrings.eHJNYN113(746),
            ResourceStrings.eHJNYN113(788),
            ResourceStrings.eHJNYN113(836),
            ResourceStrings.eHJNYN113(880),
            ResourceStrings.eHJNYN113(922),
            ResourceStrings.eHJNYN113(970)});
            this.relativeStartComboBox.Location = new System.Drawing.Point(125, 9);
            this.relativeStartComboBox.Name = "relativeStartComboBox";
            this.relativeStartComboBox.Size = new System.Drawing.Size(150, 23);
            this.relativeStartComboBox.TabIndex = 1;
            // 
            // relativeStartFallbackLabel
            // 
            this.relativeStartFallbackLabel.AutoSize = true;
            this.relativeStartFallbackLabel.Location = new System.Drawing.Point(290, 12);
            this.relativeStartFallbackLabel.Name = "relativeStartFallbackLabel";
            this.relativeStartFallbackLabel.Size = new System.Drawing.Size(55, 15);
            this.relativeStartFallbackLabel.TabIndex = 2;
            this.relativeStartFallbackLabel.Text = "Fallback:";
            // 
            // relativeStartFallbackTextBox
            // 
            this.relativeStartFallbackTextBox.Location = new System.Drawing.Point(355, 9);
            this.relativeStartFallbackTextBox.Name = "relativeStartFallbackTextBox";
            this.relativeStartFallbackTextBox.Size = new System.Drawing.Size(150, 21);
            this.relativeStartFallbackTextBox.TabIndex = 3;
            // 
            // relativeEndLabel
            // 
            this.relativeEndLabel.AutoSize = true;
            this.relativeEndLabel.Location = new System.Drawing.Point(10, 39);
            this.relativeEndLabel.Name = "relativeEndLabel";
            this.relativeEndLabel.Size = new System.Drawing.Size(75, 15);
            this.relativeEndLabel.TabIndex = 4;
            this.relativeEndLabel.Text = "Relative end:";
            // 
            // relativeEndComboBox
            // 
            this.relativeEndComboBox.FormattingEnabled = true;
            this.relativeEndComboBox.Items.AddRange(new object[] {
            ResourceStrings.eHJNYN113(1056),
            ResourceStrings.eHJNYN113(1090),
            ResourceStrings.eHJNYN113(1132),
            ResourceStrings.eHJNYN113(1174),
            ResourceStrings.eHJNYN113(1222),
            ResourceStrings.eHJNYN113(1266),
            ResourceStrings.eHJNYN113(1308),
            ResourceStrings.eHJNYN113(1356)});
            this.relativeEndComboBox.Location = new System.Drawing.Point(125, 36);
            this.relativeEndComboBox.Name = "relativeEndComboBox";
            this.relativeEndComboBox.Size = new System.Drawing.Size(150, 23);
            this.relativeEndComboBox.TabIndex = 5;
            // 
            // relativeEndFallbackLabel
            // 
            this.relativeEndFallbackLabel.AutoSize = true;
            this.relativeEndFallbackLabel.Location = new System.Drawing.Point(290, 39);
            this.relativeEndFallbackLabel.Name = "relativeEndFallbackLabel";
            this.relativeEndFallbackLabel.Size = new System.Drawing.Size(55, 15);
            this.relativeEndFallbackLabel.TabIndex = 6;
            this.relativeEndFallbackLabel.Text = "Fallback:";
            // 
            // relativeEndFallbackTextBox
            // 
            this.relativeEndFallbackTextBox.Location = new System.Drawing.Point(355, 36);
            this.relativeEndFallbackTextBox.Name = "relativeEndFallbackTextBox";
            this.relativeEndFallbackTextBox.Size = new System.Drawing.Size(150, 21);
            this.relativeEndFallbackTextBox.TabIndex = 7;
            // 
            // relativeShiftLabel
            // 
            this.relativeShiftLabel.AutoSize = true;
            this.relativeShiftLabel.Location = new System.Drawing.Point(10, 66);
            this.relativeShiftLabel.Name = "relativeShiftLabel";
            this.relativeShiftLabel.Size = new System.Drawing.Size(55, 15);
            this.relativeShiftLabel.TabIndex = 8;
            this.relativeShiftLabel.Text = "Shift by:";
            // 
            // relativeShiftCountTextBox
            // 
            this.relativeShiftCountTextBox.Location = new System.Drawing.Point(125, 63);
            this.relativeShiftCountTextBox.Name = "relativeShiftCountTextBox";
            this.relativeShiftCountTextBox.Size = new System.Drawing.Size(60, 21);
            this.relativeShiftCountTextBox.TabIndex = 9;
            // 
            // relativeShiftUnitComboBox
            // 
            this.relativeShiftUnitComboBox.FormattingEnabled = true;
            this.relativeShiftUnitComboBox.Items.AddRange(new object[] {
            ResourceStrings.eHJNYN113(1464),
            ResourceStrings.eHJNYN113(1496),
            ResourceStrings.eHJNYN113(1530),
            ResourceStrings.eHJNYN113(1566),
            ResourceStrings.eHJNYN113(1598),
            ResourceStrings.eHJNYN113(1632)});
            this.relativeShiftUnitComboBox.Location = new System.Drawing.Point(195, 63);
            this.relativeShiftUnitComboBox.Name = "relativeShiftUnitComboBox";
            this.relativeShiftUnitComboBox.Size = new System.Drawing.Size(120, 23);
            this.relativeShiftUnitComboBox.TabIndex = 10;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(416, 427);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(497, 427);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ReportsWizard
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 462);
            this.Controls.Add(this.reportGroupBox);
            this.Controls.Add(this.datesGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ReportsWizard";
            this.Text = "Reports";
            this.reportGroupBox.ResumeLayout(false);
            this.reportGroupBox.PerformLayout();
            this.datesGroupBox.ResumeLayout(false);
            this.datesGroupBox.PerformLayout();
            this.datesTabControl.ResumeLayout(false);
            this.rangePage.ResumeLayout(false);
            this.rangePage.PerformLayout();
            this.fixedPage.ResumeLayout(false);
            this.fixedPage.PerformLayout();
            this.relativePage.ResumeLayout(false);
            this.relativePage.PerformLayout();
            this.ResumeLayout(false);
        }
        
        private System.Windows.Forms.GroupBox reportGroupBox;
        
        private System.Windows.Forms.Label profileLabel;
        
        private System.Windows.Forms.TextBox profileTextBox;
        
        private System.Windows.Forms.Label reportTypeLabel;
        
        private System.Windows.Forms.TextBox reportTypeTextBox;
        
        private System.Windows.Forms.Label clientIdLabel;
        
        private System.Windows.Forms.TextBox clientIdTextBox;
        
        private System.Windows.Forms.Label fieldsLabel;
        
        private System.Windows.Forms.TextBox fieldsTextBox;
        
        private System.Windows.Forms.Label conditionsLabel;
        
        /// <summary>
        /// This is the only multi-line box, so it is the only field that SetValue appends to and
        /// that OkButton_Click splits into several lines.
        /// </summary>
        private System.Windows.Forms.TextBox conditionsTextBox;
        
        private System.Windows.Forms.GroupBox datesGroupBox;
        
        private System.Windows.Forms.RadioButton rangeRadioButton;
        
        private System.Windows.Forms.RadioButton fixedRadioButton;
        
        private System.Windows.Forms.RadioButton relativeRadioButton;
        
        private System.Windows.Forms.TabControl datesTabControl;
        
        private System.Windows.Forms.TabPage rangePage;
        
        private System.Windows.Forms.Label rangeLabel;
        
        private System.Windows.Forms.TextBox rangeTextBox;
        
        private System.Windows.Forms.TabPage fixedPage;
        
        private System.Windows.Forms.Label fixedStartLabel;
        
        private System.Windows.Forms.TextBox fixedStartTextBox;
        
        private System.Windows.Forms.Label fixedEndLabel;
        
        private System.Windows.Forms.TextBox fixedEndTextBox;
        
        private System.Windows.Forms.Label fixedShiftLabel;
        
        private System.Windows.Forms.TextBox fixedShiftCountTextBox;
        
        /// <summary>
        /// This box has the same item list as relativeShiftUnitComboBox; the saved value is the
        /// box's text, whether the user picked it or typed it.
        /// </summary>
        private System.Windows.Forms.ComboBox fixedShiftUnitComboBox;
        
        private System.Windows.Forms.TabPage relativePage;
        
        private System.Windows.Forms.Label relativeStartLabel;
        
        private System.Windows.Forms.ComboBox relativeStartComboBox;
        
        private System.Windows.Forms.Label relativeStartFallbackLabel;
        
        private System.Windows.Forms.TextBox relativeStartFallbackTextBox;
        
        private System.Windows.Forms.Label relativeEndLabel;
        
        private System.Windows.Forms.ComboBox relativeEndComboBox;
        
        private System.Windows.Forms.Label relativeEndFallbackLabel;
        
        private System.Windows.Forms.TextBox relativeEndFallbackTextBox;
        
        private System.Windows.Forms.Label relativeShiftLabel;
        
        private System.Windows.Forms.TextBox relativeShiftCountTextBox;
        
        private System.Windows.Forms.ComboBox relativeShiftUnitComboBox;
        
        /// <summary>
        /// okButton is also the AcceptButton, so Enter runs OkButton_Click, except inside
        /// conditionsTextBox, which takes Return as a newline.
        /// </summary>
        private System.Windows.Forms.Button okButton;
        
        /// <summary>
        /// Its Cancel DialogResult closes the form without running OkButton_Click, so GetFunction
        /// still returns null.
        /// </summary>
        private System.Windows.Forms.Button cancelButton;
    }
}
