using System.Drawing;
using System.Windows.Forms;

namespace LimaForms
{
    /// <summary>
    /// Etched separator line: gray with beige beside it, the colours of Panel's border.
    /// </summary>
    public class Spacer : Control
    {
        public enum SType { Horizontal, Vertical };
        private SType mSpacerType;

        public Spacer()
        {
            this.Paint += new PaintEventHandler(this.SpacerPaint);
        }

        public SType SpacerType
        {
            get { return mSpacerType; }
            set { mSpacerType = value; this.Invalidate(); }
        }

        private void SpacerPaint(object sender, PaintEventArgs e)
        {
            Pen dark = new Pen(Color.FromName("Gray"), 1);
            Pen light = new Pen(Color.FromName("Beige"), 1);

            // Horizontal runs along the top two rows, vertical along the left two columns.
            if (mSpacerType == SType.Horizontal)
            {
                e.Graphics.DrawLine(dark, 0, 0, this.Width - 1, 0);
                e.Graphics.DrawLine(light, 0, 1, this.Width - 1, 1);
            }
            else
            {
                e.Graphics.DrawLine(dark, 0, 0, 0, this.Height - 1);
                e.Graphics.DrawLine(light, 1, 0, 1, this.Height - 1);
            }
            dark.Dispose();
            light.Dispose();
        }
    }
}
