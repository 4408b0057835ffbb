using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// This class is for migration from 4.4.1 to 4.5.0
	/// </summary>
	[Migrate(SystemType.ZallanexCore, DomainType.Application, 0)]
	public class Migration441To450 : IMigrationData
	{
		#region IMigrationData Members

		/// <summary>
		/// Gets a value indicating whether this instance can migrate.
		/// </summary>
		/// <param name="fromVersion">From version.</param>
		/// <param name="toVersion">To version.</param>
		/// <returns>
		/// Returns true/false depending upon whether the version can be migrated or not
		/// </returns>
		public bool CanMigrate(Version fromVersion, Version toVersion)
		{
			// Matches only the exact step from 4.4.1 to 4.5.0; any other pair, even one spanning
			// it, is left to other migrations.
			if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1
				&& toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0)
				return true;

			return false;
		}

		/// <summary>
		/// Migrates the data.
		/// </summary>
		public List<MigrationSummary> MigrateData()
		{
			var summaryList = DoMigration();
			return summaryList;
		}

		/// <summary>
		/// Perform the migration of application instances.
		/// </summary>
		/// <returns>A list of MigrationSummary</returns>
		static List<MigrationSummary> DoMigration()
		{
			var migrationSummaryList = new List<MigrationSummary>();

			// Every application instance in the data provider is visited, and each one produces a
			// summary line whether or not it has facets.
			foreach (var instance in SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>())
			{
				foreach (var facet in instance.Facets)
				{
					// Refreshes the progress state once for each facet of the instance.
					instance.UpdateProgressState(facet);
				}

				// The message is built with the invariant culture so the summary text reads the
				// same on every machine locale.
				var summary = new MigrationSummary
				{
					Domain = DomainType.Application,
					Message =
						string.Format(CultureInfo.InvariantCulture,
							"{0} Application Instance  progress state is updated.",
							instance.Identifier),
					SummaryType = MessageType.Information
				};

				migrationSummaryList.Add(summary);
			}
			return migrationSummaryList;
		}

		#endregion
	}
}
