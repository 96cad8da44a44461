/*
 * Plain value record that TextBox fills during each edit, holding the edit start, inserted length
 * and text, the last paste message and a following TextBox.
 */
namespace LimaForms
{
    /// <summary>
    /// Being a struct, each copy read out through TextBox.EData is separate from the stored one.
    /// </summary>
    public struct eData
    {
        private int mLength;
        private int mStart;
        private int mMsg;
        private string mText;
        private TextBox mNext;
        public int Length { get { return mLength; } set { mLength = value; } }
        public int Start { get { return mStart; } set { mStart = value; } }
        public int Msg { get { return mMsg; } set { mMsg = value; } }
        public string Text { get { return mText; } set { mText = value; } }
        public TextBox Next { get { return mNext; } set { mNext = value; } }
    }

    /// <summary>
    /// ProgressBar's Mode: None leaves the bar empty, Pending runs it.
    /// </summary>
    public enum ActionMode { None = 0, Pending };
}
