/*
 * Writes audit entries for opening, closing and saving project items, and builds matching
 * TransactionRecords. The three SubRecord methods share RefineSubRecord, which fills an ActionData
 * with the item's full path, runtime type name and a message formatted from the item's identifier,
 * then records it through the current audit provider.
 */
namespace JaldeMex.ProcessExpert.Project.Helper
{
    using System.Globalization;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    public static class RefineNotifier
    {
        /// <summary>
        /// The caller supplies the action name, while Close and Save use fixed names.
        /// </summary>
        public static void OpenSubRecord(this ProjectItem projectItem, string action)
        {
            RefineSubRecord(projectItem, action, "{0} is opened");
        }

        public static void CloseSubRecord(this ProjectItem projectItem)
        {
            RefineSubRecord(projectItem, "Close", "{0} is closed");
        }

        public static void SaveSubRecord(this ProjectItem projectItem)
        {
            RefineSubRecord(projectItem, "Save", "{0} is saved");
        }

        /// <summary>
        /// The actionFormat's {0} receives the identifier, so "{0} is saved" becomes, for example,
        /// "P1 is saved".
        /// </summary>
        private static void RefineSubRecord(this ProjectItem projectItem, string action, string actionFormat)
        {
            var data = new ActionData();
            data.Action = action;
            data.Entity = projectItem.EntityFullPath;
            data.EntityType = projectItem.GetType().Name;
            var close = string.Format(CultureInfo.InvariantCulture, actionFormat, projectItem.Identifier);
            data.Message = close;
            SvcExecutionContext.Current.AuditProvider.Record(data);
        }

        /// <summary>
        /// The action comes from the caller. For entityType "Page", the description is "Open Page
        /// Editor".
        /// </summary>
        public static TransactionRecord RecordOpen(string action, string entityPath, string entityType)
        {
            return new TransactionRecord(
                action,
                entityPath,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Open {0} Editor",
                    entityType),
                entityType, false);
        }

        /// <summary>
        /// Uses action "Save", with a description such as "Save Page".
        /// </summary>
        public static TransactionRecord RecordSave(string entityPath, string entityType)
        {
            return new TransactionRecord(
                "Save",
                entityPath,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Save {0}",
                    entityType),
                entityType, false);
        }

        /// <summary>
        /// Uses action "Close", with a description such as "Close Page Editor".
        /// </summary>
        public static TransactionRecord RecordClose(string entityPath, string entityType)
        {
            return new TransactionRecord(
                "Close",
                entityPath,
                string.Format(
                    CultureInfo.InvariantCulture,
                    "Close {0} Editor",
                    entityType),
                entityType, false);
        }
    }
}
