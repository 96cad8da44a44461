// Stand-in for lib\ehostid.exe, the outside tool that prints this machine's host ID. It prints
// the hardware address of the first network interface that is not loopback, as 12 hex digits,
// ended by CRLF as on Windows.
using System;
using System.Net.NetworkInformation;

static class Program
{
    static int Main()
    {
        foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            string mac = nic.GetPhysicalAddress().ToString();
            if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback && mac.Length == 12)
            {
                Console.Write(mac + "\r\n");
                return 0;
            }
        }
        return 1;
    }
}
