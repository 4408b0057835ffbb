// Stand-in for the supervision tool's own programs (its project compiler, CtCmp32.exe, which part
// 045's ProjectCompiler starts from the tool's bin folder; copied under the names of its other
// programs it stands in for them too). The tool can't be had here: the stand-in compiles nothing
// and keeps what it is sent, one line per start (its name and its arguments) in "<name>.sent"
// beside it, then exits with 0.
using System;
using System.IO;
using System.Reflection;

namespace SupervisionTool
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var exe = Assembly.GetEntryAssembly().Location;
            var name = Path.GetFileNameWithoutExtension(exe);
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), name + ".sent"), name + " " + string.Join(" ", args) + Environment.NewLine);
            return 0;
        }
    }
}
