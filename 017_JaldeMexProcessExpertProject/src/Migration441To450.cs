namespace JaldeMex.ProcessExpert.Project
{
	using System.Collections.Generic;
	using System.Globalization;

	using JaldeMex.ProcessExpert.FoundationEssentials.Services;
	using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

	/// <summary>
	/// Project service migration.
	/// </summary>
	[Migrate(SystemType.Main, DomainType.Project, 3)]
	public class Migration441To450 : IMigrationData
	{
		#region IMigrationData Members

		/// <summary>
		/// Defines whether the migration can be performed.
		/// </summary>
		/// <param name="fromVersion">The database version required for the migration to be performed.</param>
		/// <param name="toVersion">The version after the migration is finished.</param>
		/// <returns>Returns true if migration can be performed from version 4.4.1 to version 4.5.0, else returns false.</returns>
		public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
		{
			// Only the exact step from 4.4.1 to 4.5.0 qualifies; the Revision part of either
			// version is ignored.
			if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1
				&& toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Migrates service from version 4.4.1 to version 4.5.0.
		/// </summary>
		/// <returns>Migration summary.</returns>
		public List<MigrationSummary> MigrateData()
		{
			return DoMigration();
		}

		#endregion

		/// <summary>
		/// Updates the progress state of the children of every project.
		/// </summary>
		/// <returns>List of migration summaries.</returns>
		private static List<MigrationSummary> DoMigration()
		{
			var migrationList = new List<MigrationSummary>();

			// Every stored project is updated, with one summary per project; with no projects the
			// returned list is empty.
			IEnumerable<Project> projectList = SvcExecutionContext.Current.DataProvider.All<Project>();
			foreach (Project item in projectList)
			{
				item.UpdateChildrenProgressStateForMigration();
				// The message is formatted with the invariant culture so the summary text does not
				// depend on server locale.
				MigrationSummary migrationSummary = new MigrationSummary { Domain = DomainType.Project, Message = string.Format(CultureInfo.InvariantCulture, "{0}  Project  progress state is updated.", item.Identifier), SummaryType = MessageType.Information };

				migrationList.Add(migrationSummary);
			}

			return migrationList;
		}
	}
}
