/*
 * Runs a web sign-in for a typed account number and keeps the resulting profiles in the owner's
 * settings. Button_Click routes every button by comparing its Tag with resource strings. One
 * command shows the browser page and loads the sign-in address, and Browser_DocumentCompleted
 * waits for the redirect, trades the code for tokens at the token address, stores them through the
 * owner and then shows the controls again. Choosing a profile fills the account list from the
 * owner, and one command turns profile and account into function lines and sets DialogResult to
 * OK, which signals that GetFunction has lines.
 */
using Resources;

namespace brabeBex {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Sign-in dialog: it runs the web sign-in, stores the returned credentials under the typed
    /// account number, lists saved profiles and builds the lines returned by GetFunction.
    /// </summary>
    internal class AuthorizationForm : System.Windows.Forms.Form {
        
        /// <summary>
        /// All reading and writing of saved settings, the account lookup and the developer token go
        /// through this object.
        /// </summary>
        private brabeBex owner;
        
        /// <summary>
        /// Built whole by BuildFunctionLines; each call replaces the previous list.
        /// </summary>
        private List<string> functionLines;
        
        /// <summary>
        /// Holds the access token from the latest token response, which may be empty; only a
        /// non-empty one is stored.
        /// </summary>
        private string accessToken;
        
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// A non-null list only enables the download button. InitializeComponent must run first, as
        /// it creates the controls that the later steps use.
        /// </summary>
        internal AuthorizationForm(brabeBex owner, List<string> functionLines) {
            this.owner = owner;
            InitializeComponent();
            // Cancel is the default, so closing by any path other than BuildFunctionLines reports
            // Cancel.
            DialogResult = DialogResult.Cancel;
            LoadProfiles();
            if (functionLines != null) {
                downloadButton.Enabled = true;
            }
        }
        
        /// <summary>
        /// Same setup without the list, so the download button keeps the disabled state
        /// InitializeComponent gives it.
        /// </summary>
        internal AuthorizationForm(brabeBex owner) {
            this.owner = owner;
            InitializeComponent();
            DialogResult = DialogResult.Cancel;
            LoadProfiles();
        }
        
        /// <summary>
        /// This stays null until BuildFunctionLines has run.
        /// </summary>
        internal List<string> GetFunction() {
            return functionLines;
        }
        
        internal void SetProMode(bool proMode) {
        }
        
        /// <summary>
        /// Only one page is ever attached, so the form shows either the controls or the browser.
        /// The pages removed are still held in fields and can be added again.
        /// </summary>
        private void ShowPage(TabControl tc, TabPage tp) {
            // Removing from the end keeps the remaining indices valid.
            for (int i = tc.TabPages.Count - 1; i >= 0; i--) {
                tc.TabPages.RemoveAt(i);
            }
            // Controls.Add attaches the page as the only one, so it is the page shown; its caption
            // is reset each time.
            tc.Controls.Add(tp);
            tp.Text = ResourceStrings.eHJNYN113(108588);
        }
        
