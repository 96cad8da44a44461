/*
 * Draws a one-pixel bevelled frame on every paint, with gray along the bottom and right edges and
 * beige along the left and top.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LimaForms
{
    public class Panel : System.Windows.Forms.Panel
    {
        public Panel()
        {
            this.Paint += new PaintEventHandler(this.PanelPaint);
        }

        private void PanelPaint(object sender, PaintEventArgs e)
        {
            Graphics g = CreateGraphics();

            /* Gray dark border */
            Pen pen = new Pen(Color.FromName("Gray"), 1);
            Point pp, pp2, pp3;

            pp = new Point(0, this.Height - 1);
            pp2 = new Point(this.Width - 1, this.Height - 1);
            pp3 = new Point(this.Width - 1, 0);
            g.DrawLine(pen, pp, pp2);
            g.DrawLine(pen, pp2, pp3);

            /* Beige light border */
            pen.Dispose();
            pen = new Pen(Color.FromName("Beige"), 1);
            // Beige stops one pixel short of the gray lines. For a 100x50 panel, gray runs
            // (0,49)-(99,49)-(99,0) and beige runs (0,48)-(0,0)-(98,0).
            pp = new Point(0, this.Height - 2);
            pp2 = new Point(0, 0);
            pp3 = new Point(this.Width - 2, 0);
            g.DrawLine(pen, pp, pp2);
            g.DrawLine(pen, pp2, pp3);

            pen.Dispose();
            g.Dispose();
        }
    }
}
