/*
 * Collects a login and a password in a fixed-size dialog whose texts the caller fills in through
 * the write-only Label and Button properties. Enter presses OK through AcceptButton and Escape
 * presses Cancel through CancelButton.
 */
using System;
using System.Windows.Forms;

namespace LimaForms
{
    /// <summary>
    /// Asks for a login and a password. OK hands both to OnButtonOkClick and closes the dialog;
    /// Cancel closes it without the event.
    /// </summary>
    public class AuthDialog : Form
    {
        private Label laTop;
        private Label laHelp;
        private Label laLogin;
        private Label laPasswd;
        private System.Windows.Forms.TextBox tbLogin;
        private System.Windows.Forms.TextBox tbPasswd;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// Carries the two typed strings beside the usual sender and event arguments; the sender
        /// passed is the dialog itself.
        /// </summary>
        public delegate void OkClickEvent(object pSender, EventArgs pEArgs, string pLogin, string pPasswd);
        public event OkClickEvent OnButtonOkClick;

        public AuthDialog()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.laTop = new Label();
            this.laHelp = new Label();
            this.laLogin = new Label();
            this.laPasswd = new Label();
            this.tbLogin = new System.Windows.Forms.TextBox();
            this.tbPasswd = new System.Windows.Forms.TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // laTop
            // 
            this.laTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.laTop.Location = new System.Drawing.Point(12, 9);
            this.laTop.Name = "laTop";
            this.laTop.Size = new System.Drawing.Size(300, 18);
            // 
            // laHelp
            // 
            this.laHelp.Location = new System.Drawing.Point(12, 32);
            this.laHelp.Name = "laHelp";
            this.laHelp.Size = new System.Drawing.Size(300, 40);
            // 
            // laLogin
            // 
            this.laLogin.Location = new System.Drawing.Point(12, 82);
            this.laLogin.Name = "laLogin";
            this.laLogin.Size = new System.Drawing.Size(90, 18);
            // 
            // tbLogin
            // 
            this.tbLogin.Location = new System.Drawing.Point(110, 79);
            this.tbLogin.Name = "tbLogin";
            this.tbLogin.Size = new System.Drawing.Size(200, 20);
            this.tbLogin.TabIndex = 0;
            // 
            // laPasswd
            // 
            this.laPasswd.Location = new System.Drawing.Point(12, 110);
            this.laPasswd.Name = "laPasswd";
            this.laPasswd.Size = new System.Drawing.Size(90, 18);
            // 
            // tbPasswd
            // 
            this.tbPasswd.Location = new System.Drawing.Point(110, 107);
            this.tbPasswd.Name = "tbPasswd";
            this.tbPasswd.Size = new System.Drawing.Size(200, 20);
            this.tbPasswd.TabIndex = 1;
            this.tbPasswd.UseSystemPasswordChar = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(154, 142);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.btnOkClick);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(235, 142);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // AuthDialog
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 177);
            this.Controls.Add(this.laTop);
            this.Controls.Add(this.laHelp);
            this.Controls.Add(this.laLogin);
            this.Controls.Add(this.tbLogin);
            this.Controls.Add(this.laPasswd);
            this.Controls.Add(this.tbPasswd);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private void btnOkClick(object sender, EventArgs e)
        {
            if (OnButtonOkClick != null)
            {
                OnButtonOkClick(this, e, this.tbLogin.Text, this.tbPasswd.Text);
            }
            // Set before Close so that code waiting on ShowDialog reads OK; Cancel gets its result
            // from the button's own DialogResult instead.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        public string LabelTopText { set { this.laTop.Text = value; } }
        public string LabelHelpText { set { this.laHelp.Text = value; } }
        public string LabelLoginText { set { this.laLogin.Text = value; } }
        public string LabelPasswdText { set { this.laPasswd.Text = value; } }
        public string ButtonOkText { set { this.btnOk.Text = value; } }
        public string ButtonCancelText { set { this.btnCancel.Text = value; } }
    }
}
