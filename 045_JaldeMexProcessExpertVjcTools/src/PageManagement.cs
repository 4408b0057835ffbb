/*
 * Manages the pages of a project. Each page is a set of files named after the page, plus rows
 * keyed by the page name in eighteen pg tables, the pages table (keyed by NAME) and the page menu
 * table. Creating, deleting, renaming, importing and moving a page all follow the same path. The
 * files in the project folder are changed first. Then UpdateTable objects are built that list the
 * keys to delete and the rows to write, and they go to the project in one UpdateProject call. New
 * pages are seeded from a template zip, by default Page.zip under Resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ionic.Zip;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.IO;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    public static class PageManagement
    {
        /// <summary>
        /// VerifyPageName checks this on create, rename and import; a name of 64 characters passes
        /// and one of 65 fails.
        /// </summary>
        internal const int MaxPageNameLength = 64;

        /// <summary>
        /// Both paths are computed once, when the class is first used, and nothing here checks that
        /// the files exist.
        /// </summary>
        public static readonly string NewEmptyPage = InitializeNewEmptyPage();
        public static readonly string NewEmptyPageSA = InitializeNewEmptyPageSA();
        private const string PageMenuTable = "pagemenu";

        /// <summary>
        /// Page tables keyed by the PAGE field; GetPageUpdateTables and PageTableNames return them
        /// in this order.
        /// </summary>
        private static readonly string[] PageTables = new[]
                                                          {
                                                             "pgbutton", "pgcol", "pgdynobj", "pgkey", "pgnum", "pgsizmve",
                                                             "pgslider", "pgstr", "pgsym", "pgtext", "pgtouch", "pgtrend", "pgadv",
                                                             "pgansym", "pgbar", "pgalmind", "pglibobj", "pgvertex"
                                                          };
        /// <summary>
        /// Tag tables; here they are used only to name files that ClearPageDbfFiles passes to
        /// RestoreFiles.
        /// </summary>
        private static readonly string[] TagTables = new[] { "advalm", "trend", "digalm", "eqtype", "anaalm" };

        /// <summary>
        /// Returns a .dbf and a .ndx name for every pg*.dbf entry in the style zip, or in the
        /// default empty page zip when the path is blank; entries are matched by name and not read,
        /// so an entry pgkey.dbf adds pgkey.dbf and pgkey.ndx.
        /// </summary>
        public static IReadOnlyCollection<string> LoadNewPageFiles(string defaultPageStyleFilePath)
        {
            List<string> updates = new List<string>();
            using (ZipFile zipFile = ZipFile.Read(String.IsNullOrWhiteSpace(defaultPageStyleFilePath) ? NewEmptyPage : defaultPageStyleFilePath))
            {
                IEnumerable<ZipEntry> pageFiles = zipFile.Where(ze => IsPageDbf(ze.FileName));
                foreach (ZipEntry pageFile in pageFiles)
                {
                    string pageName = Path.GetFileNameWithoutExtension(pageFile.FileName);
                    updates.Add(pageName + ".dbf");
                    updates.Add(pageName + ".ndx");
                }
            }
            return updates;
        }

        public static void ClearPageDbfFiles(VjcProject project)
        {
            // The candidates are the five tag tables and the 36 dbf and ndx files of the page
            // tables; only those absent from the project folder, compared by file name ignoring
            // case, are passed on.
            IEnumerable<string> pageFiles = GetTagFileNames().Concat(GetPageFileNames());
            IEnumerable<string> restoreFilesQuery = from file in pageFiles
                                                    where !Directory.EnumerateFiles(project.Location).Any(f => Path.GetFileName(f).Equals(file, StringComparison.OrdinalIgnoreCase))
                                                    select file;
            // ToList runs the query once here, so the folder is scanned before RestoreFiles is
            // called.
            project.RestoreFiles(restoreFilesQuery.ToList());

            // After restoring, every row of each pg table is deleted using the PAGE key; the pages
            // and page menu tables are not included.
            var pageRecordsQuery = from tableName in PageTables
                                   select new UpdateTable(tableName)
                                              {
                                                  TableKey = "PAGE"
                                              };

            project.DeleteAllRows(pageRecordsQuery);
        }

        /// <summary>
        /// The name length and the absence of a .ctg file are checked before anything is written;
        /// records go to the project before the .ctg and .ctf files are copied from the default
        /// template.
        /// </summary>
        internal static void CreatePage(VjcProject project, string pageName)
        {
            VerifyPageName(pageName);
            string file = Path.Combine(project.Location, pageName + ".ctg");
            Verify.IsTrue(!File.Exists(file), "Create page failed. '{0}' already exists.", pageName);

            CreatePageRecords(project, pageName);

            // The enumeration keeps the template zip open only while it runs, so each stream is
            // copied to disk before the next one is requested, and each StreamInfo is disposed
            // after its copy.
            var pageFiles = CreatePageFileStreams(pageName);
            foreach (var destination in pageFiles)
            {
                using (destination)
                using (var fileStream = new FileStream(Path.Combine(project.Location, destination.Name), FileMode.Create, FileAccess.Write))
                {
                    destination.Stream.CopyTo(fileStream);
                }
            }
        }

        /// <summary>
        /// Builds one pages row where NAME and TITLE both take the page name and COMMENT the
        /// description. Unless isImport is set, it also adds one UpdateTable for each pg*.dbf in
        /// the style zip, holding that table's template rows. With isImport set, only the pages row
        /// is written.
        /// </summary>
        public static void CreatePageRecords(VjcProject project, string pageName, string pageDescription = "", string pageStyle = "", bool isImport = false)
        {
            VerifyPageName(pageName);

            var updates = new List<UpdateTable>();
            var pages = new Dictionary<string, string>()
                            {
                                {"NAME", pageName},
                                {"TITLE", pageName},
                                {"COMMENT", pageDescription},
                            };

            var pagesTable = new UpdateTable("pages")
                                 {
                                     TableKey = "NAME"
                                 };
            pagesTable.UpdateRecords.Add(pages);
            updates.Add(pagesTable);

            if (!isImport)
            {
                using (ZipFile zipFile = ZipFile.Read(String.IsNullOrWhiteSpace(pageStyle) ? NewEmptyPage : pageStyle))
                {
                    var pageFiles = zipFile.Where(ze => IsPageDbf(ze.FileName));
                    foreach (ZipEntry pageFile in pageFiles)
                    {
                        string currentTable = Path.GetFileNameWithoutExtension(pageFile.FileName);
                        var currentPageTable = new UpdateTable(currentTable)
                        {
                            TableKey = "PAGE"
                        };
                        updates.Add(currentPageTable);
                        // Every template row is copied, so a template with three pgtext rows gives
                        // the new page three pgtext rows.
                        var records = VjcSession.BuiltIn.DbfEditor.ListTableRecords(pageFile.OpenReader());
                        foreach (var record in records)
                        {
                            // Overwriting PAGE ties each template row to the new page, whatever
                            // page name the template used.
                            record["PAGE"] = pageName;
                            currentPageTable.UpdateRecords.Add(record);
                        }
                    }
                }
            }
            project.UpdateProject(updates);
        }

        /// <summary>
        /// Yields the template's Page.ctg and Page.ctf renamed after the page, e.g. Main.ctg and
        /// Main.ctf. The zip is opened on the first MoveNext and disposed when enumeration ends or
        /// the enumerator is disposed, so each reader must be consumed while iterating.
        /// </summary>
        public static IEnumerable<StreamInfo> CreatePageFileStreams(string pageName, string pageStyle = "")
        {
            using (ZipFile zipFile = ZipFile.Read(String.IsNullOrWhiteSpace(pageStyle) ? NewEmptyPage : pageStyle))
            {
                yield return new StreamInfo { Name = pageName + ".ctg", Stream = zipFile["Page.ctg"].OpenReader() };
                yield return new StreamInfo { Name = pageName + ".ctf", Stream = zipFile["Page.ctf"].OpenReader() };
            }
        }

        public static void DeletePage(VjcProject project, string pageName)
        {
            // Only files that exist are deleted, so a page missing some of its files is still
            // removed without error.
            foreach (string file in FileTypes.PageFileExtensions.Select(ext => Path.Combine(project.Location, pageName + ext)).Where(File.Exists))
            {
                File.Delete(file);
            }

            DeletePageRecords(project, pageName);
        }
        /// <summary>
        /// Adds the page name as a delete key to each of the twenty tables from GetPageUpdateTables
        /// and submits them together.
        /// </summary>
        public static void DeletePageRecords(VjcProject project, string pageName)
        {
            UpdateTable[] tables = GetPageUpdateTables().ToArray();
            foreach (var table in tables)
            {
                table.DeleteRecords.Add(pageName);
            }
            project.UpdateProject(tables);
        }

        /// <summary>
        /// Only the length of newName is checked; the current page must have a .ctg and the new
        /// name must not.
        /// </summary>
        internal static void RenamePage(VjcProject project, string currName, string newName)
        {
            VerifyPageName(newName);

            var ctg = Path.Combine(project.Location, currName + ".ctg");
            Verify.IsTrue(File.Exists(ctg), "Cannot rename. Could not find the file: " + ctg);

            var newCtg = Path.Combine(project.Location, newName + ".ctg");
            Verify.IsTrue(!File.Exists(newCtg), "Cannot rename. File already exists: " + newCtg);

            // For each extension, a file that already has the new name is deleted before the move,
            // since File.Move fails when the destination exists; the .ctg was checked above, but
            // other extensions can still collide.
            foreach (var pageFileExtension in FileTypes.PageFileExtensions)
            {
                var currentFile = Path.Combine(project.Location, currName + pageFileExtension);
                var newFile = Path.Combine(project.Location, newName + pageFileExtension);
                if (File.Exists(newFile))
                {
                    File.Delete(newFile);
                }
                if (File.Exists(currentFile))
                {
                    File.Move(currentFile, newFile);
                }
            }

            RenamePageRecords(project, currName, newName);
        }
        /// <summary>
        /// For each page table, the old key is added for deletion. Every row whose first key field
        /// equals the old name, ignoring case, is renamed in place and added as an update.
        /// </summary>
        public static void RenamePageRecords(VjcProject project, string currentName, string newName)
        {
            UpdateTable[] tables = GetPageUpdateTables().ToArray();
            foreach (var table in tables)
            {
                table.DeleteRecords.Add(currentName);
                var basicTableKey = table.TableKey;
                // Only the first key field is matched: PAGE for the pg and page menu tables, NAME
                // for pages.
                var key = new Dictionary<string, string>() {{basicTableKey.ElementAt(0), currentName}};

                var modifiedRecords =
                    project.ListRecords(table.TableName)
                        .Where(record => record.IsRecordForKey(key));

                foreach (IDictionary<string, string> record in modifiedRecords)
                {
                    record[basicTableKey.ElementAt(0)] = newName;
             
                    if (table.TableName == "pages")
                    {
                        // The old name is replaced inside the title ignoring case, so renaming
                        // Boiler to Tank turns the title BOILER overview into Tank overview.
                        string title = record.SafeGetField("TITLE").Replace(currentName, newName, StringComparison.OrdinalIgnoreCase);
                        record["TITLE"] = title;
                    }

                    table.UpdateRecords.Add(record);
                }
            }
            project.UpdateProject(tables);
        }

        /// <summary>
        /// Returns true when every field of key is present in record with a value equal to it,
        /// ignoring case; an empty key matches every record.
        /// </summary>
        public static bool IsRecordForKey(this IDictionary<string, string> record, IDictionary<string, string> key)
        {
            foreach (var field in key)
            {
                string actualRecordValue;
                if (!record.TryGetValue(field.Key, out actualRecordValue) || !actualRecordValue.Equals(field.Value, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies each page file that exists in the other project over the file of the same name
        /// here. Then, for each page table that has a .dbf in the other project, this project's
        /// rows for the page are replaced with the other project's rows.
        /// </summary>
        internal static void ImportPage(VjcProject externalProject, VjcProject currentProject, string pageName)
        {
            VerifyPageName(pageName);

            var externalCtg = Path.Combine(externalProject.Location, pageName + ".ctg");
            Verify.IsTrue(File.Exists(externalCtg), "Page '{0}' not found in project '{1}'", pageName, externalProject.Name);

            foreach (var pageFileExtension in FileTypes.PageFileExtensions)
            {
                var currentFile = Path.Combine(externalProject.Location, pageName + pageFileExtension);
                var newFile = Path.Combine(currentProject.Location, pageName + pageFileExtension);
                if (File.Exists(currentFile))
                {
                    File.Copy(currentFile, newFile, true);
                }
            }

            // Tables with no .dbf in the source project are skipped, so this project's rows for
            // the page in those tables stay as they are.
            UpdateTable[] allChangedTables = GetPageUpdateTables().Where(updateTable => File.Exists(Path.Combine(externalProject.Location, updateTable.TableName + ".dbf"))).ToArray();
            foreach (var changedTable in allChangedTables)
            {
                var tableKey = changedTable.TableKey.First();
                // SafeGetField makes a row that lacks the key field compare as an empty string,
                // which never equals a non-empty page name.
                var extractedRecords = externalProject
                                                    .ListRecords(changedTable.TableName)
                                                    .Where(record => record.SafeGetField(tableKey).Equals(pageName, StringComparison.OrdinalIgnoreCase));
                changedTable.DeleteRecords.Add(pageName);
                foreach (IDictionary<string, string> record in extractedRecords)
                {
                    changedTable.UpdateRecords.Add(record);
                }
            }

            currentProject.UpdateProject(allChangedTables);
        }

        /// <summary>
        /// For page Main this gives the 36 page table files, the five shared table files, then Main
        /// plus each page file extension.
        /// </summary>
        internal static IEnumerable<string> GetPageFileNames(string pageName)
        {
            var files = FileTypes.PageFileExtensions.Select(ext => pageName + ext);
            return GetPageTableFileNames().Concat(files);
        }

        /// <summary>
        /// Page table dbf and ndx names plus pages, pagemenu, changes and the pglang pair.
        /// </summary>
        internal static IEnumerable<string> GetPageTableFileNames()
        {
            string[] tableFiles = { "pages.dbf", "pagemenu.dbf", "changes.dbf", "pglang.dbf", "pglang.ndx" };
            return GetPageFileNames().Concat(tableFiles);
        }
        /// <summary>
        /// Unlike GetPageTableFileNames, this lists only the .dbf of each page table and leaves out
        /// changes.dbf.
        /// </summary>
        public static IEnumerable<string> GetPageDbfFileNames()
        {
            string[] tableFiles = { "pages.dbf", "pagemenu.dbf", "pglang.dbf", "pglang.ndx" };
            return PageTables.Select(table => table + ".dbf").Concat(tableFiles);
        }
        public static IEnumerable<string> GetTagFileNames()
        {
            var tagFiles = TagTables.Select(table => table + ".dbf");
            return tagFiles;
        }
        /// <summary>
        /// Each of the eighteen page tables gives a .dbf and a .ndx name, 36 in all, with the dbf
        /// names first.
        /// </summary>
        public static IEnumerable<string> GetPageFileNames()
        {
            var dbfFiles = PageTables.Select(table => table + ".dbf");
            var ndxFiles = PageTables.Select(table => table + ".ndx");
            return dbfFiles.Concat(ndxFiles);
        }

        /// <summary>
        /// Full paths of the names from GetPageFileNames(pageName) that exist in projectDir.
        /// </summary>
        internal static IEnumerable<string> GetPageFiles(string projectDir, string pageName)
        {
            return GetPageFileNames(pageName).Select(file => Path.Combine(projectDir, file)).Where(File.Exists);
        }

        /// <summary>
        /// New UpdateTable instances are built on every call, so callers can fill DeleteRecords and
        /// UpdateRecords without affecting each other. The order is the eighteen page tables, then
        /// pages keyed by NAME, then the page menu keyed by PAGE.
        /// </summary>
        internal static IEnumerable<UpdateTable> GetPageUpdateTables()
        {
            foreach (var updateTable in PageTables.Select(tableName => new UpdateTable(tableName) { TableKey = "PAGE" }))
            {
                yield return updateTable;
            }

            yield return new UpdateTable("pages") { TableKey = "NAME" };

            yield return new UpdateTable(PageMenuTable) { TableKey = "PAGE" };
        }

        /// <summary>
        /// Copies the page's rows from project into subProject, with a delete key for the page on
        /// each table there; nothing is removed from project here. Returns the names of all twenty
        /// tables in GetPageUpdateTables order.
        /// </summary>
        public static List<string> MovePageEntries(VjcProject project, VjcProject subProject, string pageName)
        {
            UpdateTable[] tables = GetPageUpdateTables().ToArray();
            foreach (var table in tables)
            {
                table.DeleteRecords.Add(pageName);
                var basicTableKey = table.TableKey;
                var key = new Dictionary<string, string>() { { basicTableKey.ElementAt(0), pageName } };

                var modifiedRecords = project.ListRecords(table.TableName).Where(record => record.IsRecordForKey(key));
                foreach (IDictionary<string, string> record in modifiedRecords)
                {
                    table.UpdateRecords.Add(record);
                }
            }
            subProject.UpdateProject(tables);

            var result = tables.Select(generatedTable => generatedTable.TableName).ToList();
            return result;
        }

        /// <summary>
        /// A new list is built on each read, so changing it does not change PageTables.
        /// </summary>
        internal static IList<string> PageTableNames
        {
            get
            {
                return new List<string>(PageTables) { "pages", PageMenuTable };
            }
        }

        /// <summary>
        /// The whole entry name is tested, so pglang.dbf matches, while pages.dbf and an entry
        /// stored inside a folder do not.
        /// </summary>
        private static bool IsPageDbf(string fileName)
        {
            return fileName.StartsWith("pg", StringComparison.OrdinalIgnoreCase)
                && fileName.EndsWith(".dbf", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Builds Resources\Page.zip under the path AssemblyHelper.GetPath returns for this
        /// assembly.
        /// </summary>
        private static string InitializeNewEmptyPage()
        {
            var startPath = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
            var emptyPagePath = Path.Combine(startPath, "Resources", "Page.zip");
            return emptyPagePath;
        }
        /// <summary>
        /// Same as above, for PageSA.zip.
        /// </summary>
        private static string InitializeNewEmptyPageSA()
        {
            var startPath = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
            var emptyPagePath = Path.Combine(startPath, "Resources", "PageSA.zip");
            return emptyPagePath;
        }

        /// <summary>
        /// Only the length is checked; a null name throws on Length before Verify is reached.
        /// </summary>
        private static void VerifyPageName(string pageName)
        {
            Verify.IsTrue(pageName.Length <= MaxPageNameLength, "Page name '{0}' is greater than {1} characters.", pageName, MaxPageNameLength);
        }

        /// <summary>
        /// A missing field reads as an empty string instead of throwing, so title and key
        /// comparisons can run on incomplete rows.
        /// </summary>
        private static string SafeGetField(this IDictionary<string, string> record, string fieldName)
        {
            string result;
            return record.TryGetValue(fieldName, out result) ? result : string.Empty;
        }
    }
}