        /// <summary>
        /// A Tag that matches none of the branches is ignored.
        /// </summary>
        private void Button_Click(object sender, EventArgs e) {
            // All buttons share this handler and are told apart by Tag, so every button wired here
            // needs a Tag.
            string command = ((Control)sender).Tag.ToString();
            if (command.Equals(ResourceStrings.eHJNYN113(108612))) {
                Close();
            } else if (command.Equals(ResourceStrings.eHJNYN113(108628))) {
                // The browser form is shown modeless with the owner's developer token, so this
                // dialog stays open.
                BrowserForm browserForm = new BrowserForm(ResourceStrings.eHJNYN113(108640), owner.DeveloperToken);
                browserForm.Show();
            } else if (command.Equals(ResourceStrings.eHJNYN113(108666))) {
                Close();
            } else if (command.Equals(ResourceStrings.eHJNYN113(108682))) {
                // A blank or whitespace-only account number does not start sign-in.
                if (!string.IsNullOrEmpty(accountNumberTextBox.Text.Trim())) {
                    StartAuthorization();
                }
            } else if (command.Equals(ResourceStrings.eHJNYN113(108692))) {
                // A profile is removed together with its three suffixed entries.
                if (profileListBox.SelectedItem != null) {
                    string name = profileListBox.SelectedItem.ToString();
                    // Each removal is by full line name, and the list is reloaded so the removed
                    // profile disappears.
                    owner.RemoveSettingLines(name);
                    owner.RemoveSettingLines(name + ResourceStrings.eHJNYN113(108708));
                    owner.RemoveSettingLines(name + ResourceStrings.eHJNYN113(108728));
                    owner.RemoveSettingLines(name + ResourceStrings.eHJNYN113(108758));
                    LoadProfiles();
                }
            } else if (command.Equals(ResourceStrings.eHJNYN113(108784))) {
                // Nothing happens unless both a profile and an account are selected.
                if (profileListBox.SelectedItem != null && accountComboBox.SelectedItem != null) {
                    string name = profileListBox.SelectedItem.ToString();
                    // The marker is stripped by dropping the first character, so it must stay one
                    // character long.
                    if (name.StartsWith(ResourceStrings.eHJNYN113(108802))) {
                        name = name.Substring(1);
                    }
                    owner.RewriteSettings(name);
                    // After RewriteSettings, the chosen account is stored under the unmarked
                    // profile name plus a suffix.
                    owner.SetSettingValue(name + ResourceStrings.eHJNYN113(108808), accountComboBox.SelectedItem.ToString());
                    LoadProfiles();
                }
            } else if (command.Equals(ResourceStrings.eHJNYN113(108834))) {
                // With Ctrl held, the lines are built from fixed values whatever is selected.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control) {
                    BuildFunctionLines(ResourceStrings.eHJNYN113(108862), ResourceStrings.eHJNYN113(108868));
                } else if (profileListBox.SelectedItem != null && accountComboBox.SelectedItem != null) {
                    string name = profileListBox.SelectedItem.ToString();
                    string account = accountComboBox.SelectedItem.ToString();
                    // A marked name skips RewriteSettings, and its first character is dropped
                    // before the lines are built; an unmarked name goes through whole.
                    if (!name.StartsWith(ResourceStrings.eHJNYN113(108874))) {
                        owner.RewriteSettings(name);
                    }
                    // The list is reloaded after RewriteSettings, since that call can change the
                    // stored lines.
                    LoadProfiles();
                    if (name.StartsWith(ResourceStrings.eHJNYN113(108880))) {
                        BuildFunctionLines(name.Substring(1), account);
                    } else {
                        BuildFunctionLines(name, account);
                    }
                }
            }
        }
        
        /// <summary>
        /// Lines with one of three suffixes or with the prefix are skipped. What remains is listed
        /// sorted.
        /// </summary>
        private void LoadProfiles() {
            // Clearing first keeps repeated calls from listing a profile twice.
            profileListBox.Items.Clear();
            List<string> names = new List<string>();
            // Each line the owner returns is a candidate name, kept unless one of the checks below
            // skips it.
            foreach (string line in owner.LoadFilteredLines()) {
                if (line.EndsWith(ResourceStrings.eHJNYN113(108886))) {
                    continue;
                }
                if (line.EndsWith(ResourceStrings.eHJNYN113(108906))) {
                    continue;
                }
                if (line.EndsWith(ResourceStrings.eHJNYN113(108936))) {
                    continue;
                }
                if (line.StartsWith(ResourceStrings.eHJNYN113(108962))) {
                    continue;
                }
                names.Add(line);
            }
            // Sorting uses the default string comparer, which follows the current culture.
            names.Sort();
            foreach (string name in names) {
                profileListBox.Items.Add(name);
            }
        }
        
