/*
 * Registers, through MEF, a kernel command that exports the audit trail for a date range to a CSV
 * file. Execute resolves the output path from the first argument. It parses the start and end
 * arguments with CompletionDate in the yyyy/MM/dd format and hands the path and range to
 * ExportToFile.Export. GetCompletion offers file-path completion when two tokens are present and
 * date completion at three or four.
 */
namespace JaldeMex.ProcessExpert.Core.KernelCommands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using JaldeMex.ProcessExpert.Core.Audit;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;

    /// <summary>
    /// Kernel Command to export audit trail
    /// </summary>
    [Export(typeof(Command))]
    public class AuditExport : Command
    {
        private const string OutputFilename = "Notifications.csv";
        private const string DateFormat = "yyyy/MM/dd";

        /// <summary>
        /// Gets command's group name
        /// </summary>
        public override string GroupName
        {
            get
            {
                return "Audit";
            }
        }

        /// <summary>
        /// Gets the condition for running this command
        /// </summary>
        public override Prerequisite Condition
        {
            get
            {
                return Prerequisite.NoPrerequisite;
            }
        }

        /// <summary>
        /// Gets completion information for the current command and arguments
        /// </summary>
        /// <param name="currents">Current arguments</param>
        /// <returns>Command completion</returns>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            switch (currents.Count)
            {
                case 2:
                    // New files are allowed because the export target usually does not exist yet.
                    return new CompletionPath { AllowNewFile = true };
                case 3:
                case 4:
                    return new CompletionDate(Writer, DateFormat);
            }
            // Any other token count gets no completion.
            return null;
        }

        /// <summary>
        /// Gets command's help
        /// </summary>
        /// <returns>Help information</returns>
        public override HelpInfo Help()
        {
            var arguments = new List<string>
                                {
                                    "Output file full path", 
                                    string.Format(CultureInfo.InvariantCulture, "Range start date {0}", DateFormat),
                                    string.Format(CultureInfo.InvariantCulture, "Range end date {0}", DateFormat),
                                };
            return new HelpInfo("Exports the Audit Trail log to a CSV file.", arguments);
        }

        /// <summary>
        /// Executes command's actions
        /// </summary>
        /// <param name="args">List of arguments</param>
        /// <returns>Execution's result</returns>
        public override bool Execute(string[] args)
        {
            var filename = GetOutputFilename(args);
            // A missing start falls back to the literal "Start" and a missing end to "Now", and
            // both go through the same Parse call as user input.
            var startArg = args.Length < 2 ? "Start" : args[1];
            var endArg = args.Length < 3 ? "Now" : args[2];
            var validatorDate = new CompletionDate(Writer, DateFormat);
            var start = validatorDate.Parse(startArg);
            // Moves the end bound forward a day, so a range given by its last day still covers the
            // whole of that day.
            var end = validatorDate.Parse(endArg).AddDays(1);

            ExportToFile.Export(filename, start, end);

            return true;
        }

        /// <summary>
        /// Resolves the output path in three ways. With no arguments it uses Notifications.csv in
        /// the user's Personal folder. An existing directory gets Notifications.csv appended. A
        /// path without an extension gets .csv, so "out" becomes "out.csv", while "report.txt" is
        /// kept as given.
        /// </summary>
        private static string GetOutputFilename(string[] args)
        {
            string filename;
            if (args.Length == 0)
            {
                filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), OutputFilename);
            }
            else
            {
                filename = args[0];
                if (Directory.Exists(filename))
                {
                    filename = Path.Combine(filename, OutputFilename);
                }
                else if (!Path.HasExtension(filename))
                {
                    filename = Path.ChangeExtension(filename, "csv");
                }
            }

            return filename;
        }
    }
}
