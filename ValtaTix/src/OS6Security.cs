/*
 * Provides Windows security helpers for the running application: checking its rights, marking
 * buttons with the elevation shield, relaunching itself through the elevation prompt, and
 * inspecting other processes. Process owner SIDs come from WMI and are matched as strings. The
 * private counter tallies processes that share the current process name, optionally only those
 * whose owner SID matches the current process's.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Windows.Forms;
using System.Diagnostics;
using System.Management;

namespace ValtaTix
{
    class OS6Security
    {
        internal const int BCM_FIRST = 0x00001600; //Normal button
        /// <summary>
        /// Evaluates to 0x160C, the button message that toggles the shield icon.
        /// </summary>
        internal const int BCM_SETSHIELD = (BCM_FIRST + 0x000C); //Elevated button

        [DllImport("user32", EntryPoint = "SendMessage")]
        public extern static UInt32 SendMessage(IntPtr hWnd,
                              UInt32 msg, UInt32 wParam, UInt32 lParam);

        /// <summary>
        /// 管理者权限判定
        /// </summary>
        internal static bool IsAdmin()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// 指定したボタンに盾マークを付ける
        /// </summary>
        internal static void AddShieldToButton(Button b)
        {
            // The shield is only drawn with system rendering, so the style must be set before the
            // message is sent; a nonzero lParam turns the icon on.
            b.FlatStyle = FlatStyle.System;
            SendMessage(b.Handle, BCM_SETSHIELD, 0, 0xFFFFFFFF);
        }

        /// <summary>
        /// 管理者権限でアプリケーションを起動する
        /// </summary>
        internal static bool StartElevated(out Process pProcess)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.UseShellExecute = true;
            psi.WorkingDirectory = Environment.CurrentDirectory;
            psi.FileName = Application.ExecutablePath;
            // With shell execute on, this verb asks the shell to start the same executable with
            // elevation, keeping the current working directory.
            psi.Verb = "runas";

            // Assigned up front so the out parameter has a value when the start throws.
            pProcess = null;

            try
            {
                pProcess = Process.Start(psi);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                /* Cancel button is clicked */
                return false;
            }
            return true;
        }

        /// <summary>
        /// OSのバージョンが6以上(Vistaなど)かどうかを返す
        /// </summary>
        internal static bool IsOS6()
        {
            // For example, a 5.x version gives false, while 6.x or 10.x gives true.
            return Environment.OSVersion.Version.Major > 5;
        }

        /// <summary>
        /// ユーザの権限を返す
        /// </summary>
        internal static string GetUserRole()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            WindowsPrincipal principal = new WindowsPrincipal(identity);

            // Checked in this order, so a user in both groups reports Administrator; anyone in
            // neither gets User.
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                return ValtaTix.Properties.Resources.Administrator;
            }
            else if (principal.IsInRole(WindowsBuiltInRole.PowerUser))
            {
                return ValtaTix.Properties.Resources.PowerUser;
            }
            else
            {
                return ValtaTix.Properties.Resources.User;
            }
        }

        /// <summary>
        /// PIDからSidを取り出す
        /// </summary>
        internal static string GetSidByPID(int pPid)
        {
            try
            {
                // Selects the Win32_Process instance whose ProcessID equals the given id.
                ManagementObjectSearcher srchr = new ManagementObjectSearcher(new ObjectQuery("Select * from Win32_Process Where ProcessID = '" + pPid + "'"));

                // No match, such as a process that has already exited, gives null.
                if (srchr.Get().Count == 0)
                {
                    return null;
                }

                foreach (ManagementObject mo in srchr.Get())
                {
                    string[] returnValue = new string[1];
                    // GetOwnerSid writes the SID string into the first element of the argument
                    // array; only the first match is read.
                    mo.InvokeMethod("GetOwnerSid", returnValue);
                    return returnValue[0];
                }
            }
            catch
            {
            }

            // Also reached when any exception is thrown during the query.
            return null;
        }

        /// <summary>
        /// 生存確認
        /// </summary>
        internal static bool IsProcessAlive(int pId)
        {
            // Scans every running process for a matching id.
            foreach (Process prs in Process.GetProcesses())
            {
                if (prs.Id == pId)
                {
                    return true;
                }
            }

            return false;
        }

        internal static uint GetProcessCount()
        {
            return GetProcessCount(false);
        }

        internal static uint GetProcessCountByCurrentSid()
        {
            return GetProcessCount(true);
        }

        internal static int GetCurrentPid()
        {
            return Process.GetCurrentProcess().Id;
        }

        /// <summary>
        /// The current process is counted too, since its name matches itself.
        /// </summary>
        private static uint GetProcessCount(bool pByCurrentSid)
        {
            Process currentProcess = Process.GetCurrentProcess();
            uint processCount = 0;

            foreach (Process prs in Process.GetProcesses())
            {
                if (prs.ProcessName != currentProcess.ProcessName)
                {
                    continue;
                }

                // The current process's SID is compared with each candidate's; for example, three
                // instances with one owned by another account give 2 instead of 3.
                if (pByCurrentSid && GetSidByPID(currentProcess.Id) != GetSidByPID(prs.Id))
                {
                    continue;
                }

                processCount++;
            }

            return processCount;
        }
    }
}
