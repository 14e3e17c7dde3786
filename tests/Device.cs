using System;
using System.Diagnostics;
using System.IO;

namespace SyncDateTime.Tests
{
    /// <summary>
    /// A shell command on a pseudo-terminal linked at a serial port's name, through socat (root is
    /// needed for the link in /dev), as if a device were plugged in there; disposing unplugs it.
    /// </summary>
    sealed class Device : IDisposable
    {
        readonly Process socat;

        public Device(string link, string program)
        {
            socat = Process.Start(new ProcessStartInfo("socat", $"PTY,link={link},raw,echo=0 SYSTEM:\"{program}\"") { UseShellExecute = false });
            App.Wait(() => File.Exists(link));
        }

        public void Dispose()
        {
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit();
        }
    }
}
