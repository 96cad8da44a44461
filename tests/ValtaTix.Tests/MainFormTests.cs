/*
 * Each test empties the store with Ui.EmptyStore and may seed it through RtDataSql. It then starts
 * the MainForm with Ui.Start and checks which panels, task choices and buttons the form offers.
 * The network paths expect the licence server to refuse the login with fault 301, so a request is
 * expected to end in the login-invalid message.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;
using R = ValtaTix.Properties.Resources;

namespace ValtaTix.Tests
{
    /// <summary>
    /// The jobs, each driven through the MainForm that Program runs, by the names that
    /// InitializeComponent gives its controls.
    /// </summary>
    [Collection("WinForms")]
    public class MainFormTests
    {
        /// <summary>
        /// Has the six-groups-of-four shape that KeyBox accepts as a whole key, so pasting it fills
        /// every group.
        /// </summary>
        private const string KEY = "ABCD-1234-EFGH-5678-IJKL-9012";

        /// <summary>Stores contact, address and one pending licence through RtDataSql.</summary>
        private static void StoreCustomer(bool pWithLicense)
        {
            // Each call starts from an empty store, so the only rows are the ones saved here.
            Ui.EmptyStore();
            RtDataSql rt = new RtDataSql();
            // Turns any reported error into an exception, so a failing save fails the test at
            // once.
            rt.OnError += (m) => { throw new Exception(m); };
            // The host id is read through LicServer from the configured host-id executable and
            // stored on both the contact and the address.
            string hostId = new LicServer(Ui.EHostIdExe).mHostID;
            Assert.True(rt.InitializeRt(hostId, Ui.DataDir));
            rt.LoadData();
            rt.Contact.HostId = hostId;
            rt.Address.HostId = hostId;
            rt.Contact.FirstName = "Anna";
            rt.Contact.LastName = "Berg";
            rt.Contact.Mail = "anna@example.com";
            rt.SaveContact();
            rt.Address.Company = "Lumo Oy";
            rt.SaveAddress();
            if (pWithLicense)
            {
                RtDataSql.Lic lic = new RtDataSql.Lic();
                lic.id = "0";
                lic.License = KEY;
                lic.LicenceState = RtDataSql.ELicenseState.Pending;
                lic.RequestTimestamp = new DateTime(2026, 12, 1).Ticks;
                // The licence refers to the contact and the address by the ids they got when
                // saved, so those saves must come first.
                lic.contact = rt.Contact.id;
                lic.adress = rt.Address.id;
                Assert.True(rt.SaveLicense(lic));
            }
        }

        [Fact]
        public void StartOnEmptyStoreOffersContactAndHostInfoOnly()
        {
            Ui.Run(() =>
            {
                Ui.EmptyStore();
                // A log folder dated twenty days back, which starting the program must leave in
                // place, as the last assert checks.
                string oldFolder = Ui.DataDir + "/data/log/old";
                System.IO.Directory.CreateDirectory(oldFolder);
                System.IO.Directory.SetLastWriteTime(oldFolder, DateTime.Now.AddDays(-20));
                System.IO.Directory.SetLastAccessTime(oldFolder, DateTime.Now.AddDays(-20));
                using (MainForm form = Ui.Start())
                {
                    Assert.True(Ui.Find<Control>(form, "pnTaskCooser").Visible);
                    // The title is expected to end with the user role that OS6Security reports.
                    Assert.Equal("BRAMETRA-LicenseClient - " + OS6Security.GetUserRole(), form.Text);
                    Assert.True(Ui.Find<RadioButton>(form, "rbTaskChooserViewEditContactData").Checked);
                    // With no contact stored, adding and viewing licences are disabled, and only
                    // contact data and host info can be chosen.
                    Assert.False(Ui.Find<RadioButton>(form, "rbTaskChooserAddLicense").Enabled);
                    Assert.False(Ui.Find<RadioButton>(form, "rbTaskChooserViewLic").Enabled);
                    Assert.True(Ui.Find<RadioButton>(form, "rbTaskChooserHostInfo").Enabled);
                    Assert.False(Ui.Find<Button>(form, "btnBack").Enabled);
                }
                // Opened after the form is disposed; starting the program is expected to have
                // created four tables and database version 1.
                using (SQLiteConnection db = new SQLiteConnection("Data Source=" + Ui.DataDir + "/data/licenses3.sdb"))
                {
                    db.Open();
                    SQLiteCommand cmd = db.CreateCommand();
                    cmd.CommandText = "SELECT count(*) FROM sqlite_master WHERE type = 'table'";
                    Assert.Equal(4L, cmd.ExecuteScalar());
                    cmd.CommandText = "SELECT licdbver FROM version";
                    Assert.Equal(1L, cmd.ExecuteScalar());
                }
                // Exactly one log file carries this process id in its name.
                Assert.Single(System.IO.Directory.GetFiles(Ui.DataDir + "/data/log", "*_" + OS6Security.GetCurrentPid() + ".log"));
                Assert.True(System.IO.Directory.Exists(oldFolder));
            });
        }

        [Fact]
        public void LibraryResolverLeavesAnAssemblyMissingFromItsFoldersToTheRuntime()
        {
            // With the search path pointing at a folder that lacks the assembly, Load returns
            // null, which leaves an AssemblyResolve lookup to the runtime.
            DLLoader.Path = new string[] { System.IO.Path.GetTempPath() };
            Assert.Null(DLLoader.Load(null, new ResolveEventArgs(typeof(LimaForms.KeyBox).Assembly.FullName)));
        }

        [Fact]
        public void ContactThenAddressAreSavedAndShownOnNextStart()
        {
            Ui.Run(() =>
            {
                Ui.EmptyStore();
                using (MainForm form = Ui.Start())
                {
                    Button next = Ui.Find<Button>(form, "btnNext");
                    Ui.Click(form, "btnNext");
                    Assert.True(Ui.Find<Control>(form, "pnContact").Visible);
                    // Next stays off until first name, last name and a mail are given. A mail
                    // ending in a bare host name is refused, and one with a domain suffix is
                    // accepted.
                    Assert.False(next.Enabled);
                    Ui.Find<TextBox>(form, "tbContactName1").Text = "Anna";
                    Ui.Find<TextBox>(form, "tbContactSName").Text = "Berg";
                    Ui.Find<TextBox>(form, "tbContactMail").Text = "Anna.Berg@Example";
                    Assert.False(next.Enabled);
                    Ui.Find<TextBox>(form, "tbContactMail").Text = "Anna.Berg@Example.com";
                    Assert.True(next.Enabled);
                    Ui.Click(form, "btnNext");

                    Assert.True(Ui.Find<Control>(form, "pnAddress").Visible);
                    // Next is off on the empty address panel; filling in the company alone is
                    // enough to go on.
                    Assert.False(next.Enabled);
                    Ui.Find<TextBox>(form, "tbAddressCompany").Text = "Lumo Oy";
                    Ui.Click(form, "btnNext");

                    Assert.True(Ui.Find<Control>(form, "pnTaskCooser").Visible);
                    // Once contact and address exist, the chooser returns with adding a licence
                    // preselected and the licence list enabled.
                    Assert.True(Ui.Find<RadioButton>(form, "rbTaskChooserAddLicense").Checked);
                    Assert.True(Ui.Find<RadioButton>(form, "rbTaskChooserViewLic").Enabled);
                }
                using (MainForm form = Ui.Start())
                {
                    // The second start reads the stored values back, and the mail is expected in
                    // lower case.
                    Assert.Equal("anna.berg@example.com", Ui.Find<TextBox>(form, "tbContactMail").Text);
                    Assert.Equal("Lumo Oy", Ui.Find<TextBox>(form, "tbAddressCompany").Text);
                    Assert.True(Ui.Find<RadioButton>(form, "rbTaskChooserAddLicense").Enabled);
                }
            });
        }

        [Fact]
        public void LicenceRequestIsRefusedByTheServerStandIn()
        {
            Ui.Run(() =>
            {
                StoreCustomer(false);
                using (MainForm form = Ui.Start())
                {
                    List<string> states = new List<string>();
                    // Status texts are recorded as they change, so the test can check the order
                    // the login passed through.
                    ToolStripItem state = Ui.Find<StatusStrip>(form, "statusStrip").Items["laStatusStripState"];
                    state.TextChanged += (s, e) => states.Add(state.Text);
                    // With contact and address stored, Next from the chooser goes straight to the
                    // licence request panel.
                    Ui.Click(form, "btnNext");
                    Assert.True(Ui.Find<Control>(form, "pnLicReq").Visible);

                    LimaForms.KeyBox keyBox = Ui.Find<LimaForms.KeyBox>(form, "kbLicReqBox");
                    Ui.Find<LimaForms.TextBox>(keyBox, "tbKey0").Paste(KEY);
                    // A full pasted key raises KeyBoxFilled, which is expected to enable Next.
                    Assert.True(Ui.Find<Button>(form, "btnNext").Enabled);
                    Ui.Click(form, "btnNext");

                    LimaForms.MessageBox box = Ui.Find<LimaForms.MessageBox>(form, "mMBox");
                    Assert.True(box.Visible);
                    // Fault 301 from the server is expected to show as the login-invalid text.
                    Assert.Equal(R.lsFaultLoginInvalid, box.Text);
                    Assert.Equal(new[] { R.lsActionLogin, R.lsActionLoginCompleted }, states);

                    Ui.Click(form, "btnNext");
                    Assert.False(box.Visible);
                    // Acknowledging the message clears the key, leaving only the dashes of the six
                    // empty groups.
                    Assert.Equal("-----", keyBox.Text);
                }
            });
        }

        [Fact]
        public void LicenceListShowsStoredLicencesAndTriesPendingOnes()
        {
            Ui.Run(() =>
            {
                StoreCustomer(true);
                using (MainForm form = Ui.Start())
                {
                    Ui.Find<RadioButton>(form, "rbTaskChooserViewLic").Checked = true;
                    Ui.Click(form, "btnNext");
                    ListViewItem row = Ui.Find<ListView>(form, "lbLicView").Items[0];
                    Assert.Equal(KEY, row.Text);
                    Assert.Equal(R.licStatePending, row.SubItems[1].Text);
                    Assert.Equal(new DateTime(2026, 12, 1).ToShortDateString(), row.SubItems[2].Text);

                    LimaForms.MessageBox box = Ui.Find<LimaForms.MessageBox>(form, "mMBox");
                    // No further click is made, so the message can come only from the attempt on
                    // the pending licence; the test waits up to five seconds for it.
                    Ui.Pump(5000, () => box.Visible);
                    Assert.Equal(R.lsFaultLoginInvalid, box.Text);
                }
            });
        }

        [Fact]
        public void HostInfoListsNameAndIdAndCopiesTheRows()
        {
            Ui.Run(() =>
            {
                Ui.EmptyStore();
                using (MainForm form = Ui.Start())
                {
                    Ui.Find<RadioButton>(form, "rbTaskChooserHostInfo").Checked = true;
                    Ui.Click(form, "btnNext");
                    ListView list = Ui.Find<ListView>(form, "lbHostView");
                    Assert.Equal(R.HostName, list.Items[0].Text);
                    Assert.Equal(Environment.MachineName, list.Items[0].SubItems[1].Text);
                    Assert.Equal(R.HostID, list.Items[1].Text);
                    // The host id is expected as twelve upper-case hex digits, the form the
                    // host-id tool prints.
                    Assert.Matches("^[0-9A-F]{12}$", list.Items[1].SubItems[1].Text);

                    // The second menu item selects every row and the first copies them, one row
                    // per line as name, space, value.
                    list.ContextMenuStrip.Items[1].PerformClick();
                    Assert.Equal(2, list.SelectedItems.Count);
                    list.ContextMenuStrip.Items[0].PerformClick();
                    Assert.Equal(R.HostName + " " + Environment.MachineName + Environment.NewLine
                        + R.HostID + " " + list.Items[1].SubItems[1].Text + Environment.NewLine, Clipboard.GetText());

                    // OnMouseDown is protected, so reflection raises a right click at (10, 20);
                    // the context menu is expected to open at that point in screen coordinates.
                    typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                        .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 20, 0) });
                    Assert.Equal(list.PointToScreen(new System.Drawing.Point(10, 20)), list.ContextMenuStrip.Location);
                    list.ContextMenuStrip.Close();
                }
            });
        }

        [Fact]
        public void AboutIsTitledWithTheVersion()
        {
            Ui.Run(() =>
            {
                Ui.EmptyStore();
                using (MainForm form = Ui.Start())
                {
                    string title = null;
                    // The timer ticks on the UI thread while About is open, takes its title and
                    // closes it; the assert after Click expects that to have happened.
                    Timer closer = new Timer();
                    closer.Interval = 200;
                    closer.Tick += (s, e) =>
                    {
                        foreach (Form open in Application.OpenForms)
                        {
                            if (open is About)
                            {
                                title = open.Text;
                                open.Close();
                                closer.Stop();
                                return;
                            }
                        }
                    };
                    closer.Start();
                    Ui.Click(form, "btnAbout");
                    // The caller is expected to title About with the product name followed by the
                    // version.
                    Assert.Equal("BRAMETRA-LicenseClient 3.0.0", title);
                }
            });
        }

        [Fact]
        public void QuitClosesTheProgram()
        {
            Ui.Run(() =>
            {
                Ui.EmptyStore();
                MainForm form = Ui.Start();
                Ui.Click(form, "btnQuit");
                // Quit is expected to close and dispose the main form.
                Assert.True(form.IsDisposed);
            });
        }
    }
}
