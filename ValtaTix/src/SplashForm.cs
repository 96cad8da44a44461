using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ValtaTix
{
    /// <summary>
    /// Start screen with the product name and version. It closes itself once it has been up for
    /// the given time, so nothing of it stays on screen when its thread ends.
    /// </summary>
    public class SplashForm : Form
    {
        private Label laSplashText;
        private Timer mTimer;
        private Stopwatch mUpTime;

        public SplashForm(int pMilliseconds)
        {
            this.InitializeComponent();
            mUpTime = new Stopwatch();
            mTimer.Interval = pMilliseconds;
        }

        private void InitializeComponent()
        {
            this.laSplashText = new Label();
            this.mTimer = new Timer();
            this.SuspendLayout();
            // 
            // laSplashText
            // 
            this.laSplashText.Dock = DockStyle.Fill;
            this.laSplashText.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.laSplashText.Name = "laSplashText";
            this.laSplashText.Text = Application.ProductName + "\n" + Application.ProductVersion;
            this.laSplashText.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mTimer
            // 
            this.mTimer.Tick += new EventHandler(this.KillMe);
            // 
            // SplashForm
            // 
            this.ClientSize = new System.Drawing.Size(320, 120);
            this.Controls.Add(this.laSplashText);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.SplashFormShown);
            this.ResumeLayout(false);
        }

        private void SplashFormShown(object sender, EventArgs e)
        {
            mUpTime.Start();
            mTimer.Start();
        }

        /// <summary>
        /// Milliseconds since the splash showed, 0 before that.
        /// </summary>
        public long GetUpMilliseconds()
        {
            return mUpTime.ElapsedMilliseconds;
        }

        public void KillMe(object sender, EventArgs e)
        {
            mTimer.Stop();
            this.Close();
        }
    }
}
