/*
 * Shows a fixed-size dialog filled by one web browser, which navigates on load to a page name
 * built in the constructor from a lower-cased tag and an optional query message.
 */
using System;
using System.Windows.Forms;

namespace brabeBex
{
	internal class BrowserForm : Form
	{
		private System.ComponentModel.Container components = null;
		private string BrowserURL = "";
		private WebBrowser browser;
		internal BrowserForm(string inTag,string inMessage)
		{
			InitializeComponent();

			if(!string.IsNullOrEmpty(inTag))
			{
				if(!string.IsNullOrEmpty(inMessage))
				{
					// The page is still the lower-cased topic plus ".html"; the message follows it
					// unchanged as the query.
					BrowserURL = BrowserURL + inTag.ToLower() + ".html?" + inMessage;
				}
				else
				{
					// With no message, tag "Help" gives "help.html"; an empty or null tag leaves
					// the URL empty.
					BrowserURL = BrowserURL + inTag.ToLower() + ".html";
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			browser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			browser.Dock = System.Windows.Forms.DockStyle.Fill;
			browser.Location = new System.Drawing.Point(0,0);
			browser.Margin = new System.Windows.Forms.Padding(0);
			browser.MinimumSize = new System.Drawing.Size(20,20);
			browser.Name = "Browser"; 
			browser.Size = new System.Drawing.Size(772, 550);
			browser.TabIndex = 2;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(772, 550);
			this.Controls.Add(browser);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ForeColor = System.Drawing.Color.DimGray;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "DiagForm";
			this.Text = "";
			this.Load += new System.EventHandler(this.BrowserForm_Load);
			this.ResumeLayout(false);
		}

		private void BrowserForm_Load(object sender, EventArgs e)
		{
			this.Text = "";
			browser.Navigate(BrowserURL);
			this.Text = "";
		}
	}
}
