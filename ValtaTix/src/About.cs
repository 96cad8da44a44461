/*
 * The text is read from Application when the form is built; Enter presses OK through AcceptButton,
 * and OK ends ShowDialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace ValtaTix
{
    /// <summary>
    /// Shows the product, version and company of the assembly; OK closes it. The caller sets the
    /// title.
    /// </summary>
    public class About : Form
    {
        private Label laAboutText;
        private Button btnOk;

        public About()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.laAboutText = new Label();
            this.btnOk = new Button();
            this.SuspendLayout();
            // 
            // laAboutText
            // 
            this.laAboutText.Location = new System.Drawing.Point(12, 12);
            this.laAboutText.Name = "laAboutText";
            this.laAboutText.Size = new System.Drawing.Size(276, 60);
            this.laAboutText.Text = Application.ProductName + "\n" + Application.ProductVersion + "\n" + Application.CompanyName;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(213, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            // 
            // About
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(300, 115);
            this.Controls.Add(this.laAboutText);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
