/*
 * Extends the WinForms list view with a right-click menu holding two commands: copy the selected
 * rows to the clipboard as text, and select every row. The menu is built once in the constructor
 * and attached as the control's context menu. A right mouse press also shows it at the cursor.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace LimaForms
{
    public class ListView : System.Windows.Forms.ListView
    {
        private ContextMenuStrip mRightClickMenuStrip;

        public ListView()
        {
            this.MouseDown += new MouseEventHandler(MouseDownHandler);

            this.mRightClickMenuStrip = new ContextMenuStrip();

            this.mRightClickMenuStrip.Items.Add(Properties.Resources.copy, null, new EventHandler(CopyClickHandler));
            this.mRightClickMenuStrip.Items.Add(Properties.Resources.select_all, null, new EventHandler(SelectAllClickHandler));

            this.ContextMenuStrip = this.mRightClickMenuStrip;
        }

        private void MouseDownHandler(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                this.ContextMenuStrip.Show(this, e.Location);
            }
        }

        private void CopyClickHandler(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            if (SelectedItems.Count > 0)
            {
                foreach (ListViewItem qItem in SelectedItems)
                {
                    // Index 0 is the item's own text. Every sub-item except the last gets a
                    // trailing space, and the last one ends the line, so sub-items "a", "b", "c"
                    // give "a b c" plus a newline.
                    for (int i = 0; i < qItem.SubItems.Count - 1; i++)
                    {
                        stringBuilder.Append(qItem.SubItems[i].Text + " ");
                    }
                    stringBuilder.AppendLine(qItem.SubItems[qItem.SubItems.Count - 1].Text);
                }
            }
            else
            {
                // With nothing selected, the clipboard receives a lone newline, so SetText is
                // never passed an empty string.
                stringBuilder.AppendLine();
            }
            Clipboard.SetText(stringBuilder.ToString());
        }

        private void SelectAllClickHandler(object sender, EventArgs e)
        {
            foreach (ListViewItem qItem in this.Items)
            {
                qItem.Selected = true;
            }
        }

    }
}
