/*
 * Extends the WinForms text box to report what each edit inserted. Key and mouse handlers record
 * the caret as the edit start. After a text change, the span up to the new caret goes into an
 * eData record, then TbTextChanged fires, and TbFull fires when four characters remain.
 */
using System;
using System.Windows.Forms;


namespace LimaForms
{
    public class TextBox : System.Windows.Forms.TextBox
    { 
        private const int WM_PASTE = 0x302;
        /// <summary>
        /// This is the shared record of the current edit; because it is a struct field, the methods
        /// here change it in place.
        /// </summary>
        private eData mEData;
        private bool mTextChangeLock;

        public TextBox()
        {
            mEData = new eData();
            mEData.Length = 0;
            mEData.Msg = 0;
            mEData.Start = 0;
            mEData.Text = "";
            mTextChangeLock = false;
        }

        public event LimaTbEvent TbTextChanged;
        public event LimaTbEvent TbFull;
        public delegate void LimaTbEvent(TextBox pHControl);


        protected override void WndProc(ref Message m)
        {
            // Marks the next text change as coming from a paste; OnTextChanged clears the mark
            // after raising its events.
            if (m.Msg == WM_PASTE)
            {
                mEData.Msg = m.Msg;
            }
            base.WndProc(ref m);
        }

        //nach Änderung
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Handlers that set Text would re-enter here, so the flag makes those nested calls
            // return right after the base event.
            if (mTextChangeLock)
            {
                return;
            }
            mTextChangeLock = true;

            // Caret minus recorded start is the inserted span: with start 2, one typed character
            // moves the caret to 3, giving Length 1 and the character at index 2; deletions give
            // an empty Text.
            mEData.Length = SelectionStart - mEData.Start;
            if (mEData.Length > 0)
            {
                mEData.Text = Text.Substring(mEData.Start, mEData.Length);
            }
            else
            {
                mEData.Text = "";
            }

            if (TbTextChanged != null)
            {
                TbTextChanged(this);
            }

            // Fires on every change that leaves exactly four characters, not only on first
            // reaching that count.
            if (this.Text.Length == 4 && TbFull != null)
            {
                TbFull(this);
            }
            mEData.Msg = 0;
            mTextChangeLock = false;
        }


        protected override bool IsInputKey(Keys keyData)
        {
            // Runs before the key is applied, so the caret still shows where the edit begins.
            mEData.Start = this.SelectionStart;
            if (keyData == Keys.Back)
            {
                if (mEData.Start > 0)
                {
                    //"falsch" da text noch nicht gelöscht ist
                    //nach OnTextChanged stimmt es wieder, dann braucht man aber den Startwert nicht mehr!
                    mEData.Start--;
                }
            }
            return base.IsInputKey(keyData);
        }

        // https://msdn.microsoft.com/en-us/library/system.windows.forms.control.onmousedown(v=vs.110).aspx
        protected override void OnMouseDown(MouseEventArgs e)
        {
            mEData.Start = SelectionStart;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs mevent)
        {
            mEData.Start = this.SelectionStart;
            base.OnMouseUp(mevent);
        }

        public void SetNextTb(TextBox pTb)
        {
            mEData.Next = pTb;
        }

        /// <summary>
        /// Returns a copy of the struct, so setting properties on the result does not change this
        /// box's record.
        /// </summary>
        public eData EData
        {
              get
              {
                  return mEData;
              }
        }
    }
}