        /// <summary>
        /// Replaces any earlier lines. If the form was shown with ShowDialog, assigning OK also
        /// closes it.
        /// </summary>
        private void BuildFunctionLines(string name, string account) {
            // The five lines come in fixed order: the name appears in the first and third, the
            // account in the fourth. For name "123" and account "abc", lines one, three and four
            // end in "123", "123" and "abc".
            functionLines = new List<string>();
            functionLines.Add(ResourceStrings.eHJNYN113(108968) + name);
            functionLines.Add(ResourceStrings.eHJNYN113(109014));
            functionLines.Add(ResourceStrings.eHJNYN113(109054) + name);
            functionLines.Add(ResourceStrings.eHJNYN113(109082) + account);
            functionLines.Add(ResourceStrings.eHJNYN113(109116));
            DialogResult = DialogResult.OK;
        }
        
        private void StartAuthorization() {
            // Showing the browser page before navigating means the sign-in page loads where the
            // user can see it.
            ShowPage(tabControl, browserPage);
            // The browser page is shown first, then the sign-in address is built. Two of its
            // values are URL-encoded.
            StringBuilder url = new StringBuilder();
            url.Append(brabeBex.SignInAddress);
            url.Append(ResourceStrings.eHJNYN113(109174));
            url.Append(brabeBex.ExternalNameB);
            url.Append(ResourceStrings.eHJNYN113(109238));
            url.Append(AdWordsHttpClient.UrlEncode(brabeBex.RedirectAddress));
            url.Append(ResourceStrings.eHJNYN113(109270));
            url.Append(AdWordsHttpClient.UrlEncode(brabeBex.DefaultFormat));
            url.Append(ResourceStrings.eHJNYN113(109288));
            // The Uri constructor throws if the joined text is not a valid absolute address.
            browser.Url = new Uri(url.ToString());
        }
        
