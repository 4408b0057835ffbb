using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands
{
    /// <summary>What must hold before a console command may run (several may be combined).</summary>
    [Flags]
    public enum Prerequisite
    {
        None = 0,
        NoPrerequisite = 0,
        OnlyServiceHost = 1 << 0,
        Logged = 1 << 1,
        ServiceRunning = 1 << 2,
        Controller = 1 << 3,
        Project = 1 << 4,
        Kernel = 1 << 5,
        ApplicationRunning = 1 << 6,
        ConnectedToSite = 1 << 7,
        DataProvider = 1 << 8,
        DataStorageNamespaceSelected = 1 << 9,
        DatabaseRequired = 1 << 10,
        Domain = 1 << 11,
        InProject = 1 << 12,
        Interactive = 1 << 13,
        IsGlobalSystem = 1 << 14,
        LocalConnectionOnly = 1 << 15,
        ManagementToolAvailable = 1 << 16,
        ManagerServiceExcluded = 1 << 17,
        Online = 1 << 18,
        Repository = 1 << 19,
        ScadaServerExecution = 1 << 20,
        SmartServerRunning = 1 << 21,
        SolutionRequired = 1 << 22,
        User = 1 << 23,
        Workspace = 1 << 24,
        ServerStopped = 1 << 25
    }

    /// <summary>
    /// A command of the server console (exported through MEF as Command): it names its group,
    /// explains itself, proposes completions for its arguments and runs with them.
    /// </summary>
    public abstract partial class Command
    {
        protected Command()
        {
            this.Writer = new ConsoleWriter(System.Console.Out);
        }

        public virtual string Name
        {
            get { return this.GetType().Name; }
        }

        /// <summary>
        /// The group the command is listed under: by default the part its namespace names
        /// (JaldeMex.ProcessExpert.Systems.KernelCommands: "Systems").
        /// </summary>
        public virtual string GroupName
        {
            get
            {
                string[] names = (this.GetType().Namespace ?? string.Empty).Split('.');
                return names.Length > 2 ? names[2] : names[names.Length - 1];
            }
        }

        public abstract Prerequisite Condition { get; }

        /// <summary>Where the command writes; the console sets it.</summary>
        public IWriter Writer { get; set; }

        /// <summary>
        /// The completion of the argument being typed; <paramref name="currents"/> holds the command
        /// line's words so far (the command name first).
        /// </summary>
        public virtual ICompletion GetCompletion(IList<string> currents)
        {
            return null;
        }

        public abstract HelpInfo Help();

        public abstract bool Execute(string[] args);
    }

    /// <summary>Writes the console's output; a colour is a name or #rrggbb, kept for the display.</summary>
    public partial class ConsoleWriter : IWriter
    {
        private readonly TextWriter output;

        public ConsoleWriter(TextWriter output)
        {
            this.output = output;
        }

        public void WriteLine(string format, params object[] arguments)
        {
            this.output.WriteLine(arguments.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, arguments));
        }

        public void WriteColorLine(string color, string format, params object[] arguments)
        {
            this.WriteLine(format, arguments);
        }
    }

    public partial class HelpInfo
    {
        public HelpInfo(string description, IList<string> arguments)
        {
            this.Description = description;
            this.Arguments = arguments ?? new List<string>();
        }

        public string Description { get; private set; }

        public IList<string> Arguments { get; private set; }
    }

    /// <summary>Proposes the values an argument may take, given what is typed so far.</summary>
    public interface ICompletion
    {
        IEnumerable<string> Complete(string typed);
    }

    public class CompletionList : ICompletion
    {
        private readonly List<string> values;

        public CompletionList(IEnumerable<string> values)
        {
            this.values = values.ToList();
        }

        public IEnumerable<string> Complete(string typed)
        {
            return this.values.Where(v => v.StartsWith(typed ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Completes file and folder paths; AllowNewFile lets the path name a file not there yet.</summary>
    public class CompletionPath : ICompletion
    {
        public bool AllowNewFile { get; set; }

        /// <summary>Only folders are proposed.</summary>
        public bool OnlyFolder { get; set; }

        public IEnumerable<string> Complete(string typed)
        {
            typed = typed ?? string.Empty;
            string folder = Path.GetDirectoryName(typed);
            folder = string.IsNullOrEmpty(folder) ? "." : folder;
            if (!Directory.Exists(folder))
            {
                return Enumerable.Empty<string>();
            }

            string start = Path.GetFileName(typed);
            return Directory.GetFileSystemEntries(folder)
                .Where(p => Path.GetFileName(p).StartsWith(start, StringComparison.OrdinalIgnoreCase) && (!this.OnlyFolder || Directory.Exists(p)))
                .Select(p => folder == "." && !typed.StartsWith(".", StringComparison.Ordinal) ? Path.GetFileName(p) : p);
        }
    }

    /// <summary>
    /// Completes and reads a date in the given format; "Start" is the earliest date, "Now" and
    /// "Today" today.
    /// </summary>
    public class CompletionDate : ICompletion
    {
        private readonly IWriter writer;
        private readonly string format;

        public CompletionDate(IWriter writer, string format)
        {
            this.writer = writer;
            this.format = format;
        }

        public IEnumerable<string> Complete(string typed)
        {
            return new[] { "Start", "Now", DateTime.Today.ToString(this.format, CultureInfo.InvariantCulture) }
                .Where(v => v.StartsWith(typed ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }

        public DateTime Parse(string value)
        {
            if (string.Equals(value, "Start", StringComparison.OrdinalIgnoreCase))
            {
                return DateTime.MinValue;
            }

            if (string.Equals(value, "Now", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "Today", StringComparison.OrdinalIgnoreCase))
            {
                return DateTime.Today;
            }

            DateTime date;
            if (!DateTime.TryParseExact(value, this.format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                this.writer.WriteLine("'{0}' is not a date of the form {1}", value, this.format);
                throw new FormatException(value);
            }

            return date;
        }
    }
}
