using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Testpoint VM command for adding libraries to a project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class AddIncludes : ToolCommandBase
    {
        /// <summary>
        /// The libraries/includes to be added
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        [DataMember]
        public IList<IncludeInfo> Includes
        {
            // Set only by deserialization, so an empty request leaves it null.
            get; set;
        }

        /// <summary>
        /// Session identifier. Set by the client and used to identify the session for the assigning of internal session variable.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Execute the command.
        /// </summary>
        /// <returns>Result of command execution</returns>
        protected override ToolCommandResultBase Execute()
        {
            // Check that the project exists and the projects to include exist project and link their drawing folders.
            // Exception is thrown if error is found (project not found, drawing folder not found etc).
            IList<VjcProject> list = ProjectContent.CheckGetInclude(Connector, Includes);

            // If currently active page is modified save it.
            Page currentPage = Connector.GetSessionProperty<Page>("Page" + Identifier);
            // Without an open page for this identifier, the include table is left unchanged and
            // only linking happens.
            if (currentPage != null)
            {
                // A modified page is saved before the project table is updated.
                if (currentPage.IsModified())
                {
                    currentPage.Save();
                }

                // Build a set of new libraries
                IEnumerable<string> project = currentPage.Project.ListRecords("Include", false).Select(rec => rec["NAME"]);
                // Only names not already in the Include table are added, compared ignoring case;
                // e.g. existing "Lib1" and requested "LIB1","Lib2" adds only "Lib2".
                IEnumerable<string> addedLibraries = Includes.Select(inc => inc.Name).Except(project, StringComparer.OrdinalIgnoreCase);

                // Update the project with the new libraries.
                UpdateTable update = new UpdateTable("Include") { TableKey = "NAME" };
                foreach (string library in addedLibraries)
                {
                    update.UpdateRecords.Add(new Dictionary<string, string> { { "NAME", library } });
                }

                // Runs even when no library is new, with an empty update list.
                currentPage.Project.UpdateProject(new[] { update });
            }

            // Link the include projects.
            foreach (VjcProject include in list)
            {
                // Linking runs for every checked include, whether or not its name was already in
                // the table.
                VjcSession.Installed.LinkProject(include);
            }


            // Re-selects the page's project after linking the includes.
            if (currentPage != null)
                VjcSession.Installed.ProjectSelect(currentPage.Project.Name);

            return new ToolCommandResultBase { HasSucceeded = true };
        }
    }
}
