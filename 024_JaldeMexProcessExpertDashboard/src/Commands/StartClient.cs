namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security;
    using System.Security.Permissions;
    using FoundationEssentials.KernelCommands;

    /// <summary>
    /// The base class for commands that execute platform clients
    /// </summary>
    public abstract class StartClient : Command
    {
        /// <summary>
        /// The filename
        /// </summary>
        private string filename;

        /// <summary>
        /// Gets the name of the executable to be run.
        /// </summary>
        /// <value>
        /// The name of the executable to be run.
        /// </value>
        protected virtual string ExeName
        {
            // Subclasses override this; with an empty name the search in FileName finds nothing
            // and Execute reports not installed.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the name of the executable to be run.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName
        {
            get
            {
                if (this.filename == null)
                {
                    // Searches every subdirectory of the parent of the application folder and
                    // takes the first match, so an identically named file elsewhere in that tree
                    // can be chosen.
                    var directoryInfo = new DirectoryInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ".."));
                    // find the file looking up all subdirectories
                    var exeName = this.ExeName;
                    var model = directoryInfo.EnumerateFiles(exeName, SearchOption.AllDirectories).FirstOrDefault();
                    // Cached after the first lookup, including a not-found result, so installing
                    // the executable later requires a new instance.
                    this.filename = model != null ? model.FullName : string.Empty;
                }

                return this.filename;
            }
        }

        /// <summary>
        /// Gets the name of the group the command belongs to
        /// </summary>
        public override string GroupName => string.Empty;

        /// <summary>
        /// Gets the condition required for the command to execute
        /// </summary>
        public override Prerequisite Condition => Prerequisite.Kernel;

        /// <summary>
        /// Starts the client.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        /// <returns>
        /// A value indicating if the command executed successfully.
        /// </returns>
        [SecurityCritical]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public override bool Execute(string[] args)
        {
            if (!File.Exists(this.FileName))
            {
                this.WriteColorLine("Orange", "{0} not installed", this.ExeName);
                return false;
            }

            this.WriteLine("Starting {0}", this.FileName);
            // Arguments are joined with single spaces without quoting, so an argument that
            // contains spaces is split by the started process.
            Process.Start(this.FileName, args != null && args.Length > 0 ? string.Join(" ", args) : string.Empty);
            return true;
        }

        /// <summary>
        /// Provides help on how to use the command
        /// </summary>
        /// <returns>Help object.</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Start the client, also optionally supply command line arguments");
        }
    }
}
