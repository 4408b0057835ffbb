/*
 * Sets every Executable from the data provider to Valid after calling UpdateProgressState with
 * null, and returns one informational summary for each. CanMigrate limits this migration to one
 * version step, and MigrateData runs it.
 */
using System;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System.Globalization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Executable
{
	[Migrate(SystemType.Data, DomainType.ProMan, 0)]
	public class Migration441To450 : IMigrationData
	{
		public bool CanMigrate(Version fromVersion, Version toVersion)
		{
			if ((fromVersion.Major == 4) && (fromVersion.Minor == 4) && (fromVersion.Build == 1) &&
				(toVersion.Major == 4) && (toVersion.Minor == 5) && (toVersion.Build == 0))
				return true;
			return false;
		}
		public List<MigrationSummary> MigrateData()
		{
			return DoMigration();
		}
		private static List<MigrationSummary> DoMigration()
		{
			List<MigrationSummary> migrationSummaries = new List<MigrationSummary>();
			// With no stored executables the loop is skipped and an empty list is returned.
			foreach (Executable executable in SvcExecutionContext.Current.DataProvider.All<Executable>())
			{
				executable.UpdateProgressState(null);
				executable.ValidityStatus = ValidityStatusType.Valid;
				MigrationSummary migrationSummary = new MigrationSummary
				{
					Domain = DomainType.ProMan,
					Message = string.Format(CultureInfo.InvariantCulture, "{0}  executable  progress state is updated.", executable.Identifier),
					SummaryType = MessageType.Info
				};
				migrationSummaries.Add(migrationSummary);
			}
			return migrationSummaries;
		}
    }
}
