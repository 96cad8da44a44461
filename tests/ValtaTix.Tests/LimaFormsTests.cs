/*
 * Drives KeyBox and AuthDialog on a shown form through the Ui helpers. The KeyBox events are
 * recorded as strings so that the order they fire in can be compared with a list.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using LimaForms;
using Xunit;

namespace ValtaTix.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection do not run in parallel, so these UI tests do not overlap
    /// with the other tests of that collection.
    /// </summary>
    [Collection("WinForms")]
    public class LimaFormsTests
    {
        private const string KEY = "WXYZ-1111-2222-3333-4444-5555";

        private static KeyBox ShowKeyBox(Form pForm, List<string> pEvents)
        {
            KeyBox keyBox = new KeyBox();
            keyBox.Size = new System.Drawing.Size(330, 24);
            keyBox.KeyBoxFilled += () => pEvents.Add("filled");
            keyBox.KeyBoxUnFilled += () => pEvents.Add("unfilled");
            keyBox.KeyformatInvalid += () => pEvents.Add("invalid");
            pForm.Controls.Add(keyBox);
            pForm.Show();
            Ui.Pump(100);
            return keyBox;
        }

        [Fact]
        public void TypedGroupMovesTheFocusOnAndOtherCharactersAreRefused()
        {
            Ui.Run(() =>
            {
                List<string> events = new List<string>();
                using (Form form = new Form())
                {
                    KeyBox keyBox = ShowKeyBox(form, events);
                    LimaForms.TextBox first = Ui.Find<LimaForms.TextBox>(keyBox, "tbKey0");
                    List<string> texts = new List<string>();
                    first.TextChanged += (s, e) => texts.Add(first.Text);
                    first.Focus();
                    Ui.Pump(50);
                    // The dash is refused: TextChanged logs AB- and then AB as a separate change
                    // when KeyBox sets the kept text back.
                    foreach (string typed in new[] { "A", "B", "-", "C", "1" })
                    {
                        first.SelectedText = typed;
                        Ui.Pump(20);
                    }
                    Assert.Equal("ABC1", first.Text);
                    Assert.Equal(new[] { "A", "AB", "AB-", "AB", "ABC", "ABC1" }, texts);
                    // Each accepted character raises KeyBoxUnFilled because the joined text is
                    // still short of 29 characters. The dash raises only KeyformatInvalid, and
                    // setting the text back runs while KeyBox is locked, so it raises nothing.
                    Assert.Equal(new[] { "unfilled", "unfilled", "invalid", "unfilled", "unfilled" }, events);
                    // After the fourth character the first box is full and, being focused, hands
                    // the focus to the next box.
                    Assert.True(Ui.Find<LimaForms.TextBox>(keyBox, "tbKey1").Focused);
                }
            });
        }

        [Fact]
        public void PastedKeyIsSpreadOverTheGroupsAndABadOneIsNotKept()
        {
            Ui.Run(() =>
            {
                List<string> events = new List<string>();
                using (Form form = new Form())
                {
                    KeyBox keyBox = ShowKeyBox(form, events);
                    // Pasting into the third box still fills all six, since a paste must be a
                    // whole key and is split starting from the first group.
                    Ui.Find<LimaForms.TextBox>(keyBox, "tbKey2").Paste(KEY);
                    Assert.Equal(KEY, keyBox.Text);
                    Assert.Equal("1111", Ui.Find<LimaForms.TextBox>(keyBox, "tbKey1").Text);
                    Assert.Equal(new[] { "filled" }, events);

                    keyBox.Clear();
                    events.Clear();
                    Ui.Find<LimaForms.TextBox>(keyBox, "tbKey0").Paste("WXYZ-1111-2222");
                    // A partial key fails the whole-key pattern, so the pasted box is set back to
                    // its kept empty text. All six boxes stay empty, and the joined text is just
                    // the five dashes.
                    Assert.Equal("-----", keyBox.Text);
                    Assert.Equal(new[] { "invalid" }, events);
                }
            });
        }

        [Fact]
        public void AuthDialogOkHandsOverLoginAndPassword()
        {
            Ui.Run(() =>
            {
                AuthDialog dialog = new AuthDialog();
                string handed = null;
                dialog.OnButtonOkClick += (s, e, login, passwd) => handed = login + "/" + passwd;
                dialog.Show();
                Ui.Pump(50);
                Ui.Find<System.Windows.Forms.TextBox>(dialog, "tbLogin").Text = "proxyuser";
                Ui.Find<System.Windows.Forms.TextBox>(dialog, "tbPasswd").Text = "proxypass";
                Ui.Click(dialog, "btnOk");
                Assert.Equal("proxyuser/proxypass", handed);
                Assert.False(dialog.Visible);
            });
        }
    }
}
