using System;
using System.Drawing;
using System.Windows.Forms;

namespace LimaForms
{
    /// <summary>
    /// Activity bar: with Mode None it stays empty, with Pending a block moves one step each
    /// Interval and starts again at the left once it passes the right edge.
    /// </summary>
    public class ProgressBar : System.Windows.Forms.Panel
    {
        private Timer mTimer;
        private ActionMode mMode;
        private int mStep;

        public ProgressBar()
        {
            mTimer = new Timer();
            mTimer.Tick += new EventHandler(this.TimerTick);
            mMode = ActionMode.None;
            this.Paint += new PaintEventHandler(this.ProgressBarPaint);
        }

        public int Interval
        {
            get { return mTimer.Interval; }
            set { mTimer.Interval = value; }
        }

        public ActionMode Mode
        {
            get { return mMode; }
            set
            {
                mMode = value;
                mStep = 0;
                mTimer.Enabled = (mMode == ActionMode.Pending);
                this.Invalidate();
            }
        }

        private void TimerTick(object sender, EventArgs e)
        {
            mStep++;
            this.Invalidate();
        }

        private void ProgressBarPaint(object sender, PaintEventArgs e)
        {
            if (mMode != ActionMode.Pending)
            {
                return;
            }
            // The block is a quarter of the width; a bar 100 wide shows it at 0, 10, 20 ... 90,
            // then at 0 again.
            int blockWidth = this.ClientSize.Width / 4;
            int stepWidth = Math.Max(1, this.ClientSize.Width / 10);
            int x = (mStep * stepWidth) % Math.Max(1, this.ClientSize.Width);
            e.Graphics.FillRectangle(SystemBrushes.Highlight, x, 1, blockWidth, this.ClientSize.Height - 2);
        }
    }
}
