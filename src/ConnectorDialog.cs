/*
 * Defines a fixed-size progress window with a read-only text box that the caller fills, and a
 * Cancel button that Escape also presses to close the window with a Cancel result.
 */
namespace brabeBex {
    using System;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Progress window of RunFunctionReports: it shows which request runs and the rows read so far,
    /// and its Cancel button sets DialogResult to Cancel, which the loop reads between requests.
    /// </summary>
    internal class ConnectorDialog : System.Windows.Forms.Form {
        
        /// <summary>
        /// Set once the window has been shown, so it is shown only once.
        /// </summary>
        internal bool isShown;
        
        private System.ComponentModel.IContainer components = null;
        
        internal ConnectorDialog() {
            InitializeComponent();
        }
        
        private void ConnectorDialog_Shown(object sender, EventArgs e) {
            isShown = true;
        }
        
        /// <summary>
        /// components is never assigned here and stays null, so only the base disposal does any
        /// work.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.outputTextBox = new System.Windows.Forms.TextBox();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // outputTextBox
            // 
            this.outputTextBox.Location = new System.Drawing.Point(12, 12);
            this.outputTextBox.Multiline = true;
            this.outputTextBox.Name = "outputTextBox";
            this.outputTextBox.ReadOnly = true;
            this.outputTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.outputTextBox.Size = new System.Drawing.Size(360, 120);
            this.outputTextBox.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(297, 142);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // ConnectorDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(384, 177);
            this.Controls.Add(this.outputTextBox);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConnectorDialog";
            this.Text = "Report";
            this.Shown += new System.EventHandler(this.ConnectorDialog_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        /// <summary>
        /// Internal so the running code can write progress text here; the user can scroll it but
        /// cannot edit it.
        /// </summary>
        internal System.Windows.Forms.TextBox outputTextBox;
        
        private System.Windows.Forms.Button cancelButton;
    }
}
