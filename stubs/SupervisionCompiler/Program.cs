// Stand-in for the supervision tool's project compiler (CtCmp32.exe, which part 045's ProjectCompiler
// starts from the tool's bin folder as -I"<the tool's ini>" -D"<project>" -o). The tool can't be had
// here: the stand-in finds the project where the tool's master.dbf (in the user folder the ini names)
// links it, checks what it can of it (its PROJECT.CIT, and a .ctg for each page its pages table lists)
// and writes what it found in the project's errlog table, as the compiler does: empty when it found
// nothing. Files are found whatever the case of their names, as on the tool's file system. It compiles no code and draws no page. A project it can't find fails the start (exit 1).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace SupervisionCompiler
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string ini = Argument(args, "-I"), project = Argument(args, "-D");
            var user = File.ReadAllLines(ini).Select(l => l.Split(new[] { '=' }, 2)).First(p => p[0].Trim().Equals("User", StringComparison.OrdinalIgnoreCase))[1].Trim();
            var linked = new SupervisionDbf(user).GetDataTable(Path.Combine(user, "master.dbf"), false).FirstOrDefault(r => r["NAME"].Equals(project, StringComparison.OrdinalIgnoreCase));
            if (linked == null || !Directory.Exists(linked["PATH"]))
            {
                Console.Error.WriteLine("Project " + project + " is not found.");
                return 1;
            }

            var folder = linked["PATH"];
            var dbf = new SupervisionDbf(folder);
            var errors = new List<IDictionary<string, string>>();
            if (!File.Exists(Table(folder, "PROJECT.CIT")))
            {
                errors.Add(Error("FATAL", "Project file not found (F1001)", project, "PROJECT.CIT", null));
            }

            foreach (var page in dbf.GetDataTable(Table(folder, "pages.dbf"), false).Where(r => r.ContainsKey("NAME")))
            {
                if (!File.Exists(Table(folder, page["NAME"] + ".ctg")))
                {
                    errors.Add(Error("ERROR", "Page not found (E2019)", page["NAME"], "pages.DBF", page["NAME"]));
                }
            }

            var errlog = Table(folder, "errlog.dbf");
            dbf.DeleteAllRows(errlog);
            dbf.AddRows(errlog, errors);
            return 0;
        }

        /// <summary>The file of that name in the folder whatever its case, as the tool's file system finds it; else the name as given.</summary>
        private static string Table(string folder, string name)
        {
            return Directory.EnumerateFiles(folder).FirstOrDefault(f => Path.GetFileName(f).Equals(name, StringComparison.OrdinalIgnoreCase)) ?? Path.Combine(folder, name);
        }

        private static string Argument(string[] args, string name)
        {
            var arg = args.FirstOrDefault(a => a.StartsWith(name, StringComparison.OrdinalIgnoreCase));
            return arg?.Substring(name.Length).Trim('"');
        }

        private static IDictionary<string, string> Error(string type, string error, string context, string table, string page)
        {
            return new Dictionary<string, string> { { "E_TYPE", type }, { "E_ERROR", error }, { "E_CONTEXT", context }, { "E_TABLE", table }, { "E_REC", string.Empty }, { "E_FIELD", string.Empty }, { "E_PAGE", page ?? string.Empty } };
        }
    }
}
