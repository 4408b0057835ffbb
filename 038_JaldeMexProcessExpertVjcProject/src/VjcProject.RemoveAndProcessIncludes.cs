/*
 * Keeps a supervision project's include entries and generated output in step: it removes local and
 * global includes and user files, adds includes, and rewrites the Include table in the generated
 * Include.dbf. Each add or remove path builds one UpdateTable keyed on NAME and applies it through
 * a Tools.VjcProject opened on the Generated folder. It then passes the changed Include.dbf and
 * Citect.ini back to Generated through AddFile. Removal locks the project and disables incremental
 * build first, and clears generated files while the include content can still be read. It also
 * lists SupportedProjectInfo entries for an instance facet across pages or clusters, and writes
 * the project state through an IWriter.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Repository;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    public partial class VjcProject : SupervisionProject
    {
        /// <summary>
        /// Searches both localIncludes and globalIncludes, ignoring case, so an identifier present
        /// in both lists is removed from both. If nothing matches, no error is raised, unlike
        /// RemoveUserFile, but the lock and the incremental-build switch-off still take effect.
        /// </summary>
        internal void RemoveIncludeProject(String identifier)
        {
            this.LockForModification(this.Identifier);
            DisableIncrementalBuild();
            // Where is lazy; the match is only evaluated when ToList takes its snapshot below.
            var existingLocalIncludes = this.localIncludes.Where(inc => inc.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));
            // ToList takes a snapshot first, since the loop removes items from localIncludes and would
            // otherwise change the sequence being enumerated.
            foreach (var localInclude in existingLocalIncludes.ToList())
            {
                this.localIncludes.Remove(localInclude);
                // Runs after the include is gone from localIncludes, so the later extended-project pass no
                // longer sees it as a local include.
                this.ProcessRemovedIncludeProjects(new List<Content> {localInclude});
                // The content is deleted only after ProcessRemovedIncludeProjects has read its
                // project.ctz and user files.
                DomainRoot.DeleteLocalContent(localInclude);
                // Each pass rewrites the Include.dbf of every sub-project include still left in
                // localIncludes, deleting the row for this identifier.
                RemoveIncludesfromExtendedProject(identifier);
            }

            var existingGlobalIncludes = this.globalIncludes.Where(inc => inc.Content.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));
            // Snapshot for the same reason: globalIncludes is modified inside the loop.
            foreach (var globalInclude in existingGlobalIncludes.ToList())
            {
                // Runs while the entry is still in globalIncludes and before Evict, so its content can still
                // be read for project.ctz and its user files.
                this.ProcessRemovedIncludeProjects(new List<Content> { globalInclude.Content });
                this.globalIncludes.Remove(globalInclude);
                // Evict runs last, after the generated files and the Include row have been cleaned
                // up.
                globalInclude.Evict();
                RemoveIncludesfromExtendedProject(identifier);
            }
        }

        /// <summary>
        /// Only local includes flagged IsSubProjectInclude are touched. For each one, a
        /// Tools.VjcProject is opened on the folder that holds its Include.dbf, and the row whose
        /// NAME equals includeName is deleted. The file is then added back so the content picks up
        /// the rewritten table. If no such include exists, nothing changes.
        /// </summary>
        private void RemoveIncludesfromExtendedProject(string includeName)
        {
            var deletedIncludeNodesInExProj = this.localIncludes.Where(x => x is LocalProjectContent && (x as LocalProjectContent).IsSubProjectInclude).ToArray();
            if (deletedIncludeNodesInExProj.Length != 0)
            {
                // The loop variable is typed LocalContent, so the as-cast below narrows it again
                // before use.
                foreach (LocalContent localProjectContent in deletedIncludeNodesInExProj)
                {
                    var file = localProjectContent as LocalProjectContent;
                    if (file != null)
                    {
                        System.IO.FileInfo dbfInfo = file.GetFile("Include.dbf");
                        JaldeMex.ProcessExpert.Vjc.Tools.VjcProject vjcProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(dbfInfo.DirectoryName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Built);
                        var updateTable = new JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable("Include") { TableKey = "NAME" };
                        updateTable.DeleteRecords.Add(includeName);
                        vjcProject.UpdateProject(new[] { updateTable });
                        file.AddFile("Include.dbf", dbfInfo.FullName);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes what ProcessIncludeProjects adds. For each include it queues a delete of its
        /// Include row, passes the include's location to ImportIniParameters on the generated
        /// project, and removes from Generated every user file name found in its project.ctz. An
        /// include without project.ctz still has its Include row deleted. An empty list returns
        /// before any file is opened.
        /// </summary>
        private void ProcessRemovedIncludeProjects(List<Content> includeContents)
        {
            if (!includeContents.Any()) return;

            FileInfo citectFileInfo = this.Generated.GetFile("Citect.ini");
            JaldeMex.ProcessExpert.Vjc.Tools.VjcProject vjcProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(citectFileInfo.DirectoryName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Built);

            var updateTable = new JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable("Include") { TableKey = "NAME" };

            foreach (var include in includeContents)
            {
                updateTable.DeleteRecords.Add(include.Identifier);
                FileInfo Projectfile = include.GetFile("project.ctz");
                if (Projectfile != null)
                {
                    var includeProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(Projectfile.FullName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Released);
                    vjcProject.ImportIniParameters(includeProject.Location);
                    foreach (var stream in includeProject.ExtractUserFiles())
                    {
                        using (stream)
                        {
                            this.Generated.RemoveFile(stream.Name);
                        }
                    }
                }
            }

            // The Include.dbf path is read before UpdateProject rewrites the table on disk, then
            // registered again with Generated. Citect.ini is re-added afterwards in the same way.
            FileInfo dbfInfo = this.Generated.GetFile("Include.dbf");
            vjcProject.UpdateProject(new[] { updateTable });
            this.Generated.AddFile("Include.dbf", dbfInfo.FullName);

            this.Generated.AddFile("Citect.ini", citectFileInfo.FullName);
        }
        
        /// <summary>
        /// Matches the identifier ignoring case, then removes the file from UserFiles, deletes its
        /// local content, removes the same name from Generated and stamps LastGenerated. If no
        /// match is found, Verify.IsTrue(false, ...) reports the failure with the identifier. The
        /// lock and incremental-build switch-off happen before the lookup either way.
        /// </summary>
        internal void RemoveUserFile(String identifier)
        {
            this.LockForModification(this.Identifier);
            DisableIncrementalBuild();

            var fileToRemove = this.UserFiles.FirstOrDefault(inc => inc.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase));
            if (fileToRemove != null)
            {
                this.UserFiles.Remove(fileToRemove);
                DomainRoot.DeleteLocalContent(fileToRemove);
                this.Generated.RemoveFile(identifier);
                this.LastGenerated = DateTime.Now;
            }
            else
                Verify.IsTrue(false, "Could not find user file '{0}'", identifier);
        }

        /// <summary>
        /// Queues an Include row holding only NAME for each content and appends to localIncludes
        /// any content not already listed. Each content is cast to LocalContent, so a content of
        /// another type throws InvalidCastException. Unlike ProcessIncludeProjects, it neither
        /// imports ini parameters nor copies user files.
        /// </summary>
        public void ProcessIncludeSupervisionProjects(ICollection<Content> includeContents)
        {
            if (!includeContents.Any()) return;

            FileInfo citectFileInfo = this.Generated.GetFile("Citect.ini");
            JaldeMex.ProcessExpert.Vjc.Tools.VjcConfiguration vjcConfig = new JaldeMex.ProcessExpert.Vjc.Tools.VjcConfiguration(citectFileInfo.FullName);
            JaldeMex.ProcessExpert.Vjc.Tools.VjcProject vjcProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(citectFileInfo.DirectoryName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Built);

            var updateTable = new JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable("Include") { TableKey = "NAME" };

            foreach (var include in includeContents)
            {
                updateTable.UpdateRecords.Add(new Dictionary<String, String> {{"NAME", include.Identifier}});

                // The comparison here is ordinal and case-sensitive, whereas removal ignores case.
                // An identifier that differs only in case is therefore added as a separate entry.
                var localInclude = this.localIncludes.FirstOrDefault(includeProject => includeProject.Identifier == include.Identifier);
                if (localInclude == null)
                {
                    this.localIncludes.Add((LocalContent)include);
                }
            }

            FileInfo dbfInfo = this.Generated.GetFile("Include.dbf");
            vjcProject.UpdateProject(new[] { updateTable });
            this.Generated.AddFile("Include.dbf", dbfInfo.FullName);

            this.Generated.AddFile("Citect.ini", citectFileInfo.FullName);
        }

        /// <summary>
        /// For each include, it opens the include's project.ctz as a released project and queues
        /// its Include row. It imports the include's ini parameters and copies every user file
        /// stream into Generated. Then it applies the table, re-adds Include.dbf, writes the Citect
        /// settings for this project and re-adds Citect.ini.
        /// </summary>
        private void ProcessIncludeProjects(ICollection<Content> includeContents, StopwatchLogger timer)
        {
            if (!includeContents.Any()) return;

            FileInfo citectFileInfo = this.Generated.GetFile("Citect.ini");
            JaldeMex.ProcessExpert.Vjc.Tools.VjcConfiguration vjcConfig = new JaldeMex.ProcessExpert.Vjc.Tools.VjcConfiguration(citectFileInfo.FullName);
            // The bin and config folders are read once, before any update, so these same values
            // are passed to UpdateCitectInformation at the end.
            String binPath = vjcConfig.BinFolder;
            String exeFolder = vjcConfig.ConfigFolder;
            JaldeMex.ProcessExpert.Vjc.Tools.VjcProject vjcProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(citectFileInfo.DirectoryName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Built);

            var updateTable = new JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable("Include") { TableKey = "NAME" };

            foreach (var include in includeContents)
            {
                // Every include is expected to carry a project.ctz here, because the result is
                // used without the null check that the removal path has.
                FileInfo Projectfile = include.GetFile("project.ctz");
                var includeProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(Projectfile.FullName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Released);
                updateTable.UpdateRecords.Add(new Dictionary<String, String> {{"NAME", include.Identifier}});
                vjcProject.ImportIniParameters(includeProject.Location);
                foreach (var stream in includeProject.ExtractUserFiles())
                {
                    using (stream)
                    {
                        this.Generated.AddFile(stream.Name, stream.Stream);
                        
                    }
                }

                // The timer is optional; passing null skips the per-include timing log.
                if (timer != null)
                {
                    timer.Elapsed("Processed '{0}' include", include.Identifier);
                }
            }

            FileInfo dbfInfo = this.Generated.GetFile("Include.dbf");
            vjcProject.UpdateProject(new[] { updateTable });
            this.Generated.AddFile("Include.dbf", dbfInfo.FullName);

            // Add Settings
            vjcConfig.UpdateCitectInformation(this.Identifier, binPath, exeFolder);
            this.Generated.AddFile("Citect.ini", citectFileInfo.FullName);
        }

        /// <summary>
        /// Rewrites the Include table inside IncludeContent's own Include.dbf and skips the entry
        /// for IncludeContent itself. When both sides are sub-project includes, only the include
        /// whose numeric suffix is exactly one above IncludeContent's is kept, and the others are
        /// deleted. Example: IncludeContent "Sub_2" with includes "Sub_1", "Sub_3" and "Sub_4"
        /// keeps "Sub_3" (3 == 2+1) and deletes "Sub_1" and "Sub_4". Every other include is queued
        /// as an update row.
        /// </summary>
        public static void UpdateIncludeEntries(ICollection<Content> includeContents,LocalProjectContent IncludeContent)
        {
            if (!includeContents.Any()) return;

            FileInfo dbfInfo = IncludeContent.GetFile("Include.dbf");
            JaldeMex.ProcessExpert.Vjc.Tools.VjcProject vjcProject = new JaldeMex.ProcessExpert.Vjc.Tools.VjcProject(dbfInfo.DirectoryName, JaldeMex.ProcessExpert.Vjc.Tools.ProjectState.Built);
            
            var updateTable = new JaldeMex.ProcessExpert.Vjc.Tools.UpdateTable("Include") { TableKey = "NAME" };

            // Self-exclusion uses a case-sensitive != on the identifiers.
            foreach (var include in includeContents.Where(x => x.Identifier != IncludeContent.Identifier))
            {
                var includeLocalProject = include as LocalProjectContent;
                if (includeLocalProject != null && includeLocalProject.IsSubProjectInclude && IncludeContent.IsSubProjectInclude)
                {
                    // The suffix is the text after the last underscore; Convert.ToInt32 throws
                    // FormatException if that text is not a number. With no underscore,
                    // LastIndexOf returns -1 and the whole identifier is parsed.
                    int includeContentIndex = Convert.ToInt32(include.Identifier.Substring(include.Identifier.LastIndexOf("_", StringComparison.Ordinal) + 1));
                    int includeProjectIndex = Convert.ToInt32(IncludeContent.Identifier.Substring(IncludeContent.Identifier.LastIndexOf("_", StringComparison.Ordinal) + 1))+1;
                    if (includeContentIndex != includeProjectIndex)
                    {
                        updateTable.DeleteRecords.Add(include.Identifier);
                        continue;
                    }
                }

                updateTable.UpdateRecords.Add(new Dictionary<String, String> { { "NAME", include.Identifier } });
            }

            vjcProject.UpdateProject(new[] { updateTable });
            IncludeContent.AddFile("Include.dbf", dbfInfo.FullName);
        }

        /// <summary>
        /// Copies each stream into Generated under its own name and disposes it afterwards. If
        /// Generated has no files yet, the sequence is never enumerated, so none of its streams are
        /// disposed here.
        /// </summary>
        public void UpdateUserFilestoProject(IEnumerable<Tools.StreamInfo> userFileInformation)
        {
            if (this.Generated.Files.Any())
            {
                foreach (var stream in userFileInformation)
                {
                    using (stream)
                    {
                        this.Generated.AddFile(stream.Name, stream.Stream);
                        
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list when instanceFacet is null or its template is not a VjcFacet. A
        /// facet not in use yields one entry naming this project, with no ProjectFacetKey.
        /// </summary>
        public override List<SupportedProjectInfo> GetSupportedProjectInfo(InstanceFacet instanceFacet)
        {
            var projectInfos = new List<SupportedProjectInfo>();

            if (instanceFacet != null)
            {
                if (instanceFacet.Template is Templatization.VjcFacet)
                {
                    if (instanceFacet.InUse)
                    {
                        GetProjectInfo(instanceFacet, projectInfos);
                    }
                    else
                    {
                        var projectInfo = new SupportedProjectInfo
                        {
                            DisplayName = this.Identifier,
                            ProjectKey = this.Key,
                        };
                        projectInfos.Add(projectInfo);
                    }
                }
            }
            return projectInfos;
        }

        /// <summary>
        /// Only Genie and Data templates add entries; any other template leaves the list unchanged.
        /// </summary>
        private void GetProjectInfo(InstanceFacet instanceFacet, List<SupportedProjectInfo> projectInfos)
        {
            if (instanceFacet.Template is Templatization.Genie)
            {
                GetGeneFacetProjectInfo(instanceFacet, projectInfos);
            }
            else if (instanceFacet.Template is Templatization.Data)
            {
                GetDataFacetProjectInfo(instanceFacet, projectInfos);
            }
        }

        /// <summary>
        /// Adds at most one entry per tag container, because the break stops at its first facet
        /// linked to instanceFacet. Example: project "P", cluster "C1", container "T" gives the
        /// display name "P.C1.T".
        /// </summary>
        private void GetDataFacetProjectInfo(InstanceFacet instanceFacet, List<SupportedProjectInfo> projectInfos)
        {
            foreach (var cluster in this.clusters)
            {
                foreach (var tagContainer in cluster.Tags)
                {
                    foreach (var facet in tagContainer.ProjectFacets)
                    {
                        if (facet.InstanceFacet != instanceFacet)
                            continue;
                        var projectInfo = new SupportedProjectInfo()
                        {
                            DisplayName = this.Identifier + "." + cluster.Identifier + "." + tagContainer.Identifier,
                            ProjectKey = this.Key,
                            ProjectFacetKey = facet.Key
                        };
                        projectInfos.Add(projectInfo);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds at most one entry per page, for its first facet linked to instanceFacet, using a
        /// display name such as "P.Page1".
        /// </summary>
        private void GetGeneFacetProjectInfo(InstanceFacet instanceFacet, List<SupportedProjectInfo> projectInfos)
        {
            foreach (var page in this.pages)
            {
                string displayName = this.Identifier + "." + page.Identifier;
                foreach (var facet in page.ProjectFacets)
                {
                    if (facet.InstanceFacet != instanceFacet) continue;
                    var projectInfo = new SupportedProjectInfo()
                    {
                        DisplayName = displayName,
                        ProjectKey = this.Key,
                        ProjectFacetKey = facet.Key
                    };
                    projectInfos.Add(projectInfo);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes this instance with the specified writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(IWriter writer)
        {
            // Base state is written first, then pages, clusters, includes, user files and
            // generated content, in that order.
            base.Write(writer);
            // State
            writer.Write("Pages", this.pages);
            writer.Write("Clusters", this.clusters);

            // Global includes are identified by their wrapped Content's signature, whereas local
            // includes and user files use their own.
            writer.WriteFragmentCollection("GlobalIncludes", this.globalIncludes.Select(g => Value.Format(g.Content.Signature)).ToList(), this.globalIncludes);

            writer.WriteFragmentCollection("LocalIncludes", this.localIncludes.Select(c => Value.Format(c.Signature)).ToList(), this.localIncludes);


            // UserFiles
            writer.WriteFragmentCollection("UserFiles", this.UserFiles.Select(c => Value.Format(c.Signature)).ToList(), this.UserFiles);

            // Generated
            writer.WriteFragment("GeneratedContent", Value.Format(this.Generated.Signature), this.Generated);
        }
    }
}