        private void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) {
            // DocumentCompleted fires for every page the browser loads, so only the page whose
            // address starts with RedirectAddress is handled here.
            if (!browser.Url.ToString().StartsWith(brabeBex.RedirectAddress)) {
                return;
            }
            // The code value is taken from the query string and decoded before being sent back.
            string code = AdWordsHttpClient.ExtractMatch(ResourceStrings.eHJNYN113(109376), browser.Url.Query);
            if (string.IsNullOrEmpty(code)) {
                // With no code in the query, the error value is shown instead, and it may be
                // empty.
                string error = AdWordsHttpClient.ExtractMatch(ResourceStrings.eHJNYN113(109388), browser.Url.Query);
                messageLabel.Text = ResourceStrings.eHJNYN113(109402) + error;
                return;
            }
            code = AdWordsHttpClient.DecodeString(code);
            // No extra headers are sent, but an empty collection is still passed; the five
            // parameters carry the code, the two owner values, the same redirect address the
            // sign-in used, and a fixed pair.
            NameValueCollection headers = new NameValueCollection();
            NameValueCollection parameters = new NameValueCollection();
            parameters.Add(ResourceStrings.eHJNYN113(109420), code);
            parameters.Add(ResourceStrings.eHJNYN113(109432), brabeBex.ExternalNameB);
            parameters.Add(ResourceStrings.eHJNYN113(109454), brabeBex.ColumnPrefix);
            parameters.Add(ResourceStrings.eHJNYN113(109484), brabeBex.RedirectAddress);
            parameters.Add(ResourceStrings.eHJNYN113(109512), ResourceStrings.eHJNYN113(109536));
            string response = AdWordsHttpClient.ReadResponseText(ResourceStrings.eHJNYN113(109576), brabeBex.TokenAddress, headers, parameters);
            // A response with this prefix is treated as an error text and shown as it is.
            if (response.StartsWith(ResourceStrings.eHJNYN113(109588))) {
                messageLabel.Text = response;
                return;
            }
            messageLabel.Text = "";
            // The access token, lifetime in seconds and refresh token are read from the response
            // by their keys.
            accessToken = AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(109606), response);
            int expiresIn = 0;
            int.TryParse(AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(109634), response), out expiresIn);
            string refreshToken = AdWordsHttpClient.FindJsonValue(ResourceStrings.eHJNYN113(109658), response);
            // The stored expiry is set five minutes early so credentials are renewed before they
            // lapse; 3600 seconds becomes 3300, so expiry is now plus 55 minutes. Values of 300 or
            // less are kept as they are, and an unparsable value stays 0, so expiry equals now.
            if (expiresIn > 300) {
                expiresIn -= 300;
            }
            // Expiry is in local time and is stored as text in a resource-defined format.
            DateTime now = DateTime.Now;
            DateTime expiry = now.AddSeconds(expiresIn);
            // Without an access token nothing is stored and the main page comes back.
            if (string.IsNullOrEmpty(accessToken)) {
                ShowPage(tabControl, userInterfacePage);
                return;
            }
            // The account number is trimmed as in the check before sign-in, so the stored keys
            // carry no surrounding spaces.
            string account = accountNumberTextBox.Text.Trim();
            // Each login keeps three entries: the token under the account number, and the expiry
            // and refresh token under suffixed keys.
            owner.SetSettingValue(account, accessToken);
            // The expiry and refresh token are written whenever an access token came back, even if
            // the refresh token is empty.
            owner.SetSettingValue(account + ResourceStrings.eHJNYN113(109688), expiry.ToString(ResourceStrings.eHJNYN113(109708)));
            owner.SetSettingValue(account + ResourceStrings.eHJNYN113(109750), refreshToken);
            // Reloading here lets the count check below see the newly stored profile.
            LoadProfiles();
            // A single saved profile is passed to RewriteSettings without the user picking it.
            if (profileListBox.Items.Count == 1) {
                owner.RewriteSettings(profileListBox.Items[0].ToString());
            }
            // Whether or not a profile was rewritten, the controls page is shown again.
            ShowPage(tabControl, userInterfacePage);
        }
        
        /// <summary>
        /// Both buttons work only while a profile is selected.
        /// </summary>
        private void ProfileListBox_SelectedIndexChanged(object sender, EventArgs e) {
            if (profileListBox.SelectedItem == null) {
                openButton.Enabled = false;
                openDialogButton.Enabled = false;
                return;
            }
            string name = profileListBox.SelectedItem.ToString();
            // The marker is removed before looking up accounts, matching how Button_Click strips
            // it.
            if (name.StartsWith(ResourceStrings.eHJNYN113(109780))) {
                name = name.Substring(1);
            }
            LoadAccounts(name);
            openButton.Enabled = true;
            openDialogButton.Enabled = true;
        }
        
        /// <summary>
        /// Accounts are listed sorted. The one stored for this profile is preselected, or else the
        /// first; with no accounts nothing is selected.
        /// </summary>
        private void LoadAccounts(string name) {
            accountComboBox.Items.Clear();
            // The stored choice is read before filling and compared by exact string equality; a
            // value that matches no account leaves the fallback below to choose.
            string selected = owner.GetLineValue(name + ResourceStrings.eHJNYN113(109786));
            List<string> accounts = new List<string>();
            foreach (string account in owner.FetchAccounts(name)) {
                accounts.Add(account);
            }
            accounts.Sort();
            foreach (string account in accounts) {
                accountComboBox.Items.Add(account);
                if (account == selected) {
                    // The just-added item is last, so Count - 1 is its index; if two listed
                    // accounts equal the stored choice, the later one stays selected.
                    accountComboBox.SelectedIndex = accountComboBox.Items.Count - 1;
                }
            }
            if (accountComboBox.Items.Count > 0 && accountComboBox.SelectedIndex < 0) {
                accountComboBox.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Disposes the component container when called from Dispose(), then lets the base form
        /// release its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Builds two pages in one tab control whose tabs are owner-drawn and 1 pixel high, leaving
        /// page changes to ShowPage. Six buttons share Button_Click, each with a resource-string
        /// Tag; the two open buttons and the download button start disabled.
        /// </summary>
        private void InitializeComponent() {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.userInterfacePage = new System.Windows.Forms.TabPage();
            this.outputGroupBox = new System.Windows.Forms.GroupBox();
            this.accountComboBox = new System.Windows.Forms.ComboBox();
            this.accountComboLabel = new System.Windows.Forms.Label();
            this.openDialogButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.instructionsGroupBox = new System.Windows.Forms.GroupBox();
            this.accountNumberTextBox = new System.Windows.Forms.TextBox();
            this.accountNumberLabel = new System.Windows.Forms.Label();
            this.headerPanel = new System.Windows.Forms.Panel();
            this.headerLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.doneButton = new System.Windows.Forms.Button();
            this.helpButton = new System.Windows.Forms.Button();
            this.browser = new System.Windows.Forms.WebBrowser();
            this.statusLabel = new System.Windows.Forms.Label();
            this.browserPage = new System.Windows.Forms.TabPage();
            this.getDocIdButton = new System.Windows.Forms.Button();
            this.profileListBox = new System.Windows.Forms.ListBox();
            this.downloadButton = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.userInterfacePage.SuspendLayout();
            this.outputGroupBox.SuspendLayout();
            this.instructionsGroupBox.SuspendLayout();
            this.headerPanel.SuspendLayout();
            this.browserPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabControl.Controls.Add(this.userInterfacePage);
            this.tabControl.Controls.Add(this.browserPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl.ItemSize = new System.Drawing.Size(65, 1);
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(584, 562);
            this.tabControl.TabIndex = 1;
            // 
            // userInterfacePage
            // 
            this.userInterfacePage.Controls.Add(this.outputGroupBox);
            this.userInterfacePage.Controls.Add(this.instructionsGroupBox);
            this.userInterfacePage.Controls.Add(this.statusLabel);
            this.userInterfacePage.Controls.Add(this.headerPanel);
            this.userInterfacePage.Controls.Add(this.helpButton);
            this.userInterfacePage.Controls.Add(this.doneButton);
            this.userInterfacePage.Location = new System.Drawing.Point(4, 4);
            this.userInterfacePage.Name = "userInterfacePage";
            this.userInterfacePage.Padding = new System.Windows.Forms.Padding(3);
            this.userInterfacePage.Size = new System.Drawing.Size(576, 553);
            this.userInterfacePage.TabIndex = 0;
            this.userInterfacePage.Text = "User Interface";
            this.userInterfacePage.UseVisualStyleBackColor = true;
            // 
            // outputGroupBox
            // 
            this.outputGroupBox.Controls.Add(this.accountComboBox);
            this.outputGroupBox.Controls.Add(this.accountComboLabel);
            this.outputGroupBox.Controls.Add(this.downloadButton);
            this.outputGroupBox.Controls.Add(this.messageLabel);
            this.outputGroupBox.Controls.Add(this.openDialogButton);
            this.outputGroupBox.Controls.Add(this.openButton);
            this.outputGroupBox.Controls.Add(this.profileListBox);
            this.outputGroupBox.Location = new System.Drawing.Point(23, 242);
            this.outputGroupBox.Name = "outputGroupBox";
            this.outputGroupBox.Size = new System.Drawing.Size(533, 249);
            this.outputGroupBox.TabIndex = 116;
            this.outputGroupBox.TabStop = false;
            this.outputGroupBox.Text = "Output Location";
            // 
            // accountComboBox
            // 
            this.accountComboBox.FormattingEnabled = true;
            this.accountComboBox.Location = new System.Drawing.Point(104, 213);
            this.accountComboBox.Name = "accountComboBox";
            this.accountComboBox.Size = new System.Drawing.Size(270, 23);
            this.accountComboBox.TabIndex = 120;
            // 
            // accountComboLabel
            // 
            this.accountComboLabel.AutoSize = true;
            this.accountComboLabel.ForeColor = System.Drawing.Color.Black;
            this.accountComboLabel.Location = new System.Drawing.Point(20, 216);
            this.accountComboLabel.Name = "accountComboLabel";
            this.accountComboLabel.Size = new System.Drawing.Size(78, 15);
            this.accountComboLabel.TabIndex = 119;
            this.accountComboLabel.Text = "Recent Paths";
            // 
            // openDialogButton
            // 
            this.openDialogButton.Enabled = false;
            this.openDialogButton.ForeColor = System.Drawing.Color.Black;
            this.openDialogButton.Location = new System.Drawing.Point(400, 106);
            this.openDialogButton.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.openDialogButton.Name = "openDialogButton";
            this.openDialogButton.Size = new System.Drawing.Size(110, 23);
            this.openDialogButton.TabIndex = 110;
            this.openDialogButton.Tag = ResourceStrings.eHJNYN113(110146);
            this.openDialogButton.Text = "Open...";
            this.openDialogButton.UseVisualStyleBackColor = true;
            this.openDialogButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // openButton
            // 
            this.openButton.Enabled = false;
            this.openButton.ForeColor = System.Drawing.Color.Black;
            this.openButton.Location = new System.Drawing.Point(400, 185);
            this.openButton.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(110, 23);
            this.openButton.TabIndex = 3;
            this.openButton.Tag = ResourceStrings.eHJNYN113(110210);
            this.openButton.Text = "Open";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.ForeColor = System.Drawing.Color.OrangeRed;
            this.messageLabel.Location = new System.Drawing.Point(380, 25);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(147, 77);
            this.messageLabel.TabIndex = 111;
            // 
            // instructionsGroupBox
            // 
            this.instructionsGroupBox.Controls.Add(this.accountNumberLabel);
            this.instructionsGroupBox.Controls.Add(this.accountNumberTextBox);
            this.instructionsGroupBox.Controls.Add(this.getDocIdButton);
            this.instructionsGroupBox.Location = new System.Drawing.Point(23, 138);
            this.instructionsGroupBox.Name = "instructionsGroupBox";
            this.instructionsGroupBox.Size = new System.Drawing.Size(533, 70);
            this.instructionsGroupBox.TabIndex = 115;
            this.instructionsGroupBox.TabStop = false;
            this.instructionsGroupBox.Text = "Instructions";
            // 
            // accountNumberTextBox
            // 
            this.accountNumberTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.accountNumberTextBox.Location = new System.Drawing.Point(126, 29);
            this.accountNumberTextBox.Name = "accountNumberTextBox";
            this.accountNumberTextBox.Size = new System.Drawing.Size(248, 21);
            this.accountNumberTextBox.TabIndex = 115;
            // 
            // accountNumberLabel
            // 
            this.accountNumberLabel.AutoSize = true;
            this.accountNumberLabel.ForeColor = System.Drawing.Color.Black;
            this.accountNumberLabel.Location = new System.Drawing.Point(17, 31);
            this.accountNumberLabel.Name = "accountNumberLabel";
            this.accountNumberLabel.Size = new System.Drawing.Size(102, 15);
            this.accountNumberLabel.TabIndex = 116;
            this.accountNumberLabel.Text = "Account number:";
            // 
            // headerPanel
            // 
            this.headerPanel.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.headerPanel.Controls.Add(this.headerLabel);
            this.headerPanel.Controls.Add(this.titleLabel);
            this.headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headerPanel.Font = new System.Drawing.Font(ResourceStrings.eHJNYN113(110856), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerPanel.Location = new System.Drawing.Point(3, 3);
            this.headerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.headerPanel.Name = "headerPanel";
            this.headerPanel.Padding = new System.Windows.Forms.Padding(10);
            this.headerPanel.Size = new System.Drawing.Size(570, 55);
            this.headerPanel.TabIndex = 108;
            // 
            // headerLabel
            // 
            this.headerLabel.BackColor = System.Drawing.Color.Transparent;
            this.headerLabel.Font = new System.Drawing.Font(ResourceStrings.eHJNYN113(110922), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerLabel.ForeColor = System.Drawing.Color.Black;
            this.headerLabel.Location = new System.Drawing.Point(146, 10);
            this.headerLabel.Margin = new System.Windows.Forms.Padding(0);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(414, 34);
            this.headerLabel.TabIndex = 100;
            this.headerLabel.Text = "A sub-account of the account you are currently logged into. This should be some r" +
    "eally abstract boilerplate";
            // 
            // titleLabel
            // 
            this.titleLabel.BackColor = System.Drawing.Color.Transparent;
            this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLabel.ForeColor = System.Drawing.Color.Black;
            this.titleLabel.Location = new System.Drawing.Point(1, 1);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(10);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(135, 53);
            this.titleLabel.TabIndex = 99;
            this.titleLabel.Text = "instructions (abstract boiler plate)";
            this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // doneButton
            // 
            this.doneButton.Font = new System.Drawing.Font(ResourceStrings.eHJNYN113(111392), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.doneButton.ForeColor = System.Drawing.Color.Black;
            this.doneButton.Location = new System.Drawing.Point(495, 515);
            this.doneButton.Name = "doneButton";
            this.doneButton.Size = new System.Drawing.Size(75, 23);
            this.doneButton.TabIndex = 105;
            this.doneButton.Tag = ResourceStrings.eHJNYN113(111454);
            this.doneButton.Text = "Done";
            this.doneButton.UseVisualStyleBackColor = true;
            this.doneButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // helpButton
            // 
            this.helpButton.Font = new System.Drawing.Font(ResourceStrings.eHJNYN113(111310), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.helpButton.ForeColor = System.Drawing.Color.Black;
            this.helpButton.Location = new System.Drawing.Point(10, 515);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(75, 23);
            this.helpButton.TabIndex = 107;
            this.helpButton.Tag = ResourceStrings.eHJNYN113(111368);
            this.helpButton.Text = "Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // browser
            // 
            this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browser.Location = new System.Drawing.Point(3, 3);
            this.browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.browser.Name = "browser";
            this.browser.Size = new System.Drawing.Size(570, 547);
            this.browser.TabIndex = 1;
            this.browser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.Browser_DocumentCompleted);
            // 
            // statusLabel
            // 
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            this.statusLabel.Font = new System.Drawing.Font(ResourceStrings.eHJNYN113(110466), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusLabel.ForeColor = System.Drawing.Color.ForestGreen;
            this.statusLabel.Location = new System.Drawing.Point(20, 77);
            this.statusLabel.Margin = new System.Windows.Forms.Padding(20, 10, 20, 0);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(536, 34);
            this.statusLabel.TabIndex = 109;
            this.statusLabel.Text = ResourceStrings.eHJNYN113(110536);
            // 
            // browserPage
            // 
            this.browserPage.Controls.Add(this.browser);
            this.browserPage.Location = new System.Drawing.Point(4, 4);
            this.browserPage.Name = "browserPage";
            this.browserPage.Padding = new System.Windows.Forms.Padding(3);
            this.browserPage.Size = new System.Drawing.Size(576, 553);
            this.browserPage.TabIndex = 1;
            this.browserPage.Text = "Embedded Browser";
            this.browserPage.UseVisualStyleBackColor = true;
            // 
            // getDocIdButton
            // 
            this.getDocIdButton.ForeColor = System.Drawing.Color.Black;
            this.getDocIdButton.Location = new System.Drawing.Point(400, 27);
            this.getDocIdButton.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.getDocIdButton.Name = "getDocIdButton";
            this.getDocIdButton.Size = new System.Drawing.Size(110, 23);
            this.getDocIdButton.TabIndex = 2;
            this.getDocIdButton.Tag = ResourceStrings.eHJNYN113(110430);
            this.getDocIdButton.Text = "Get doc id...";
            this.getDocIdButton.UseVisualStyleBackColor = true;
            this.getDocIdButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // profileListBox
            // 
            this.profileListBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.profileListBox.FormattingEnabled = true;
            this.profileListBox.ItemHeight = 15;
            this.profileListBox.Location = new System.Drawing.Point(20, 25);
            this.profileListBox.Name = "profileListBox";
            this.profileListBox.Size = new System.Drawing.Size(354, 182);
            this.profileListBox.TabIndex = 1;
            this.profileListBox.SelectedIndexChanged += new System.EventHandler(this.ProfileListBox_SelectedIndexChanged);
            // 
            // downloadButton
            // 
            this.downloadButton.Enabled = false;
            this.downloadButton.ForeColor = System.Drawing.Color.Black;
            this.downloadButton.Location = new System.Drawing.Point(400, 135);
            this.downloadButton.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.downloadButton.Name = "downloadButton";
            this.downloadButton.Size = new System.Drawing.Size(110, 44);
            this.downloadButton.TabIndex = 112;
            this.downloadButton.Tag = ResourceStrings.eHJNYN113(110032);
            this.downloadButton.Text = "Download...";
            this.downloadButton.UseVisualStyleBackColor = true;
            this.downloadButton.Click += new System.EventHandler(this.Button_Click);
            // 
            // AuthorizationForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(584, 562);
            this.Controls.Add(this.tabControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ForeColor = System.Drawing.Color.DimGray;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AuthorizationForm";
            this.Text = ResourceStrings.eHJNYN113(111626);
            this.tabControl.ResumeLayout(false);
            this.userInterfacePage.ResumeLayout(false);
            this.outputGroupBox.ResumeLayout(false);
            this.outputGroupBox.PerformLayout();
            this.instructionsGroupBox.ResumeLayout(false);
            this.instructionsGroupBox.PerformLayout();
            this.headerPanel.ResumeLayout(false);
            this.browserPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Both pages start attached; after the first ShowPage only one remains.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl;
        
        private System.Windows.Forms.TabPage userInterfacePage;
        
        private System.Windows.Forms.GroupBox outputGroupBox;
        
        private System.Windows.Forms.GroupBox instructionsGroupBox;
        
        /// <summary>
        /// Filled only by LoadAccounts, sorted, from the owner's account lookup.
        /// </summary>
        private System.Windows.Forms.ComboBox accountComboBox;
        
        private System.Windows.Forms.Label headerLabel;
        
        private System.Windows.Forms.Label titleLabel;
        
        private System.Windows.Forms.Button openDialogButton;
        
        private System.Windows.Forms.Button openButton;
        
        private System.Windows.Forms.Label accountComboLabel;
        
        private System.Windows.Forms.Label messageLabel;
        
        private System.Windows.Forms.Label accountNumberLabel;
        
        /// <summary>
        /// Read trimmed twice: to allow sign-in and to key the stored tokens.
        /// </summary>
        private System.Windows.Forms.TextBox accountNumberTextBox;
        
        private System.Windows.Forms.Panel headerPanel;
        
        private System.Windows.Forms.Button doneButton;
        
        private System.Windows.Forms.Button helpButton;
        
        private System.Windows.Forms.Label statusLabel;
        
        private System.Windows.Forms.WebBrowser browser;
        
        /// <summary>
        /// Kept in this field so ShowPage can attach it again after removing it.
        /// </summary>
        private System.Windows.Forms.TabPage browserPage;
        
        private System.Windows.Forms.Button getDocIdButton;
        
        private System.Windows.Forms.ListBox profileListBox;
        
        /// <summary>
        /// Starts disabled; only the constructor given a non-null list enables it.
        /// </summary>
        private System.Windows.Forms.Button downloadButton;
    }
}
