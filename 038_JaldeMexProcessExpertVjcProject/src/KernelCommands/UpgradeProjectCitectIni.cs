/*
 * Rewrites the Citect.ini of one named VJC project as a command exported through MEF. Execute
 * takes the project name from the first argument and looks it up among all VjcProject objects from
 * the current execution context's data provider. It calls VjcProjectHelper.UpdateCitectIni only
 * when that project's generated files include Citect.ini. Progress and errors are reported through
 * WriteLine, and the method returns true only when the update ran without throwing.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.IO;
    using System.Linq;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

    /// <summary>
    /// This command update the Citect.ini of selected supervsion project
    /// </summary>
    [Export(typeof(Command))]
    public class UpgradeProjectCitectIni : Command
    {
        /// <summary>Gets the name of the group.</summary>
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        /// <summary>Gets the prerequisite condition</summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.Repository | Prerequisite.Domain | Prerequisite.ConnectedToSite; }
        }

        /// <summary>
        /// Executes the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>returns the result</returns>
        public override bool Execute(string[] args)
        {
            bool result = false;
            // Only args[0] is read and any extra arguments are ignored; with no argument the
            // command prints a prompt and returns false.
            if (args.Length < 1)
            {
                this.WriteLine("Please provide project name");
            }
            else
            {
                IDataProvider dataProvider = SvcExecutionContext.Current.DataProvider;
                // The match ignores case, so "plant1" finds a project named "Plant1"; if several
                // match, FirstOrDefault takes the first.
                VjcProject project = dataProvider.All<VjcProject>().FirstOrDefault(p => p.Identifier.Equals(args[0], StringComparison.OrdinalIgnoreCase));
                if (project == null)
                {
                    this.WriteLine("Project '{0}' not found", args[0]);
                    return result;
                }

                try
                {
                    // If the project has no generated files or none named Citect.ini, nothing is
                    // updated, nothing is printed, and false is returned.
                    if (project.Generated.Files.Any() && project.Generated.ContainFile("Citect.ini"))
                    {
                        // The config directory is taken from the directory part of ConfigPath, not
                        // from ConfigPath itself.
                        VjcProjectHelper.UpdateCitectIni(project, VjcProjectHelper.BinPath, new FileInfo(VjcProjectHelper.ConfigPath).DirectoryName);
                        this.WriteLine("Updated the Citect.ini file for " + project.Identifier);
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    // Any exception from the file check or the update ends here, so result stays
                    // false and only the message is shown.
                    this.WriteLine("Error in update of Citect.ini for " + project.Identifier + " Error: " + e.Message);
                }
            }

            return result;
        }       

        /// <summary>Gets the help message</summary>
        /// <returns>Message for help command</returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Updates supervision project Citect ini with installed version info.", new List<string> { "<project> Name of the VJC project to update Citect.ini" });
        }
    }
}
