/*
 * Data migration for the Templatization domain that applies only to an upgrade from exactly 4.6.1
 * to 4.7.0. On that upgrade it sets IsDeferredFiltered to false on every Block from the current
 * data provider and returns one information summary per block.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Migrate(SystemType.eExpert, DomainType.Templatization, 0)]
    public class Migration461To470 : IMigrationData
    {
        public bool CanMigrate(System.Version fromVersion, System.Version toVersion)
        {
            if (fromVersion.Major == 4 && fromVersion.Minor == 6 && fromVersion.Build == 1 &&
               (toVersion.Major == 4 && toVersion.Minor == 7 && toVersion.Build == 0))
                return true;
            return false;
        }

        public List<MigrationSummary> MigrateData()
        {
           return UpdateDeferredFilter();
        }

        private List<MigrationSummary> UpdateDeferredFilter()
        {
            //migration logic starts
            var msgs = new List<MigrationSummary>();
            var blocks = SvcExecutionContext.Current.DataProvider.All<Block>();
            // With no blocks the loop adds nothing and an empty list is returned.
            foreach (var b in blocks)
            {
                msgs.Add(new MigrationSummary { Domain = DomainType.Templatization, Message = string.Format("{0} block Deferred Filter updated", b.Identifier), SummaryType = MessageType.Information });
                b.IsDeferredFiltered = false;
            }
            //migration logic ends
            return msgs;
        }
    }
}
