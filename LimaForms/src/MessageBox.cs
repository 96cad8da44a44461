/*
 * A bordered panel used as an in-place message: setting Text fills a bold auto-sized label,
 * centres it, then shows the panel above its siblings.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LimaForms
{
    public class MessageBox : Panel
    {
        private Label laMBoxText;

        public MessageBox()
        {
            this.InitializeComponent();

            this.Controls.Add(this.laMBoxText);
        }

        private void InitializeComponent()
        {
            this.laMBoxText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // laMBoxText
            // 
            this.laMBoxText.AutoSize = true;
            this.laMBoxText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.laMBoxText.Location = new System.Drawing.Point(0, 0);
            this.laMBoxText.Name = "laMBoxText";
            this.laMBoxText.Size = new System.Drawing.Size(100, 23);
            this.laMBoxText.TabIndex = 0;
            this.laMBoxText.Text = "laMBoxText";
            this.ResumeLayout(false);
        }
        
        public string Text
        {
            set
            {
                int border = 20;
                // Caps the label at the panel size less a 20-pixel margin on each side. The label
                // resizes when its text is set on the next line and is then centred; a 300x100
                // panel with a 120x13 label places it at (90, 43).
                this.laMBoxText.MaximumSize = new Size(this.Width - 2 * border, this.Height - 2 * border);
                this.laMBoxText.Text = value;
                
                int posX = (this.Width - this.laMBoxText.Width) / 2;
                int posY = (this.Height - this.laMBoxText.Height) / 2;
                this.laMBoxText.Location = new Point(posX, posY);
                
                this.Visible = true;
                this.BringToFront();
            }
            get { return this.laMBoxText.Text; }
        }
    }
}
