/*
 * Builds one SummaryData record for the last action and hands it to the audit provider of the
 * current service context. GetSummaryData fills the severity, key, title, action and local time,
 * and the entity's identifier when the entity implements IIdentifiable. A long detail text is cut
 * into chunks spread over DetailMessage and six extension fields. SaveLastActionSummary is the
 * public entry point and does both steps in order.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.Source.Helper
{
    public class ActionSummaryHelper
    {        
        private static SummaryData GetSummaryData(TrailSeverity severity, string key, string message, string action, object entity, string detailMessage)
        {
            List<string> detailsMessageString = new List<string>();
            // Chunk size for each detail field. A text of exactly 8000 characters is not split and
            // goes whole into DetailMessage.
            int maxDetailMessageLength = 8000;
            SummaryData summaryData = new SummaryData()
            {
                TrailSeverity = severity,
                Key = key,
                TitleMessage = message,
                Action = action,
                ActionSummaryTime = DateTime.Now,
                EntityIdentifier = (entity as IIdentifiable)?.Identifier
            };
            if (!String.IsNullOrEmpty(detailMessage) && detailMessage.Length > maxDetailMessageLength)
            {
                int j = 0;
                while (j < detailMessage.Length)
                {
                    // The last chunk takes whatever remains, so no chunk is ever empty; for
                    // example, 20,000 characters yields chunks of 8000, 8000 and 4000.
                    detailsMessageString.Add(detailMessage.Substring(j, Math.Min(maxDetailMessageLength, detailMessage.Length - j)));
                    j += maxDetailMessageLength;
                }
                for (int i = 0; i < detailsMessageString.Count; i++)
                {
                    if (i > 7)
                    {
                        break;
                    }
                    // Fills the first empty field in the order DetailMessage, then Extension1 to
                    // Extension6. With seven fields, at most seven chunks (56,000 characters) are
                    // stored, and any further chunk matches no branch and is dropped.
                    if (String.IsNullOrEmpty(summaryData.DetailMessage))
                    {
                        summaryData.DetailMessage = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension1))
                    {
                        summaryData.DetailMessageExtension1 = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension2))
                    {
                        summaryData.DetailMessageExtension2 = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension3))
                    {
                        summaryData.DetailMessageExtension3 = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension4))
                    {
                        summaryData.DetailMessageExtension4 = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension5))
                    {
                        summaryData.DetailMessageExtension5 = detailsMessageString[i];
                    }
                    else if (String.IsNullOrEmpty(summaryData.DetailMessageExtension6))
                    {
                        summaryData.DetailMessageExtension6 = detailsMessageString[i];
                    }
                }

            }
            else
            {
                // Short, null or empty text is stored as given, so DetailMessage may be null.
                summaryData.DetailMessage = detailMessage;
            }

            return summaryData;
        }

        public static void SaveLastActionSummary(TrailSeverity severity, string key, string message, string action, object entity, string detailMessage)
        {
            var logMessage = GetSummaryData(severity, key, message, action, entity, detailMessage);
            // Dereferences SvcExecutionContext.Current, so this has to run where a current
            // execution context with an audit provider is set.
            SvcExecutionContext.Current.AuditProvider.RecordLastOperation(logMessage);
        }
    }
}
