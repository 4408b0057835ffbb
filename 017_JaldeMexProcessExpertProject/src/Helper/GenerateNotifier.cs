/*
 * Writes audit entries and creates transaction records for the "Generate" action. SubRecord and
 * SkippedRecord send an ActionData to the current audit provider, using the item's full path,
 * runtime type name and identifier. NewRecord only builds a TransactionRecord for the caller.
 */
namespace JaldeMex.ProcessExpert.Project.Helper
{
    using System.Globalization;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    public static class GenerateNotifier
    {
        /// <summary>
        /// The summary becomes the single element of the params array, so its ToString text is
        /// appended. Example: "P1 is generated: 2 successful, 0 failed, 1 up-to-date, 0 skipped".
        /// </summary>
        public static void SubRecord(this ProjectItem projectItem, GenerateSummary summary)
        {
            SubRecord(projectItem.EntityFullPath,
                projectItem.GetType().Name,
                projectItem.Identifier,
                summary);
        }

        public static void SubRecord(string entityPath, string entityType, string identifier, params object[] summary)
        {
            var subRecord = string.Format(
                CultureInfo.InvariantCulture, "{0} is generated", identifier);
            // With no summary objects, the message is just "identifier is generated". Several
            // objects are joined with ", ".
            if (summary != null && summary.Length > 0)
            {
                subRecord = string.Format(CultureInfo.InvariantCulture,
                    "{0}: {1}", subRecord, string.Join(", ", summary));
            }

            var data = new ActionData
            {
                Action = "Generate",
                Entity = entityPath, 
                EntityType = entityType,
                Message = subRecord
            };

            SvcExecutionContext.Current.AuditProvider.Record(data);
        }

        /// <summary>
        /// Records a generate entry for an item left out because it is locked for modification. The
        /// entry uses the same action name as SubRecord.
        /// </summary>
        public static void SkippedRecord(this ProjectItem projectItem)
        {
            var data = new ActionData
                      {
                          Action = "Generate",
                          Entity = projectItem.EntityFullPath,
                          EntityType = projectItem.GetType().Name,
                          Message =
                              string.Format(CultureInfo.InvariantCulture,
                                            "{0} is skipped - locked for modification",
                                            projectItem.Identifier)
                      };

            SvcExecutionContext.Current.AuditProvider.Record(data);
        }

        /// <summary>
        /// The description combines the action and the type. For example, entityType "Page" gives
        /// "Generate Page".
        /// </summary>
        public static TransactionRecord NewRecord(string entityPath, string entityType)
        {
            return new TransactionRecord(
                "Generate",
                entityPath,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "{0} {1}",
                    "Generate",
                    entityType),
                entityType, false);
        }
    }
}
