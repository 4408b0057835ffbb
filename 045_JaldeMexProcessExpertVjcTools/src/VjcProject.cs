namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

    /// <summary>
    /// Represents a Vijeo Citect Supervision project.
    /// </summary>
    public class VjcProject
    {
        /// <summary>
        /// File name of the project information.
        /// </summary>
        public const string ProjectCitFileName = "PROJECT.CIT";

        /// <summary>
        /// File name of the citect.ini file parameters.
        /// </summary>
        public const string CitectIni = "Citect.ini";

        /// <summary>
        /// Directory of the user files within a project archive.
        /// </summary>
        private const string IncludeUserDir = "$UserFiles";

        /// <summary>
        /// Project name.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets the blank CTZ file.
        /// </summary>
        /// <returns>Returns the Blank CTZ.</returns>
        public static string GetBlankCtz()
        {
            return VjcProject.NewEmptyProjectCtz;
        }

        /// <summary>
        /// Gets the state of the supervision project.
        /// </summary>
        public ProjectState State { get; private set; }

        /// <summary>
        /// Gets the supervision project name.
        /// </summary>
        public string Name
        {
            get
            {
                // The name is read lazily from PROJECT.CIT and cached; a project that is not
                // created yet keeps returning the constructor's value, which may be null.
                if (this.name == null && this.State != ProjectState.NotCreated)
                {
                    // retrieve the project from the Supervision project at the current location
                    this.name = this.ExtractProjectName();
                }

                return this.name;
            }
        }

        /// <summary>
        /// Gets the state of the supervision project data.
        /// </summary>
        public string ProjectCompileState
        {
            get
            {
                // Read from PROJECT.CIT on every access, so the value follows a recompile but
                // throws while the project is not created.
                return this.ExtractProjectState();
            }
        }

        /// <summary>
        /// Gets the project location, either a ctz or directory path.
        /// </summary>
        public string Location { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the project is a system project.
        /// </summary>
        public bool IsSystem
        {
            // Reads Name, so for a created project this opens PROJECT.CIT the first time it is
            // used.
            get { return ProjectDbfEditor.SystemIncludes.Contains(this.Name, StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>
        /// Gets the PROJECT.CIT file path
        /// </summary>
        /// <returns>Returns the PROJECT.CIT file path</returns>
        public string ProjectCit
        {
            get { return Path.Combine(this.Location, ProjectCitFileName); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcProject"/> class.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="location">Path of the project.</param>
        public VjcProject(string projectName, string location)
        {
            this.name = projectName;
            this.Location = location;
            this.State = this.DetermineProjectState(location);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcProject"/> class for the project at a location.
        /// </summary>
        /// <param name="location">Path of the project.</param>
        public VjcProject(string location)
            : this(null, location)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcProject"/> class.
        /// </summary>
        /// <param name="location">Path of the project.</param>
        /// <param name="state">State of the project.</param>
        public VjcProject(string location, ProjectState state)
        {
            this.Location = location;
            this.State = state;
        }

        /// <summary>
        /// Determines the project state.
        /// </summary>
        /// <param name="location">The project location.</param>
        /// <returns>Returns the project state</returns>
        private ProjectState DetermineProjectState(string location)
        {
            // A PROJECT.CIT inside the location marks an extracted directory; otherwise an
            // existing file at the location is taken as a ctz archive.
            return File.Exists(this.ProjectCit) ? ProjectState.Directory : (File.Exists(location) ? ProjectState.Ctz : ProjectState.NotCreated);
        }

        /// <summary>
        /// Creates a new extracted vijeo project from the blank project template.
        /// </summary>
        public void CreateExtracted()
        {
            this.CreateExtracted(VjcProject.NewEmptyProjectCtz);
        }

        /// <summary>
        /// Creates a new extracted vijeo project from the specified ctz file.
        /// </summary>
        /// <param name="ctzFile">The path of the ctz file to be extracted.</param>
        public void CreateExtracted(string ctzFile)
        {
            Contract.Requires<InvalidOperationException>(this.State == ProjectState.NotCreated, "Cannot create a project at a location where one already exists.");

            // Name must be known here; for a NotCreated project it is only the value passed to the
            // constructor.
            foreach (var streamInfo in VjcProject.CreateProjectAsStream(this.Name, ctzFile))
            {
                using (streamInfo)
                {
                    // Each entry path is resolved under the location and refused if it would
                    // escape it.
                    var filePath = GetPathWithinDirectory(this.Location, streamInfo.Name);
                    var dir = Path.GetDirectoryName(filePath);
                    Contract.Assume(dir != null);
                    Directory.CreateDirectory(dir);
                    using (Stream output = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                    {
                        streamInfo.Stream.CopyTo(output);
                    }
                }
            }

            // Set only after every entry is written; a failure part way leaves the state
            // NotCreated with partial files on disk.
            this.State = ProjectState.Directory;
        }

        /// <summary>
        /// Resolves an archive entry name to a full path below the given directory.
        /// </summary>
        /// <param name="baseDir">The directory the entry is extracted into.</param>
        /// <param name="entryName">The name of the archive entry.</param>
        /// <returns>Returns the full path of the entry.</returns>
        private static string GetPathWithinDirectory(string baseDir, string entryName)
        {
            // An empty base directory resolves against the current working directory, so entries
            // still land below a concrete root.
            var root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator keeps a sibling such as "C:\Proj2" from passing the prefix
            // test for root "C:\Proj".
            var rootPrefix = root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? root : root + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so an entry such as "..\x" is checked where it
            // would really be written, not as spelled.
            var fullPath = Path.GetFullPath(Path.Combine(root, entryName));
            // The comparison ignores case because Windows paths are case-insensitive.
            if (!fullPath.StartsWith(rootPrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "Archive entry '{0}' is outside of the project directory.", entryName));
            }

            return fullPath;
        }

        /// <summary>
        /// Clears any created project.
        /// </summary>
        public void Clear()
        {
            if (this.State == ProjectState.Ctz)
            {
                ForceDeleteFile(this.Location);
            }
            else if (this.State == ProjectState.Directory)
            {
                ForceDelete(this.Location);
            }

            // Reset even when nothing was deleted, so a NotCreated project stays NotCreated.
            this.State = ProjectState.NotCreated;
        }

        /// <summary>
        /// Provides the streams in the Blank CTZ to extract during import. It ensures that the entries in the Project.Cit
        /// is updated with the project name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>Returns the stream interface</returns>
        public static IEnumerable<StreamInfo> CreateProjectAsStream(string projectName)
        {
            return CreateProjectAsStream(projectName, VjcProject.NewEmptyProjectCtz);
        }

        /// <summary>
        /// Provides the streams in the given CTZ to extract during import. It ensures that the entries in the Project.Cit
        /// is updated with the project's name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="ctzFile">The path of the ctz file to be extracted.</param>
        /// <returns>Returns the stream interface</returns>
        public static IEnumerable<StreamInfo> CreateProjectAsStream(string projectName, string ctzFile)
        {
            // The method is an iterator, so the archive opens on the first MoveNext and closes
            // when enumeration ends or the enumerator is disposed.
            using (var projectCtz = Ionic.Zip.ZipFile.Read(ctzFile))
            {
                foreach (var entry in projectCtz.Where(entry => !entry.IsDirectory))
                {
                    if (entry.FileName.Equals(VjcProject.ProjectCitFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        // add padding for change of name, must be zero terminated.
                        var buffer = new byte[entry.UncompressedSize + projectName.Length];
                        using (var dataStream = new MemoryStream(buffer))
                        {
                            entry.Extract(dataStream);
                            SetProjectData(dataStream, new ProjectInfo(projectName));
                        }

                        // A fresh MemoryStream over the same buffer starts at position zero; the
                        // stream used for editing was disposed and left at its end.
                        yield return new StreamInfo { Name = entry.FileName, Stream = new MemoryStream(buffer) };
                    }
                    else
                    {
                        // Entry readers stay valid only while the archive is open, so each stream
                        // must be consumed before the caller advances the enumeration.
                        yield return new StreamInfo { Name = entry.FileName, Stream = entry.OpenReader() };
                    }
                }
            }
        }

        /// <summary>
        /// Updates or creates the specified dbf tables in the project.
        /// </summary>
        /// <param name="updateTables">The dbf data and table keys.</param>
        public void UpdateProject(IEnumerable<UpdateTable> updateTables)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);

            VjcSession.BuiltIn.DbfEditor.UpdateProjectTables(this.Location, updateTables);
        }

        /// <summary>
        /// Loads records from a DBF.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="witEmptyColumns">If true, fill empty columnts</param>
        /// <returns>A list of rows, each row is based on the pkColumnValue.</returns>
        public ICollection<IDictionary<string, string>> ListRecords(string tableName, bool witEmptyColumns = false)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);

            return VjcSession.BuiltIn.DbfEditor.ListTableRecords(this.Location, tableName, witEmptyColumns);
        }

        /// <summary>
        /// Delete all the rows from the specified dbf tables in the project.
        /// </summary>
        /// <param name="updateTables">The dbf data and table keys.</param>
        public void DeleteAllRows(IEnumerable<UpdateTable> updateTables)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);

            VjcSession.BuiltIn.DbfEditor.DeleteAllRows(this.Location, updateTables);
        }

        /// <summary>
        /// Backs up the supervision project directory into a CTZ file.
        /// </summary>
        /// <param name="ctzPath">Path to the CTZ which will be created.</param>
        public void BackupProject(string ctzPath)
        {
            Contract.Requires<InvalidOperationException>(this.State == ProjectState.Directory, "Supervision project must be in Directory form.");

            // delete the existing file
            if (File.Exists(ctzPath))
            {
                File.Delete(ctzPath);
            }

            var unzipped = Path.GetDirectoryName(ctzPath);
            Contract.Assume(unzipped != null);
            if (!Directory.Exists(unzipped))
            {
                Directory.CreateDirectory(unzipped);
            }

            // zip and commit to disk
            using (var newProj = new Ionic.Zip.ZipFile())
            {
                newProj.CompressionLevel = Ionic.Zlib.CompressionLevel.BestSpeed;
                // AddDirectory stores the directory contents at the archive root, matching the
                // layout CreateProjectAsStream reads back.
                newProj.AddDirectory(this.Location);
                newProj.Save(ctzPath);
            }
        }

        /// <summary>
        /// User for determining if an identifier is a system include.
        /// </summary>
        /// <param name="identifier">Project identifier.</param>
        /// <returns>Returns true when the include is a system include.</returns>
        public static bool IsSystemInclude(string identifier)
        {
            return ProjectDbfEditor.SystemIncludes.Contains(identifier);
        }

        /// <summary>
        /// Extracts all user files from the installed library.
        /// </summary>
        /// <returns>Returns a list of all files from the $userfile directory.</returns>
        public IEnumerable<StreamInfo> ExtractUserFiles()
        {
            Contract.Requires<InvalidOperationException>(this.State == ProjectState.Ctz, "Supervision project must be in Ctz form.");

            using (var zipFile = Ionic.Zip.ZipFile.Read(this.Location))
            {
                // ToArray fixes the entry list before any reader is opened.
                var userFiles =
                    zipFile.Where(ze => !ze.IsDirectory)
                           .Where(ze => IncludeUserDir.Equals(Path.GetDirectoryName(ze.FileName), StringComparison.OrdinalIgnoreCase))
                           .Where(ze => !string.IsNullOrEmpty(Path.GetFileName(ze.FileName))).ToArray();
                foreach (var userFile in userFiles)
                {
                    // The "$UserFiles\" prefix plus its separator is cut, leaving the name
                    // relative to that folder.
                    yield return new StreamInfo { Stream = userFile.OpenReader(), Name = userFile.FileName.Substring(VjcProject.IncludeUserDir.Length + 1) };
                }
            }
        }

        /// <summary>
        /// Enumerates all libraries in the project
        /// </summary>
        /// <returns>Returns the libraries names</returns>
        public IEnumerable<Library> EnumerateLibraries()
        {
            Contract.Requires<NotSupportedException>(this.State == ProjectState.Directory);
            IEnumerable<string> libFiles = Directory.EnumerateFiles(this.Location, "*.ctm");
            return libFiles.Select(file => new Library(this, Path.GetFileNameWithoutExtension(file)));
        }

        /// <summary>
        /// Imports the specified page and all declared dependencies from this project.
        /// </summary>
        /// <param name="page">The page to be imported.</param>
        /// <returns>Returns a page instance representing the newly imported page.</returns>
        public Page ImportPage(Page page)
        {
            Contract.Requires<NotSupportedException>(this.State == ProjectState.Directory);
            Contract.Requires<NotSupportedException>(page.Project.State == ProjectState.Directory);
            Contract.Requires<InvalidOperationException>(page.Project.Location != this.Location);

            // use the page manager to import the page.
            PageManagement.ImportPage(page.Project, this, page.Name);

            // construct a new page instance which represents the page which was just imported
            // the type or library has not been determined, but should probably be used if it
            // is the same as the source.
            return new Page(this, page.Name);
        }

        /// <summary>
        /// Enumerates the pages in the supervision project.
        /// </summary>
        /// <returns>Returns a list of files representing the pages stored within the project.</returns>
        public IEnumerable<Page> EnumeratePages()
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory, "Supervision project must be in Directory form.");
            return Directory.EnumerateFiles(this.Location, "*.ctg").Select(pageFile => new Page(this, Path.GetFileNameWithoutExtension(pageFile)));
        }

        /// <summary>
        /// Enumerates the messaging files from the resources.
        /// </summary>
        /// <returns>Returns a list of streams to each messaging file.</returns>
        public static IEnumerable<StreamInfo> EnumerateMessagingFiles()
        {
            return MessagingFiles.Select(
                messagingFile => new StreamInfo { Name = messagingFile, Stream = File.OpenRead(Path.Combine(ResourcesPath, messagingFile)) });
        }

        /// <summary>
        /// Restores an previously exported file from a CTZ file into the supervision project.
        /// </summary>
        /// <param name="files">The files which should be copied.</param>
        internal void RestoreFiles(IReadOnlyCollection<string> files)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory, "Supervision project must be in Directory form.");
            // Returning early avoids opening the blank template when there is nothing to restore.
            if (!files.Any())
            {
                return;
            }

            using (var zipFile = Ionic.Zip.ZipFile.Read(VjcProject.NewEmptyProjectCtz))
            {
                foreach (var file in files)
                {
                    // Names are looked up in the blank template, not in this project; a name
                    // missing from the template gives a null entry here.
                    zipFile[file].Extract(this.Location);
                }
            }
        }

        /// <summary>
        /// Merges ini parameters from one file to another.
        /// </summary>
        /// <param name="includeCtz">Merge config data.</param>
        public void ImportIniParameters(string includeCtz)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);

            var includeIni = GetCtzIniParameters(includeCtz);

            // if no parameters, no work to do
            if (includeIni == null)
            {
                return;
            }

            var citectIni = Path.Combine(this.Location, VjcProject.CitectIni);
            var configuration = new VjcConfiguration(citectIni);
            configuration.MergeIniParameters(includeIni);
        }

        /// <summary>
        /// Gets the ini parameters from the file.
        /// </summary>
        /// <param name="ctzFile">The citect.ctz file path.</param>
        /// <returns>Returns the new merged config file.</returns>
        private static VjcConfiguration GetCtzIniParameters(string ctzFile)
        {
            using (var zipFile = Ionic.Zip.ZipFile.Read(ctzFile))
            {
                if (!zipFile.ContainsEntry(VjcProject.CitectIni))
                {
                    return null;
                }

                var iniEntry = zipFile[CitectIni];
                using (var stream = iniEntry.OpenReader())
                {
                    // The configuration is built while the entry reader is still open, before the
                    // archive is disposed.
                    return new VjcConfiguration(stream);
                }
            }
        }

        /// <summary>
        /// Sets the project data in the supervision project.
        /// </summary>
        /// <param name="project">The data required to set the project info.</param>
        public void SetProjectData(ProjectInfo project)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);
            this.name = project.Name;
            // OpenOrCreate with ReadWrite lets the compound file be updated in place.
            using (var projCitStream = File.Open(this.ProjectCit, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                SetProjectData(projCitStream, project);
            }
        }

        /// <summary>
        /// Sets the project data in the supervision project.
        /// </summary>
        /// <param name="projCitStream">The output stream to write the project citect.</param>
        /// <param name="project">The data required to set the project info.</param>
        private static void SetProjectData(Stream projCitStream, ProjectInfo project)
        {
            using (var compoundfile = new OpenMcdf.CompoundFile(projCitStream, OpenMcdf.UpdateMode.Update, false, false))
            {
                compoundfile.RootStorage.GetStream("NAME").SetData(Encoding.ASCII.GetBytes(project.Name));

                // Set the project description
                SetProjectDescription(compoundfile, project);

                // commit the data to the project!
                compoundfile.Commit();
            }
        }

        /// <summary>
        /// Sets the project data in the supervision project.
        /// </summary>
        /// <param name="project">The data required to set the project info.</param>
        /// <param name="file">The project citect file just extracted.</param>
        public void SetIncludeProjectData(ProjectInfo project, FileInfo file)
        {
            Contract.Requires<NotImplementedException>(this.State == ProjectState.Directory);
            this.name = project.Name;
            using (var projCitStream = File.Open(file.FullName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                SetIncludeProjectData(projCitStream, project);
            }
        }

        /// <summary>
        /// Sets the project data in the supervision project.
        /// </summary>
        /// <param name="projCitStream">The output stream to write the project citect.</param>
        /// <param name="project">The data required to set the project info.</param>
        private static void SetIncludeProjectData(Stream projCitStream, ProjectInfo project)
        {
            using (var compoundfile = new OpenMcdf.CompoundFile(projCitStream, OpenMcdf.UpdateMode.Update, false, false))
            {
                compoundfile.RootStorage.GetStream("NAME").SetData(Encoding.ASCII.GetBytes(project.Name));
                if (project.Description != null)
                {
                    compoundfile.RootStorage.GetStream("DESC").SetData(Encoding.ASCII.GetBytes(project.Description));
                    // ProjectOID is written only together with a description, so a null
                    // description leaves both streams as they were.
                    compoundfile.RootStorage.GetStream("ProjectOID").SetData(Encoding.ASCII.GetBytes(project.ProjectOID));
                }

                // commit the data to the project!
                compoundfile.Commit();
            }
        }

        /// <summary>
        ///  Sets the project version and description in the supervision project.
        /// </summary>
        /// <param name="projCitStream">The project cit stream.</param>
        /// <param name="project">The data required to set the project info.</param>
        public static void SetProjectVersionAndDescription(Stream projCitStream, ProjectInfo project)
        {
            using (var compoundfile = new OpenMcdf.CompoundFile(projCitStream, OpenMcdf.UpdateMode.Update, false, false))
            {
                //// Format must be major.minor.[build] = 1.1.203, last token is ignored
                var version = new Version(project.Version);
                compoundfile.RootStorage.GetStream("MajorRev").SetData(Encoding.ASCII.GetBytes(version.Major.ToString()));
                compoundfile.RootStorage.GetStream("MinorRev").SetData(Encoding.ASCII.GetBytes(version.Minor.ToString()));

                SetProjectDescription(compoundfile, project);

                // commit the data to the project!
                compoundfile.Commit();
            }
        }

        /// <summary>
        ///  Sets the project description in the supervision project.
        /// </summary>
        /// <param name="compoundfile">The compound file interface.</param>
        /// <param name="project">The data required to set the project info.</param>
        private static void SetProjectDescription(OpenMcdf.CompoundFile compoundfile, ProjectInfo project)
        {
            if (project.Description != null)
            {
                compoundfile.RootStorage.GetStream("DESC").SetData(Encoding.ASCII.GetBytes(project.Description));
            }

            // Date uses a fixed day/month/year pattern, while Time follows the current culture's
            // long time format.
            compoundfile.RootStorage.GetStream("Date").SetData(Encoding.ASCII.GetBytes(DateTime.Now.ToString("dd/MM/yyyy")));
            compoundfile.RootStorage.GetStream("Time").SetData(Encoding.ASCII.GetBytes(DateTime.Now.ToLongTimeString()));
        }

        /// <summary>
        /// extract project name
        /// </summary>
        /// <returns>Returns Project name</returns>
        private string ExtractProjectName()
        {
            return this.ReadProjectCit(JaldeMex.ProcessExpert.Vjc.Tools.Utilities.ProjectCitFile.ReadProjectName);
        }

        /// <summary>
        /// extract project Compile State
        /// </summary>
        /// <returns>Returns Project State</returns>
        private string ExtractProjectState()
        {
            return this.ReadProjectCit(JaldeMex.ProcessExpert.Vjc.Tools.Utilities.ProjectCitFile.ReadProjectState);
        }

        /// <summary>
        /// Reads a VJC target version from the project.
        /// </summary>
        /// <returns>The VJC target version.</returns>
        public string VjcTargetVersion()
        {
            return this.ReadProjectCit(JaldeMex.ProcessExpert.Vjc.Tools.Utilities.ProjectCitFile.ReadVjcTargetVersion);
        }

        /// <summary>
        /// Gets the version of the supervision project.
        /// </summary>
        /// <returns>Returns the project version</returns>
        public string ReadProjectVersion()
        {
            return this.ReadProjectCit(JaldeMex.ProcessExpert.Vjc.Tools.Utilities.ProjectCitFile.ReadProjectVersion);
        }

        /// <summary>
        /// Reads the project info from the supervision project.
        /// </summary>
        /// <returns>Returns the project info like , OID and Version.</returns>
        public ProjectInfo ReadProjectInfo()
        {
            return this.ReadProjectCit(JaldeMex.ProcessExpert.Vjc.Tools.Utilities.ProjectCitFile.ReadProjectInfo);
        }

        /// <summary>
        /// Reads an open sub-file from the supervision project.
        /// </summary>
        /// <typeparam name="T">The return type.</typeparam>
        /// <param name="readFunc">The supplied read function.</param>
        /// <returns>Returns a data from Compound File</returns>
        private T ReadProjectCit<T>(Func<OpenMcdf.CompoundFile, T> readFunc)
        {
            Contract.Requires<InvalidOperationException>(this.State != ProjectState.NotCreated, "Project must be created");

            if (this.State == ProjectState.Directory)
            {
                using (var stream = File.OpenRead(this.ProjectCit))
                {
                    using (var compoundfile = new OpenMcdf.CompoundFile(stream, OpenMcdf.UpdateMode.ReadOnly, false, false))
                    {
                        return readFunc(compoundfile);
                    }
                }
            }

            // A ctz is read by expanding PROJECT.CIT into an exact-size in-memory buffer, since
            // the compound file reader needs a seekable stream.
            using (var zipFile = Ionic.Zip.ZipFile.Read(this.Location))
            {
                var entry = zipFile[ProjectCitFileName];
                var buffer = new byte[entry.UncompressedSize];
                using (var stream = new MemoryStream(buffer))
                {
                    entry.Extract(stream);
                    using (var compoundfile = new OpenMcdf.CompoundFile(stream, OpenMcdf.UpdateMode.ReadOnly, false, false))
                    {
                        return readFunc(compoundfile);
                    }
                }
            }
        }

        /// <summary>
        /// Copies one stream to another
        /// </summary>
        /// <param name="source">Source Stream</param>
        /// <param name="destination">Destination Stream</param>
        private static void CopyStream(Ionic.Zip.ZipInputStream source, Ionic.Zip.ZipOutputStream destination)
        {
            Ionic.Zip.ZipEntry entry;
            while ((entry = source.GetNextEntry()) != null)
            {
                if (entry.IsDirectory)
                {
                    continue;
                }

                // This will help preserve only the top most entries instead of  failing on the first duplicate encountered.
                if (destination.ContainsEntry(entry.FileName))
                {
                    continue;
                }
                
                destination.PutNextEntry(entry.FileName);

                // Data is copied in 2048-byte chunks until the current entry's data is exhausted.
                var buffer = new byte[2048];
                int amount;

                while ((amount = source.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destination.Write(buffer, 0, amount);
                }
            }
        }

        /// <summary>
        /// Deletes an existing file
        /// </summary>
        /// <param name="targetFile">The target file</param>
        public static void ForceDeleteFile(string targetFile)
        {
            var sleep = 100;
            var tries = 6;
            var tick = Environment.TickCount;
            // The loop ends as soon as the file is gone, whether deleted here or by another
            // process.
            while (File.Exists(targetFile))
            {
                try
                {
                    File.Delete(targetFile);
                }
                catch (IOException ex)
                {
                    // IO and access errors are retried with growing delays; other exceptions end
                    // the loop at once.
                    ThrowIfTimeout(ex, tick, targetFile, ref sleep, ref tries);
                }
                catch (UnauthorizedAccessException ex)
                {
                    ThrowIfTimeout(ex, tick, targetFile, ref sleep, ref tries);
                }
            }
        }

        /// <summary>
        /// Recursively deletes an existing directory.
        /// </summary>
        /// <param name="targetDir">The target directory.</param>
        public static void ForceDelete(string targetDir)
        {
            var sleep = 100;
            var tries = 6;
            var tick = Environment.TickCount;
            while (Directory.Exists(targetDir))
            {
                try
                {
                    Directory.Delete(targetDir, true);
                }
                catch (IOException ex)
                {
                    ThrowIfTimeout(ex, tick, targetDir, ref sleep, ref tries);
                }
                catch (UnauthorizedAccessException ex)
                {
                    ThrowIfTimeout(ex, tick, targetDir, ref sleep, ref tries);
                }
            }
        }

        /// <summary>
        /// Sanitize the project ctz to remove duplicate entries
        /// </summary>
        /// <param name="ctzPath">Path of the project to sanitize</param>
        public static void SanitizeCtz(string ctzPath)
        {
            // The copy goes to a temp file first so the original archive is replaced only after a
            // complete copy exists.
            var tempZip = Path.GetTempFileName();
            using (var destination = new Ionic.Zip.ZipOutputStream(tempZip))
            using (var source = new Ionic.Zip.ZipInputStream(ctzPath))
            {
                CopyStream(source, destination);
            }

            if (File.Exists(ctzPath))
            {
                ForceDeleteFile(ctzPath);
            }

            // File.Move fails if the target exists, hence the delete just above.
            File.Move(tempZip, ctzPath);
        }

        /// <summary>
        /// Gets a list of include tables used in by this instance.
        /// This list filters the ids for specific Zallanex includes and
        /// makes sure that only include table also present in the user includes is used
        /// </summary>
        /// <returns>Returns a listing of include table names</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required as part of global exception handling strategy")]
        public IEnumerable<string> GetIncludeEntries()
        {
            var IncludeTablesNames = new List<string>();
            try
            {
                var locn = this.Location;
                if (this.State == ProjectState.Ctz)
                {
                    // For a ctz, Include.dbf is extracted beside the archive and read there,
                    // overwriting any file of that name.
                    using (var userProj = Ionic.Zip.ZipFile.Read(this.Location))
                    {
                        var ctzlocn = new FileInfo(Location);
                        locn = ctzlocn.DirectoryName;
                        var includeTbl = userProj["Include.dbf"];
                        includeTbl.Extract(locn, Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                var records = VjcSession.BuiltIn.DbfEditor.ListTableRecords(locn, "Include", false);
                // These include names are always skipped, compared without case.
                var zallanexFileNames = new List<string> { "CSV_Include", "Library_Controls", "Library_Equipment", "SxW_Style_Include", "Tab_Style_Include" };
                foreach (var record in records)
                {
                    var tableEntry = record["NAME"];
                    if (zallanexFileNames.Contains(tableEntry, StringComparer.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    else
                    {
                        IncludeTablesNames.Add(tableEntry);
                    }
                }

                return IncludeTablesNames;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("Citect: Exception occured while finding the dependent include " + ex.Message);
                return IncludeTablesNames;
            }
        }

        /// <summary>
        /// Logs a failure of the delete operation.
        /// </summary>
        /// <param name="ex">exception.</param>
        /// <param name="startTime">Holds the tick count of when the process started.</param>
        /// <param name="targetDir">Path of the performed failed operation.</param>
        /// <param name="sleep">Sleep time between tries.</param>
        /// <param name="tries">The number of tries remaining.</param>
        private static void ThrowIfTimeout(Exception ex, int startTime, string targetDir, ref int sleep, ref int tries)
        {
            // Six tries with sleeps of 100, 200, 400, 800 and 1600 ms: about 3.1 s of waiting
            // before the sixth failure is rethrown.
            if (--tries <= 0)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }

            ConsoleManager.WriteToConsole(
                string.Format(CultureInfo.InvariantCulture, "[PRJ] Attempting to recursive delete: '{0}' Elapsed: {1}ms", targetDir, Environment.TickCount - startTime),
                Loggers.Infrastructure);
            System.Threading.Thread.Sleep(sleep);
            sleep *= 2;
        }

        /// <summary>
        /// Initializes the resource path.
        /// </summary>
        /// <returns>Returns the established resource path.</returns>
        private static string InitializeResources()
        {
            var path = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
            // Resources live in a Vm\Resources folder beside the assembly's parent directory.
            var resources = path + @"\..\Vm\Resources";
            return resources;
        }

        /// <summary>
        /// Initializes the content of the new empty project.
        /// </summary>
        /// <returns>Returns the path of the new empty project template.</returns>
        private static string InitializeNewEmptyProject()
        {
            return Path.Combine(ResourcesPath, "Blank.ctz");
        }

        /// <summary>
        /// The Resources path for deployment
        /// </summary>
        internal static readonly string ResourcesPath = InitializeResources();

        /// <summary>
        /// Blank project file path
        /// </summary>
        private static readonly string NewEmptyProjectCtz = InitializeNewEmptyProject();

        /// <summary>
        /// Messaging files provided from the resources.
        /// </summary>
        private static readonly string[] MessagingFiles = new[] { "CtPsx.dll", "PSX_Messaging.ci" };

        /// <summary>
        /// Updates a section(parent or child) of the citect settings
        /// Parent sections are listed inside the [Citect] node, Child sections are listed as individual sections of their own.
        /// </summary>
        /// <param name="section">Section to update</param>
        /// <param name="CitectSettings">Settings to be updated after update section is read</param>
        public void UpdateCitectSettings(string section, Dictionary<string, string> CitectSettings)
        {
            string citectIni = Path.Combine(this.Location, VjcProject.CitectIni);
            VjcConfiguration obj = new VjcConfiguration(citectIni);
            obj.WritePrivateProfileStrings(section, CitectSettings, true);
        }


        /// <summary>
        /// Updates the subscription timeout settings on the citect ini file
        /// </summary>
        /// <param name="sections">Section to search for</param>
        /// <param name="CitectSettings">The settings to be updated/added.</param>
        public void UpdateSubscriptionSettings(List<string> sections,Dictionary<string,string> CitectSettings)
        {
            string citectIni = Path.Combine(this.Location, VjcProject.CitectIni);
            VjcConfiguration obj = new VjcConfiguration(citectIni);
            obj.UpdateSubscritpionSettings(sections, CitectSettings);
        }
    }
}
