using System;
using System.Windows.Forms;
using Resources;

namespace brabeBex
{
    public class CredentialsDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Label txtHeader;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label pwdLbl;
        private System.Windows.Forms.TextBox pwdId;
        private System.Windows.Forms.TextBox usrIdId;
        private System.Windows.Forms.Label usrCodeLbl;
        private System.Windows.Forms.TextBox custIdId;
        private System.Windows.Forms.Label custCodeLbl;
        private System.Windows.Forms.Label hintLbl;

        /// <summary>
        /// These stay null until OK is pressed; Cancel or closing the window leaves them unchanged,
        /// so read them only after ShowDialog returns OK.
        /// </summary>
        internal string PrimaryText { get; set; }

        internal string SecondaryText { get; set; }

        internal string TertiaryText { get; set; }

        public CredentialsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the form closes with OK, because okBtn's DialogResult is OK; Enter also
        /// lands here through AcceptButton. Text is copied as typed, untrimmed and possibly empty.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            PrimaryText = pwdId.Text;
            SecondaryText = usrIdId.Text;
            TertiaryText = custIdId.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form-Designer-generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.okBtn = new System.Windows.Forms.Button();
            this.txtHeader = new System.Windows.Forms.Label();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.pwdLbl = new System.Windows.Forms.Label();
            this.pwdId = new System.Windows.Forms.TextBox();
            this.usrIdId = new System.Windows.Forms.TextBox();
            this.usrCodeLbl = new System.Windows.Forms.Label();
            this.custIdId = new System.Windows.Forms.TextBox();
            this.custCodeLbl = new System.Windows.Forms.Label();
            this.hintLbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(189, 198);
            this.okBtn.Name = ResourceStrings.eHJNYN113(15552);
            this.okBtn.Size = new System.Drawing.Size(86, 25);
            this.okBtn.TabIndex = 2;
            this.okBtn.Text = ResourceStrings.eHJNYN113(15570);
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // txtHeader
            // 
            this.txtHeader.Location = new System.Drawing.Point(12, 9);
            this.txtHeader.Name = ResourceStrings.eHJNYN113(15578);
            this.txtHeader.Size = new System.Drawing.Size(272, 57);
            this.txtHeader.TabIndex = 3;
            this.txtHeader.Text = ResourceStrings.eHJNYN113(15594);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(12, 198);
            this.cancelBtn.Name = ResourceStrings.eHJNYN113(15848);
            this.cancelBtn.Size = new System.Drawing.Size(86, 25);
            this.cancelBtn.TabIndex = 4;
            this.cancelBtn.Text = ResourceStrings.eHJNYN113(15866);
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // pwdLbl
            // 
            this.pwdLbl.AutoSize = true;
            this.pwdLbl.Location = new System.Drawing.Point(18, 72);
            this.pwdLbl.Name = ResourceStrings.eHJNYN113(15882);
            this.pwdLbl.Size = new System.Drawing.Size(58, 13);
            this.pwdLbl.TabIndex = 5;
            this.pwdLbl.Text = ResourceStrings.eHJNYN113(15898);
            // 
            // pwdId
            // 
            this.pwdId.Location = new System.Drawing.Point(82, 69);
            this.pwdId.Name = ResourceStrings.eHJNYN113(15920);
            this.pwdId.Size = new System.Drawing.Size(178, 20);
            this.pwdId.TabIndex = 6;
            // 
            // usrIdId
            // 
            this.usrIdId.Location = new System.Drawing.Point(82, 119);
            this.usrIdId.Name = ResourceStrings.eHJNYN113(15954);
            this.usrIdId.Size = new System.Drawing.Size(178, 20);
            this.usrIdId.TabIndex = 8;
            // 
            // usrCodeLbl
            // 
            this.usrCodeLbl.AutoSize = true;
            this.usrCodeLbl.Location = new System.Drawing.Point(33, 122);
            this.usrCodeLbl.Name = ResourceStrings.eHJNYN113(15984);
            this.usrCodeLbl.Size = new System.Drawing.Size(43, 13);
            this.usrCodeLbl.TabIndex = 7;
            this.usrCodeLbl.Text = ResourceStrings.eHJNYN113(16000);
            // 
            // custIdId
            // 
            this.custIdId.Location = new System.Drawing.Point(82, 145);
            this.custIdId.Name = ResourceStrings.eHJNYN113(16018);
            this.custIdId.Size = new System.Drawing.Size(178, 20);
            this.custIdId.TabIndex = 10;
            // 
            // custCodeLbl
            // 
            this.custCodeLbl.AutoSize = true;
            this.custCodeLbl.Location = new System.Drawing.Point(23, 148);
            this.custCodeLbl.Name = ResourceStrings.eHJNYN113(16052);
            this.custCodeLbl.Size = new System.Drawing.Size(53, 13);
            this.custCodeLbl.TabIndex = 9;
            this.custCodeLbl.Text = ResourceStrings.eHJNYN113(16068);
            // 
            // hintLbl
            // 
            this.hintLbl.AutoSize = true;
            this.hintLbl.Location = new System.Drawing.Point(79, 92);
            this.hintLbl.Name = ResourceStrings.eHJNYN113(16088);
            this.hintLbl.Size = new System.Drawing.Size(165, 13);
            this.hintLbl.TabIndex = 11;
            this.hintLbl.Text = ResourceStrings.eHJNYN113(16104);
            // 
            // CredentialsDialog
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(287, 235);
            this.Controls.Add(this.hintLbl);
            this.Controls.Add(this.custIdId);
            this.Controls.Add(this.custCodeLbl);
            this.Controls.Add(this.usrIdId);
            this.Controls.Add(this.usrCodeLbl);
            this.Controls.Add(this.pwdId);
            this.Controls.Add(this.pwdLbl);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.txtHeader);
            this.Controls.Add(this.okBtn);
            this.Name = ResourceStrings.eHJNYN113(16172);
            this.Text = ResourceStrings.eHJNYN113(16204);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
