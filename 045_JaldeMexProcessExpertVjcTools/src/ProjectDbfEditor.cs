using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
	/// <summary>
	/// Provides operations to edit the project's DBF for adding, 
	/// updating, and deleting records from the DBF.
	/// </summary>
	public class ProjectDbfEditor
	{
		private static readonly List<String> Includes = new List<String> { "System", "Include", "Example" };
		/// <summary>
		/// Lazy evaluates LoadSystemIncludes once, so the shared Includes list is appended to a
		/// single time.
		/// </summary>
		private static readonly Lazy<IReadOnlyCollection<String>> SystemIncludesLazy = new Lazy<IReadOnlyCollection<String>>(LoadSystemIncludes);
		private readonly VjcConfiguration iniConfig;

		/// <summary>
		/// The standard include projects.
		/// </summary>
		public static IReadOnlyCollection<String> SystemIncludes
		{
			get
			{
				return SystemIncludesLazy.Value;
			}
		}

		/// <summary>
		/// Gets the registered external projects in master.dbf.
		/// </summary>
		public static IEnumerable<IDictionary<string,string>> ExternalProjects { get; private set; }

		/// <summary>
		/// Initializes a new instance of the ProjectDbfEditor class to use the configuration in 
		/// config.ini to determine the path to the project's DBF.
		/// </summary>
		/// <param name="config">The ini registered with Vjc.</param>
		public ProjectDbfEditor(VjcConfiguration config)
		{
			this.iniConfig = config;
		}

		/// <summary>
		/// Gets the Master DBF path.
		/// </summary>
		public String MasterDbfPath
		{
			get
			{
				return Path.Combine(this.iniConfig.UserFolder, "master.dbf");
			}
		}

		/// <summary>
		/// Gets the Master bkp DBF path.
		/// </summary>
		public String MasterDbfBkpPath
		{
			get
			{
				return Path.Combine(this.iniConfig.UserFolder, "master.dbf.$masterdbfhk");
			}
		}

		internal static IReadOnlyCollection<String> LoadSystemIncludes()
		{
			// Each entry loses any bracket suffix: "SxW_Style_Include[SxW_Style_1]" becomes
			// "SxW_Style_Include". The result is added after the fixed "System", "Include" and
			// "Example".
			var includes = (VjcRegistry.IncludeProjects ?? "CSV_Include,Library_Controls,Library_Equipment,SxW_Style_Include[SxW_Style_1],Tab_Style_Include[Tab_Style_1]").Split(',').Select(inc => inc.Split('[').First());

			Includes.AddRange(includes);
			// AsReadOnly wraps the same list, so the returned view reflects Includes directly.
			return Includes.AsReadOnly();
		}

		/// <summary>
		/// Lists the table records.
		/// </summary>
		/// <param name="projectFolder">The project folder.</param>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="withEmptyColumns">If set to <c>true</c> [with empty columns].</param>
		/// <returns>The list of records mapped by column names in dictionary.</returns>
		[SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Reviewed. Suppression is OK here.")]
		public ICollection<IDictionary<String, String>> ListTableRecords(String projectFolder, String tableName, bool withEmptyColumns = false)
		{
			ICollection<IDictionary<string, string>> aggregatedDbf;
			using (var dbfHelper = new SupervisionDbf(projectFolder))
			{
				// The table file is taken as the table name plus ".dbf" inside the project folder,
				// e.g. "Tags" becomes projectFolder\Tags.dbf.
				var tablePath = Path.Combine(projectFolder, tableName + ".dbf");
				aggregatedDbf = dbfHelper.GetDataTable(tablePath, withEmptyColumns);
			}
			return aggregatedDbf;
		}

        public ICollection<IDictionary<String, String>> ListTableRecords(Stream dbfStream)
        {
            return SupervisionDbf.GetDataTable(dbfStream);
        }

		/// <summary>
		/// Updates the project with the columns/rows in the updatetable. New columns and rows will be added if they do not exist... 
		/// Records matching the filter will be overwritten.
		/// </summary>
		/// <param name="projectFolder">The project folder.</param>
		/// <param name="updateTables">The update tables.</param>
		public void UpdateProjectTables(String projectFolder, IEnumerable<UpdateTable> updateTables)
		{
			using (var dbfHelper = new SupervisionDbf(projectFolder))
			{
				foreach (var updateTable in updateTables)
				{
					UpdateProjectTable(projectFolder, updateTable, dbfHelper);
				}
			}
		}

		/// <summary>
		/// An update replaces rows: rows whose keys match the deletions or the incoming records are
		/// removed first, then the records are added. A missing table file skips the delete and
		/// goes straight to adding.
		/// </summary>
		private static void UpdateProjectTable(String projectFolder, UpdateTable updateTable, SupervisionDbf oleDb)
		{
			var tablePath = Path.Combine(projectFolder, updateTable.TableName + ".dbf");
			if (File.Exists(tablePath))
			{
				DeleteRecords(tablePath, oleDb, updateTable);
			}
			UpdateRecords(tablePath, oleDb, updateTable);
		}

		/// <summary>
		/// Deletes all rows from the project.
		/// </summary>
		/// <param name="projectFolder">The project folder.</param>
		/// <param name="updateTables">The update tables.</param>
		public void DeleteAllRows(String projectFolder, IEnumerable<UpdateTable> updateTables)
		{
			using (var dbfHelper = new SupervisionDbf(projectFolder))
			{
				foreach (var updateTable in updateTables)
				{
					var tablePath = Path.Combine(projectFolder, updateTable.TableName + ".dbf");
					if (File.Exists(tablePath))
					{
						dbfHelper.DeleteAllRows(tablePath);
					}
				}
			}
		}

		/// <summary>
		/// Checks to see if the project is linked.
		/// </summary>
		/// <param name="projectName">The project name.</param>
		/// <returns>True if the project is linked; otherwise false.</returns>
		public bool IsProjectLinked(String projectName)
		{
			// Names are compared case-insensitively. Building the list also prunes invalid rows
			// from master.dbf as a side effect.
			return this.GetAllProjects().Any(proj => proj.Name.Equals(projectName, StringComparison.OrdinalIgnoreCase));
		}

		internal ICollection<VjcProject> GetAllProjects()
		{
			var masterDbfPath = this.GenerateDbfPath(null, "master");

			// If a backup of master.dbf exists, it overwrites master.dbf and is deleted before the
			// table is read.
			if (File.Exists(this.MasterDbfBkpPath))
			{
				File.Copy(this.MasterDbfBkpPath, this.MasterDbfPath, true);
				File.Delete(this.MasterDbfBkpPath);
			}
			ICollection<VjcProject> projects;
			using (var dbfHelper = new SupervisionDbf(Path.GetDirectoryName(masterDbfPath)))
			{
				var aggregatedDbf = dbfHelper.GetDataTable(masterDbfPath, false);
				var allProjects = new List<IDictionary<string,string>>();
				foreach (var row in aggregatedDbf)
				{
					var possiblePath = string.Empty;
					// Rows lacking NAME or PATH are neither returned nor removed; they stay in
					// master.dbf untouched.
					if (row.ContainsKey("NAME") && row.ContainsKey("PATH") && row.TryGetValue("PATH", out possiblePath))
					{
						if (!string.IsNullOrWhiteSpace(possiblePath))
						{
							if (Directory.Exists(possiblePath))
							{
								allProjects.Add(row);
							}
							else
							{
								// Entries whose path is blank or not an existing directory are
								// deleted from master.dbf by NAME, which also removes any other
								// rows sharing that name.
								RemoveProjectFromDbf(masterDbfPath, dbfHelper, row);
								ConsoleManager.WriteToConsole(string.Format(CultureInfo.InvariantCulture, "Removing project - '{0}' in master.dbf. Invalid project directory - '{1}'", row["NAME"], possiblePath), Loggers.Infrastructure);
							}
						}
						else
						{
							RemoveProjectFromDbf(masterDbfPath, dbfHelper, row);
							ConsoleManager.WriteToConsole(string.Format(CultureInfo.InvariantCulture, "Removing project - '{0}' in master.dbf. Project directory not found", row["NAME"]), Loggers.Infrastructure);
						}
					}
				}
				projects = allProjects.Where(projEntry => projEntry.ContainsKey("NAME")).Select(projEntry => new VjcProject(projEntry["NAME"], projEntry.TryGetValue("PATH", out String projPath) ? projPath : string.Empty)).ToArray();
				// ExternalProjects stores a deferred query over allProjects. ResetMasterDbf
				// depends on it, so GetAllProjects must have run first or ResetMasterDbf fails on
				// a null collection.
				ExternalProjects = allProjects.Where(row => !SystemIncludes.Contains(row["NAME"]));
			}
			return projects;
		}

		private static void RemoveProjectFromDbf(String masterDbfPath, SupervisionDbf oleDb, IDictionary<string,string> projEntry)
		{
			oleDb.DeleteRows(masterDbfPath, "NAME", new HashSet<DbfKeyCollection> { projEntry["NAME"] });
		}

		/// <summary>
		/// Links the project.
		/// </summary>
		/// <param name="projectName">Name of the project.</param>
		/// <param name="path">The path of project to be linked.</param>
		internal void LinkProject(String projectName, String path)
		{
			var masterDbfPath = this.GenerateDbfPath(null, "master");

			using (var dbfHelper = new SupervisionDbf(Path.GetDirectoryName(masterDbfPath)))
			{
				// A trailing separator is appended so every stored PATH ends with one, e.g.
				// "C:\Proj" is saved as "C:\Proj\".
				if (path.Last() != Path.DirectorySeparatorChar)
					path += Path.DirectorySeparatorChar;

				// Any existing row with this name is deleted first, so relinking replaces it
				// rather than adding a duplicate.
				dbfHelper.DeleteRows(masterDbfPath, "NAME", new HashSet<DbfKeyCollection> { projectName });
				var rowToAdd = new Dictionary<String, String>();
				rowToAdd["NAME"] = projectName;
				rowToAdd["PATH"] = path;

				dbfHelper.AddRow(masterDbfPath, rowToAdd);
			}
		}

		internal ICollection<VjcProject> ResetMasterDbf()
		{
			var masterDbfPath = this.GenerateDbfPath(null, "master");
			return ResetMasterDbf(masterDbfPath);
		}

		private static ICollection<VjcProject> ResetMasterDbf(String masterDbfPath)
		{
			ICollection<VjcProject> projects = new List<VjcProject>();

			using (var dbfHelper = new SupervisionDbf(Path.GetDirectoryName(masterDbfPath)))
			{
				var aggregatedDbf = dbfHelper.GetDataTable(masterDbfPath, false);
				// The rows are read before the table is cleared; only system includes and external
				// projects whose directories still exist are written back.
				dbfHelper.DeleteAllRows(masterDbfPath);
				// The indexer requires every row to contain NAME, or it throws.
				var systemIncludes = aggregatedDbf.Where(row => SystemIncludes.Contains(row["NAME"]));
				if (systemIncludes.Any())
				{
					dbfHelper.AddRows(masterDbfPath, systemIncludes);
					projects = systemIncludes.Where(projEntry => projEntry.ContainsKey("NAME")).Select(projEntry => new VjcProject(projEntry["NAME"], projEntry.TryGetValue("PATH", out String projPath) ? projPath : string.Empty)).ToList();
				}

				if (ExternalProjects.Any())
				{
					var externalValidProjects = new List<IDictionary<string, string>>();
					foreach (var row in ExternalProjects)
					{
						if (row == null || !row.ContainsKey("PATH"))
							continue;
						var possiblePath = row["PATH"];
						if (string.IsNullOrWhiteSpace(possiblePath) || !Directory.Exists(possiblePath))
						{
							ConsoleManager.WriteToConsole(string.Format(CultureInfo.InvariantCulture, "Removing project - '{0}' in master.dbf. Invalid project directory - '{1}'", row["NAME"], possiblePath), Loggers.Infrastructure);
							continue;
						}
						externalValidProjects.Add(row);
					}

					dbfHelper.AddRows(masterDbfPath, externalValidProjects);

					var externalProjects = externalValidProjects.Where(projEntry => projEntry.ContainsKey("NAME")).Select(projEntry => new VjcProject(projEntry["NAME"], projEntry.TryGetValue("PATH", out String projPath) ? projPath : string.Empty)).ToList();
					foreach (var external in externalProjects)
					{
						projects.Add(external);
					}
				}

				if (projects.Any())
				{
					projects = projects.ToArray();
				}
			}
			return projects;
		}

		/// <summary>
		/// Unlinks the project.
		/// </summary>
		/// <param name="projectName">Name of the project.</param>
		internal void UnlinkProject(String projectName)
		{
			var masterDbfPath = this.GenerateDbfPath(null, "master");

			using (var dbfHelper = new SupervisionDbf(Path.GetDirectoryName(masterDbfPath)))
			{
				dbfHelper.DeleteRows(masterDbfPath, "NAME", new HashSet<DbfKeyCollection> { projectName });
			}
		}

		private static void DeleteRecords(String tablePath, SupervisionDbf oleDb, UpdateTable updateTable)
		{
			var deleteAtRows = updateTable.DeleteRecords.Concat(updateTable.UpdateRecords.Select(updateTable.RecordKey));
			oleDb.DeleteRows(tablePath, updateTable.TableKey, deleteAtRows);
		}

		private static void UpdateRecords(String tablePath, SupervisionDbf oleDb, UpdateTable updateTable)
		{
			oleDb.AddRows(tablePath, updateTable.UpdateRecords);
		}

		/// <summary>
		/// Waits until master.dbf exists. Up to 6 attempts are made with the delay doubling from
		/// 100 ms; an IOException on the last attempt is rethrown, and a file still missing after
		/// the last attempt ends the wait.
		/// </summary>
		private static void VerifyMasterDbf(String masterDbfPath)
		{
			var delay = 100;
			var retryCount = 6;
			var startTime = Environment.TickCount;
			var projectLinkingVerified = false;
			while (!projectLinkingVerified)
			{
				try
				{
					projectLinkingVerified = File.Exists(masterDbfPath);
					if (!projectLinkingVerified)
					{
						if (--retryCount <= 0)
						{
							break;
						}
						System.Threading.Thread.Sleep(delay);
						delay *= 2;
					}
				}
				catch (IOException)
				{
					if (--retryCount <= 0)
					{
						throw;
					}
					ConsoleManager.WriteToConsole(string.Format(CultureInfo.InvariantCulture, "[DBF] Attempting to use master DBF: '{0}' Elapsed: {1}ms", masterDbfPath, Environment.TickCount - startTime), Loggers.Infrastructure);

					System.Threading.Thread.Sleep(delay);
					delay *= 2;
				}
			}
		}

		private String GenerateDbfPath(String projectName, String tableName)
		{
			var masterDbfPath = Path.Combine(this.iniConfig.UserFolder, "master.dbf");
			VerifyMasterDbf(masterDbfPath);

			string resultPath;
			if (String.IsNullOrEmpty(projectName))
			{
				if (String.IsNullOrEmpty(tableName))
				{
					resultPath = this.iniConfig.UserFolder;
				}
				else
				{
					// Without a project name, "master" in any letter case maps to master.dbf; any
					// other table name gives null.
					resultPath = tableName.Equals("master", StringComparison.OrdinalIgnoreCase) ? masterDbfPath : null;
				}
			}
			else
			{
				using (var dbfHelper = new SupervisionDbf(Path.GetDirectoryName(masterDbfPath)))
				{
					var aggregatedDbf = dbfHelper.GetDataTable(masterDbfPath, false);
					var projectRow = aggregatedDbf.Where(projInfo => projInfo["NAME"].Equals(projectName, StringComparison.OrdinalIgnoreCase)).Select(projInfo => projInfo["PATH"]);

					// First throws if no row in master.dbf has this name, compared
					// case-insensitively.
					var projectPath = projectRow.First();
					resultPath = string.IsNullOrEmpty(tableName) ? projectPath : Path.Combine(projectPath, tableName + ".dbf");
				}
			}

			return resultPath;
		}
	}
}
