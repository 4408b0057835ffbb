/*
 * A dashboard command, exported through MEF as a Command, that runs a text file as a sequence of
 * commands. It trims each line and skips blank lines and lines starting with '#'. It echoes each
 * remaining line and passes its words to Shell.Execute. A failed line does not stop the run, and
 * the result is true only if every line succeeded.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using FoundationEssentials.KernelCommands;
    using Kernel;

    /// <summary>
    /// Script command: runs the commands of a file, one a line ('#' starts a comment line).
    /// </summary>
    [Export(typeof(Command))]
    public class Script : Command
    {
        public override string GroupName => string.Empty;

        public override Prerequisite Condition => Prerequisite.None;

        public override bool Execute(string[] args)
        {
            // args[0] must name an existing file; any further arguments are ignored.
            if (args == null || args.Length == 0 || !File.Exists(args[0]))
            {
                WriteLine("No script file");
                return false;
            }

            var done = true;
            foreach (var line in File.ReadAllLines(args[0]).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                WriteLine("> {0}", line);
                // The &= keeps going after a failure but remembers it. Lines are split on spaces
                // only, so a tab stays inside a word.
                done &= Shell.Execute(line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries), null, false);
            }

            return done;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Run the commands of a script file");
        }
    }
}
