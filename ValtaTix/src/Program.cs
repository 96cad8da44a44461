/*
 * Starts the application in one of two ways. When OS6Security reports OS6 without admin rights, it
 * launches an elevated copy and blocks until that copy exits; this happens only if
 * GetProcessCountByCurrentSid returns at most 1, and otherwise Main just returns. In every other
 * case it adds the lib folder to the search paths and runs MainForm.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

namespace ValtaTix
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (OS6Security.IsOS6() && !OS6Security.IsAdmin())
            {
                /* 同一セッション内でアプリケーションが２つ以上起動していなければ */
                if (OS6Security.GetProcessCountByCurrentSid() <= 1)
                {
                    Process prs = null;
                    // A false return ends Main at once. A true return with prs still null skips
                    // both wait loops.
                    if (!OS6Security.StartElevated(out prs))
                    {
                        return;
                    }

                    /* EXE起動開始が確認できるまでループ */
                    while (prs != null)
                    {
                        // Polls every millisecond until the child's Id is reported alive or the
                        // child has already exited.
                        if (OS6Security.IsProcessAlive(prs.Id) || prs.HasExited)
                        {
                            break;
                        }

                        Thread.Sleep(1);
                    }

                    /* EXE終了が確認できるまでループ */
                    while (prs != null && !prs.HasExited)
                    {
                        Thread.Sleep(1);
                    }
                }
            }
            else
            {
                string tLibDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\lib";
                // lib is appended last, so the existing PATH entries are searched before it.
                Environment.SetEnvironmentVariable("PATH", Environment.GetEnvironmentVariable("PATH") + ";" + tLibDir);
                DLLoader.Path = new string[] { tLibDir };
                // The handler is hooked before MainForm is created, so assemblies it fails to find
                // are looked up through DLLoader.Load.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DLLoader.Load);
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
        }
    }
}
