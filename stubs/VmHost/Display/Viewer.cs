// Stand-in for the Wrap display viewer of the virtual machines (VBoxWrap.Display.exe, which the Vm
// commands Display, Edit and Clone start from ..\VBoxWrap beside the program): no machine's screen
// can be shown here. It keeps what it is told (its arguments, a line per start, in
// VBoxWrap.Display.sent beside it) and stays open, as a viewer does, until it is killed; no one can
// close it here, so it closes itself after two minutes.
using System;
using System.IO;
using System.Threading;

namespace JaldeMex.VmHost.Display
{
    internal static class Viewer
    {
        private static void Main(string[] args)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(typeof(Viewer).Assembly.Location.Replace('\\', '/')));
            File.AppendAllText(Path.Combine(folder, "VBoxWrap.Display.sent"), string.Join(" ", args) + Environment.NewLine);
            Thread.Sleep(TimeSpan.FromMinutes(2));
        }
    }
}
