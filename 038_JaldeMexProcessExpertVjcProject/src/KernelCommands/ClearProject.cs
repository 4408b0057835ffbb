namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Templatization;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
    using System;
    using System.ComponentModel.Composition;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;
    /// <summary>
    /// Console command in the "Vjc" group that empties a project's generated tables. With
    /// -keeprefine it keeps records added by hand, then marks tags as not generated and pages as
    /// out of date.
    /// </summary>
    [Export(typeof(Command))]
    public class ClearProject : Command
    {
        /// <summary>
        /// A flag to indicate only remove the generated data from the tables, and keep any records added in refinement
        /// </summary>
        private const string KeepRefineFlag = "-keeprefine";

        /// <summary>
        /// Flag to indicate whether or not only keep the records added in refinement
        /// </summary>
        private bool keepRefine;

        /// <summary>
        /// Gets the name of the group the command belongs to.
        /// </summary>
        /// <value>The name of the group.</value>
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        /// <summary>
        /// Gets the command execution requirements.
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.User; }
        }

        /// <summary>
        /// Returns the command syntax and help information
        /// </summary>
        /// <returns>
        /// HelpInfo with command synthx and help information
        /// </returns>
        public override HelpInfo Help()
        {
            var keepRefineDescription = string.Format(CultureInfo.InvariantCulture, "[{0}] \tflag to indicate only remove the generated data from tables, and keep any records added in refinement", KeepRefineFlag);
            return new HelpInfo("Clear all generated data items in the specified project.",
                new List<string>()
                 {
                    "<project> \tName of the VJC project to clear",
                    keepRefineDescription
                 });
        }

        /// <summary>
        /// Determines if one of the projects matching the input has the text of the first parameter
        /// </summary>
        /// <param name="currents">List containing the input</param>
        /// <returns>List of project names</returns>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            // With two entries the project argument is being completed; with three, the optional
            // flag. Any other count offers nothing.
            if (currents.Count == 2)
            {
                var dataProvider = SvcExecutionContext.Current.DataProvider;
                var projects = dataProvider.All<VjcProject>();
                List<string> projectNames = projects.Select(p => p.Identifier).ToList();
                return new CompletionList(projectNames);
            }
            else if (currents.Count == 3)
            {
                // The empty entry lets completion offer leaving the flag out.
                return new CompletionList(new List<string>() { string.Empty, KeepRefineFlag });
            }

            return null;
        }


        /// <summary>
        /// Method overridden for command execution
        /// </summary>
        /// <param name="args">input arguments</param>
        /// <returns>
        /// Return true if execution is successful
        /// </returns>
        public override bool Execute(string[] args)
        {
            // Only the project name is required; the flag is optional.
            if (args.Length < 1)
            {
                this.WriteLine("Please provide project name");
                return false;
            }

            //Check for the existence of KeepRefine flag
            this.keepRefine = false;
            if (args.Any(arg => arg.Equals(KeepRefineFlag)))
            {
                // The flag is matched case-sensitively anywhere in args. The field is reset on
                // each Execute, so it only applies to the run that passed the flag.
                this.keepRefine = true;
            }

            var dataProvider = SvcExecutionContext.Current.DataProvider;
            var projects = dataProvider.All<VjcProject>();
            // The project is matched case-insensitively; the first match wins.
            VjcProject project = projects.FirstOrDefault(p => p.Identifier.Equals(args[0], StringComparison.OrdinalIgnoreCase));
            if (project == null)
            {
                this.WriteLine("Project '{0}' not found", args[0]);
                return false;
            }

            // Tables are cleared before the facets are marked, so the next generation rebuilds
            // into empty tables.
            this.ClearGeneratedData(project);

            this.MarkNotGenerated(project);

            this.MarkPageFacetsOutOfDate(project);

            return true;
        }

        /// <summary>
        /// Deletes everything created for cluster, IO and application tables except the tables _Format, _Head, _InCalc and _OutCalc
        /// </summary>
        /// <param name="project">Project to remove the data for</param>
        private void ClearGeneratedData(VjcProject project)
        {
            this.WriteLine("Clearing tables...");

            // Table names come from the template types through GetUpdateTableName, plus fixed PLC
            // table names. Each name yields a .dbf file and a .dnx file.
            Type[] templateTypes = new[] { typeof(Variable), typeof(Advanced), typeof(Digital), typeof(Event), typeof(LocalVariable), typeof(Message), typeof(Report), typeof(Trend) };
            string[] plcTypes = new[] { "cluster", "almsrv", "trnsrv", "repsrv", "scanner", "boards", "ports", "units", "equip" };

            List<string> tableNames = templateTypes.Select(t => t.FullName).Select(VjcObjectModelHelper.GetUpdateTableName).Concat(plcTypes).ToList();
  
            //The tables and the corresponding layout tables are mandatory and both should exist, otherwise an error will be thrown when updating
            IEnumerable<string> tableDbfs = tableNames.Select(t => t + ".dbf");
            IEnumerable<string> tableDnxs = tableNames.Select(t => t + ".dnx");
            IEnumerable<string> tableFiles = tableDbfs.Concat(tableDnxs);
            // Files that do not exist in the generated content are dropped, so only existing files
            // are re-registered later.
            List<FileInfo> existingFiles = tableFiles.Select(project.Generated.GetFile).Where(f => f != null).ToList();
            // At least one table file must exist, or this index throws. The folder of the first
            // existing file is taken as the folder of every table.
            string projectFolder = existingFiles[0].DirectoryName;
            if (this.keepRefine)
            {
                // Keep mode deletes only records that carry a SOCOID.
                this.ClearGenerated(projectFolder, tableNames);
            }
            else
            {
                // Full mode deletes every row of every listed table.
                this.ClearTables(projectFolder, tableNames);
            }            

            // Create new empty equip hierarchy table
            ClearEquipHierarchy(project);

            // Existing files are re-added to the generated content after they have been rewritten
            // on disk.
            existingFiles.ForEach(f => project.Generated.AddFile(f.Name, f.FullName));
            this.WriteLine(" Cleared");
        }

        /// <summary>
        /// Recreates the cluster equip tables with no values
        /// </summary>
        /// <param name="project">VJC project to clear</param>
        private static void ClearEquipHierarchy(VjcProject project)
        {
            foreach (Cluster cluster in project.Clusters)
            {
                // Each cluster gets fresh empty equip data objects, which are then saved. This
                // runs in both modes.
                cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
                cluster.EquipParameterData = new EquipmentParameterData();
                cluster.EquipItemData = new EquipItemData();
                VjcBulkUpdate.SaveEquipData(cluster);
            }
        }
        
        /// <summary>
        /// Deletes all records from the specified table in a project directory
        /// </summary>
        /// <param name="projectFolder">Project folder containing the files</param>
        /// <param name="tables">Tables to remove records from</param>
        private void ClearTables(string projectFolder, List<string> tables)
        {
            // The DBF handle is disposed after all tables have been emptied.
            using (SupervisionDbf supervisionDbf = new SupervisionDbf(projectFolder))
            {
                foreach (string tableName in tables)
                {                
                    string tablePath = Path.Combine(projectFolder, tableName + ".dbf");
                    // Every listed .dbf is addressed, even ones that were not found in the
                    // generated content.
                    supervisionDbf.DeleteAllRows(tablePath);
                    this.WriteLine(" - {0}", tableName);
                }
            }
        }
        
        /// <summary>
        /// Removes all generated data from the tables in a folder, but keeps all records with an empty SOCOID
        /// </summary>
        /// <param name="projectFolder">Project folder containing the files</param>
        /// <param name="tables">Tables to remove records from</param>
        private void ClearGenerated(string projectFolder, List<string> tables)
        {
            Tools.VjcProject projectTools = new Tools.VjcProject(projectFolder);
            List<Tools.UpdateTable> updateTables = new List<Tools.UpdateTable>();
            foreach (string tableName in tables)
            {
                var records = projectTools.ListRecords(tableName);

                //we will only delete the records with ID existing.
                //because when we add manual record,we will remove the ID.
                IEnumerable<string> existRecordIDs = records.Select(r => r.SafeGetField<string>("SOCOID"))
                    .Where(id => !string.IsNullOrEmpty(id));
                // Deletion is keyed by SOCOID. Records with a null or empty SOCOID are never added
                // here, so they survive.
                Tools.UpdateTable deleteTable = new Tools.UpdateTable(tableName) { TableKey = "SOCOID" };
                foreach (string id in existRecordIDs)
                {
                    deleteTable.DeleteRecords.Add(id);
                }

                updateTables.Add(deleteTable);
                this.WriteLine(" - {0}", tableName);
            }

            // All deletions are applied in one update, after every table has been scanned.
            projectTools.UpdateProject(updateTables);
        }

        /// <summary>
        /// Marks the top level elements as not generated
        /// </summary>
        /// <param name="project">VJC Project whose top level elements to mark</param>
        private void MarkNotGenerated(VjcProject project)
        {
            this.WriteLine(string.Empty);
            this.WriteLine("Setting tags to not generated...");
            project.IsModified = true;
            foreach (Cluster cluster in project.Clusters)
            {
                this.WriteLine(" - {0}", cluster.Identifier);
                cluster.IsModified = true;
                foreach (TagContainer tag in cluster.Tags)
                {
                    this.WriteLine("   - {0}", tag.Identifier);
                    // The facets are copied to a list because RepairFacetLink deletes and
                    // reassigns facets on the tag while the loop runs.
                    foreach (JaldeMex.ProcessExpert.Project.ProjectFacet projectFacet in tag.ProjectFacets.ToList())
                    {
                        // this can happen if some data was imported and facets where rebuilt during import
                        // if the project facets where added by reassigning, then we wont have an instance facet link
                        // to fix this add a new link based on the template facet info
                        if (projectFacet.InstanceFacet == null)
                        {
                            // A facet without an instance link is replaced rather than marked. If
                            // no instance facet is found, it is removed for good.
                            this.RepairFacetLink(tag, projectFacet);
                        }
                        else
                        {
                            // Only facets with a valid instance link are marked not generated.
                            projectFacet.MarkAsNotGenerated();
                        }
                    }
                }

                // Services and IO services are flagged as modified so that they are saved along
                // with the cluster.
                cluster.Services.ForEach(s => s.IsModified = true);
                cluster.IoServices.ForEach(s => s.IsModified = true);
            }
        }

        /// <summary>
        /// Marks the project page facets as out of date
        /// </summary>
        /// <param name="project">VJC Project whose pages should be marked</param>
        private void MarkPageFacetsOutOfDate(VjcProject project)
        {
            this.WriteLine(string.Empty);
            this.WriteLine("Setting pages to out of date...");
            foreach (Page page in project.Pages)
            {
                this.WriteLine(" - {0}", page.Identifier);
                // The facets are copied to a list before each one is marked.
                foreach (var facet in page.ProjectFacets.ToList())
                {
                    // this can happen if some data was imported and facets where rebuilt during import
                    // if the project facets where added by reassigning, then we wont have an instance facet link
                    if (facet.InstanceFacet == null)
                    {
                        // A missing instance link is only reported here. Unlike for tags, the
                        // facet is still marked out of date and kept.
                        this.WriteColorLine("#FFFFD5", "   - Instance link not found for {0}[{1}]", facet.Identifier, facet.TemplateIdentifier);
                    }

                    facet.MarkAsOutOfDate();
                }

                page.IsModified = true;
            }
        }

        /// <summary>
        /// Repairs the link between the instance facet and project facet (assigned templates do not have the instance facet link)
        /// </summary>
        /// <param name="container">Tag or Page who's facet link is broken</param>
        /// <param name="facet">Facet with a broken link</param>
        private void RepairFacetLink(TagContainer container, JaldeMex.ProcessExpert.Project.ProjectFacet facet)
        {
            var dataProvider = SvcExecutionContext.Current.DataProvider;
            // Candidates are matched by identifier and template, then narrowed to the one whose
            // key matches the facet's InstanceKey.
            var facets = dataProvider.Where<JaldeMex.ProcessExpert.Application.InstanceFacet>("InstanceIdentifier = ? AND TemplateIdentifier = ?", facet.Identifier, facet.TemplateIdentifier);
            var instanceFacet = facets.FirstOrDefault(f => f.Key == facet.InstanceKey);

            // The broken facet is deleted before any reassignment. When no instance facet is
            // found, it stays deleted.
            container.Delete(facet);

            // fix issue by re-assigning if found
            if (instanceFacet != null)
            {
                // Assigning the found instance facet creates a new project facet carrying the
                // link.
                container.Assign(instanceFacet);
                this.WriteColorLine("#FFFFD5", "Repaired facet link for '{0}'", facet.Identifier);
            }
            else
            {
                this.WriteColorLine("Orange", "Could not find instance facet for '{0}[{1}]' with the template path '{2}', deleting project facet. Please reassign to reinclude in the project.", facet.Identifier, facet.TemplateIdentifier, facet.Path);
            }
        }
    }
}
