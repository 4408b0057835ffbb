/*
 * Saves a named include project from the content's local folder back into the content. It exports
 * a catalog.xml of the project's libraries and genies, writes the given version and description
 * into the project file, backs the project up into project.ctz and registers the produced files
 * with the content. Execute drives this sequence and each private helper handles one step.
 * Behavior is set to None on both failure paths and to DeclareDeleteFolderContent with
 * OverrideExisting on success.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Xml;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.VmEssentials.Commands;
    using Vjc.Tools;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class SaveSupervisionIncludeProject : AccessContent
    {
        /// <summary>
        /// Both sentences are joined, with a blank line between them, into the error returned when
        /// the include project's State is Unknown.
        /// </summary>
        private const string RefinementException = "The Supervision Participant project has been deleted. The Participant window will now be closed.";
        private const string RefinementException1 = "Changes that you have made since last time you saved the Participant project are lost.";

        /// <summary>
        /// Gets or sets project name
        /// </summary>
        [DataMember]
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets project version
        /// </summary>
        [DataMember]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets project description
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Execute this command.
        /// </summary>
        protected override ToolCommandResultBase Execute()
        {
            // Starts as a failure, so the missing-directory path returns this error unchanged;
            // only a completed save replaces it.
            AccessContentResult result = new AccessContentResult { HasSucceeded = false, Error = "Project Not exists." };

            // Check if the directory exists
            if (ProjectContent.CheckForDirectory(this))
            {
                // The archive sits directly in LocalPath, while the project itself is expected in
                // a subfolder named after ProjectName; e.g. ProjectName "A" gives LocalPath\A as
                // the project folder and LocalPath\project.ctz as the archive.
                string projectCtz_FilePath = System.IO.Path.Combine(this.LocalPath, "project.ctz");
                    string projectDIR = System.IO.Path.Combine(this.LocalPath, ProjectName);
                    VjcProject includeProject = new VjcProject(ProjectName, projectDIR);

                    // An Unknown state is reported as a deleted project: nothing is written, and
                    // Behavior is reset to None.
                    if (includeProject.State == ProjectState.Unknown)
                    {
                        string exception = string.Format(
                                        System.Globalization.CultureInfo.InvariantCulture,
                                        "{0}\n\n{1}",
                                        RefinementException,
                                        RefinementException1);

                        this.Behavior = ProcessExpert.RepositoryCache.Behavior.None;

                        result.Error = exception;
                    }
                    else
                    {
                        // Modify this command's behavior
                        this.Behavior = ProcessExpert.RepositoryCache.Behavior.DeclareDeleteFolderContent | ProcessExpert.RepositoryCache.Behavior.OverrideExisting;
                        // File locks are released before the steps below read and rewrite project
                        // files.
                        VjcSession.Installed.FreeProjectFileLocks();

                        this.DumpCatalogFile(includeProject);
                        // project.ctz leaves the content list here and is added back only after
                        // BackupProject has written it again.
                        this.Remove("project.ctz");
                        // The version and description are written before the backup, so the
                        // archive is taken after the project file holds them.
                        this.UpdateVersionInformation(includeProject, this.Version, this.Description);

                        includeProject.BackupProject(projectCtz_FilePath);
                        this.Add("project.ctz");
                        result = new AccessContentResult { HasSucceeded = true };
                    }
            }
            else
            {
                // Without the project directory nothing is saved, and the result keeps its initial
                // failure.
                this.Behavior = ProcessExpert.RepositoryCache.Behavior.None;
            }

            return result;
        }

        /// <summary>
        /// Updates project version information
        /// </summary>
        /// <param name="project">project to be updated</param>
        /// <param name="version">version to save</param>
        /// <param name="description">description to save</param>
        private void UpdateVersionInformation(VjcProject project, string version, string description)
        {
            ProjectInfo toSave = new ProjectInfo(project.Name, version, description, string.Empty, string.Empty);
            // OpenOrCreate creates the project file if it is missing instead of failing; the using
            // block closes the stream once the version and description are written.
            using (System.IO.FileStream stream = System.IO.File.Open(project.ProjectCit, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite))
            {
                VjcProject.SetProjectVersionAndDescription(stream, toSave);
            }
        }

        #region CATALOG

        /// <summary>
        /// Dumps a catalog.xml file from Project.
        /// </summary>
        /// <param name="vjcProject">the about-to-be-saved VjcProject</param>
        private void DumpCatalogFile(VjcProject vjcProject)
        {
            // XmlWriter.Create with a file path overwrites an existing catalog.xml, so each save
            // writes a fresh catalog.
            string catalogFile = System.IO.Path.Combine(this.LocalPath, "catalog.xml");
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  "
            };

            using (XmlWriter xmlWriter = XmlWriter.Create(catalogFile, xmlWriterSettings))
            {
                xmlWriter.WriteStartDocument();
                this.DumpCatalog(vjcProject, xmlWriter);
                xmlWriter.WriteEndDocument();
            }

            // The Exists check keeps a repeated save from adding catalog.xml to the content twice.
            if (!this.Exists("catalog.xml"))
            {
                this.Add("catalog.xml");
            }
        }

        /// <summary>
        /// Dumps Graphics from CatalogXml
        /// </summary>
        /// <param name="project">The project for which Graphics must be extracted.</param>
        /// <param name="catalogStream">Output catalog stream where to write the content of the catalog</param>
        private void DumpCatalog(VjcProject project, XmlWriter catalogStream)
        {
            // Each Closure lives for its using block, so every Library scope closes inside the
            // Catalog scope and each genie of a library is written within that library's scope.
            using (new ExtractGenieInfo.Closure(catalogStream, "Catalog"))
            {
                foreach (Library lib in project.EnumerateLibraries())
                {
                    using (new ExtractGenieInfo.Closure(catalogStream, "Library", lib.Name))
                    {
                        foreach (Genie genie in lib.EnumerateGenies())
                        {
                            this.DumpGenie(catalogStream, genie);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the genie (picture representation) of one project-based element.
        /// </summary>
        /// <param name="catalogStream">the output catalog xml file stream</param>
        /// <param name="genie">the genie of interest</param>
        private void DumpGenie(XmlWriter catalogStream, Genie genie)
        {
            // GetPngPath also receives the catalog writer; the path it returns is added to the
            // content only when it is not already listed, so a repeated path is not added twice.
            string pngPath = VmCommandsHelper.GetPngPath(catalogStream, genie, this.Connector, this.LocalPath);
            if (!this.Exists(pngPath))
            {
                this.Add(pngPath);
            }
        }

        #endregion

    }
}
