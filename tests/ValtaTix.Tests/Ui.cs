/*
 * Gives Windows Forms tests a shared fixture and helpers. Building the fixture parks any existing
 * program data folder aside and starts the licence server; disposing it kills the server and puts
 * the parked folder back. Run executes a test body on an STA thread and rethrows any failure on
 * the caller's thread, while Start, Pump, Find and Click drive forms from inside that body by
 * pumping messages by hand. The collection definition makes xUnit share one fixture across the
 * tests of that collection and run them one after another.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ValtaTix.Tests
{
    /// <summary>
    /// Runs Windows Forms code on a thread of its own, one test at a time, against the program's
    /// data folder (moved aside for the tests and put back after) and the licence server
    /// stand-in.
    /// </summary>
    public class Ui : IDisposable
    {
        public static readonly string DataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/PeltaVo/BRAMETRA-LicCLient";
        public static readonly string EHostIdExe = Path.GetDirectoryName(typeof(MainForm).Assembly.Location) + "/lib/ehostid.exe";
        /// <summary>
        /// Sibling folder where the real data folder waits while the tests run.
        /// </summary>
        private static readonly string Kept = DataDir + ".kept-by-tests";
        private Process mServer;

        public Ui()
        {
            // Moves only when nothing is parked yet, since Directory.Move throws when the
            // destination already exists.
            if (Directory.Exists(DataDir) && !Directory.Exists(Kept))
            {
                Directory.Move(DataDir, Kept);
            }
            // Runs the server executable from the folder above lib; the one-second sleep gives it
            // time to come up before the tests connect.
            mServer = Process.Start("mono", Path.GetDirectoryName(EHostIdExe) + "/../licsrv.exe");
            Thread.Sleep(1000);
        }

        public void Dispose()
        {
            if (!mServer.HasExited) mServer.Kill();
            if (Directory.Exists(Kept))
            {
                if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
                Directory.Move(Kept, DataDir);
            }
        }

        public static void Run(Action pAction)
        {
            Exception failure = null;
            Thread t = new Thread(() =>
            {
                try { pAction(); }
                catch (Exception e) { failure = e; }
            });
            // Windows Forms controls need a single-threaded apartment thread.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            // Wraps the failure so it surfaces in the test with the original exception kept as the
            // inner one.
            if (failure != null) throw new Exception(failure.Message, failure);
        }

        public static void EmptyStore()
        {
            if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
        }

        /// <summary>Shows a new MainForm as Program.Main runs it.</summary>
        public static MainForm Start()
        {
            MainForm form = new MainForm();
            form.Show();
            // Pumps for 300 ms so that the form's load and show handlers run before the test
            // touches it.
            Pump(300);
            return form;
        }

        public static void Pump(int pMilliseconds, Func<bool> pUntil = null)
        {
            DateTime end = DateTime.Now.AddMilliseconds(pMilliseconds);
            // pUntil is checked before each round, so a condition that is already true returns at
            // once; otherwise messages are processed every 10 ms until time runs out.
            while (DateTime.Now < end && (pUntil == null || !pUntil()))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Find<T>(Control pParent, string pName) where T : Control
        {
            // Searches all descendants; throws when no control has that name or when the first
            // match is not a T.
            return (T)pParent.Controls.Find(pName, true)[0];
        }

        public static void Click(Control pParent, string pName)
        {
            Find<Button>(pParent, pName).PerformClick();
            // Lets messages posted by the click handler run before the test continues.
            Pump(50);
        }
    }

    [CollectionDefinition("WinForms")]
    public class WinFormsCollection : ICollectionFixture<Ui> { }
}
