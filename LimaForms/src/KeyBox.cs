using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LimaForms
{
    /// <summary>
    /// Licence key entry: six boxes of four letters or digits. Text joins them with '-', so a full
    /// key has 29 characters, e.g. ABCD-1234-EFGH-5678-IJKL-9012.
    /// </summary>
    public class KeyBox : UserControl
    {
        private const int WM_PASTE = 0x302;
        private const int GROUPS = 6;
        private TextBox[] mTb;
        private string[] mKept;
        private bool mLock;

        public delegate void KeyBoxEventHandler();
        public event KeyBoxEventHandler KeyBoxFilled;
        public event KeyBoxEventHandler KeyBoxUnFilled;
        public event KeyBoxEventHandler KeyformatInvalid;

        public KeyBox()
        {
            mTb = new TextBox[GROUPS];
            mKept = new string[GROUPS];
            for (int i = 0; i < GROUPS; i++)
            {
                mTb[i] = new TextBox();
                mTb[i].Name = "tbKey" + i;
                mTb[i].Location = new Point(i * 56, 0);
                mTb[i].Size = new Size(44, 20);
                mTb[i].TabIndex = i;
                mTb[i].TbTextChanged += new TextBox.LimaTbEvent(this.TbTextChanged);
                mTb[i].TbFull += new TextBox.LimaTbEvent(this.TbFull);
                mKept[i] = "";
                this.Controls.Add(mTb[i]);
                if (i > 0)
                {
                    mTb[i - 1].SetNextTb(mTb[i]);
                    Label laDash = new Label();
                    laDash.Text = "-";
                    laDash.Location = new Point(i * 56 - 10, 3);
                    laDash.Size = new Size(8, 14);
                    this.Controls.Add(laDash);
                }
            }
        }

        public override string Text
        {
            get
            {
                string[] groups = new string[GROUPS];
                for (int i = 0; i < GROUPS; i++)
                {
                    groups[i] = mTb[i].Text;
                }
                return string.Join("-", groups);
            }
        }

        public void Clear()
        {
            for (int i = 0; i < GROUPS; i++)
            {
                mTb[i].Text = "";
            }
            mTb[0].Focus();
        }

        /// <summary>
        /// Only the box being typed in hands the focus on, so boxes filled by a paste do not take
        /// it from where KeyBoxFilled put it.
        /// </summary>
        private void TbFull(TextBox pTb)
        {
            if (pTb.Focused && pTb.EData.Next != null)
            {
                pTb.EData.Next.Focus();
            }
        }

        /// <summary>
        /// A paste, or more than four characters at once, must be a whole key and is spread over
        /// the six boxes; anything else must be letters and digits. What breaks the format is
        /// taken back.
        /// </summary>
        private void TbTextChanged(TextBox pTb)
        {
            if (mLock)
            {
                return;
            }
            mLock = true;
            int index = System.Array.IndexOf(mTb, pTb);
            bool valid;
            if (pTb.EData.Msg == WM_PASTE || pTb.Text.Length > 4)
            {
                string inserted = (pTb.EData.Length > 4) ? pTb.EData.Text : pTb.Text;
                valid = Regex.IsMatch(inserted, @"^[0-9A-Za-z]{4}(-[0-9A-Za-z]{4}){5}$");
                if (valid)
                {
                    string[] groups = inserted.Split('-');
                    for (int i = 0; i < GROUPS; i++)
                    {
                        mTb[i].Text = groups[i];
                        mKept[i] = groups[i];
                    }
                }
            }
            else
            {
                valid = Regex.IsMatch(pTb.Text, "^[0-9A-Za-z]*$");
            }

            if (!valid)
            {
                pTb.Text = mKept[index];
                pTb.SelectionStart = pTb.Text.Length;
                mLock = false;
                if (KeyformatInvalid != null)
                {
                    KeyformatInvalid();
                }
                return;
            }
            mKept[index] = pTb.Text;
            mLock = false;

            if (this.Text.Length == GROUPS * 5 - 1)
            {
                if (KeyBoxFilled != null)
                {
                    KeyBoxFilled();
                }
            }
            else if (KeyBoxUnFilled != null)
            {
                KeyBoxUnFilled();
            }
        }
    }
}
