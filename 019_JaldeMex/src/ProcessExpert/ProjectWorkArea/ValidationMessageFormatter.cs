/*
 * Builds plain-text reports of validation and summary messages in StringBuilders. The list
 * overload totals errors, warnings and information across all results and adds counts parsed from
 * the last line of each analyzer error text. It then writes a project header and a summary line
 * and gathers each kind of message from every result through the private Append helpers into
 * separate sections. The Summary extension writes a caller-given header, then each non-empty list
 * through AppendMessages. Both return an empty builder when there is nothing to report.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public static class ValidationMessageFormatter
    {
        /// <summary>
        /// isAnalyzeOnly only chooses whether the summary names the Analyze or the Generation step;
        /// counting and sections are the same either way.
        /// </summary>
        public static StringBuilder GetDetailedMessage(IList<ValidationResult> validationResults, bool isAnalyzeOnly = false)
        {
            var detailedMessage = new StringBuilder();
            int alarmsCount = 0;
            // Error and information totals sum list sizes. The analyze and tag-digit counts
            // instead count results with a non-empty text, so each such result adds one. The tag
            // and analyze warning counts are then folded into the warning total.
            int errorsCount = validationResults.Sum(v => v.ValidationErrorMessages.Count);
            int warningsCount = validationResults.Sum(v => v.ValidationWarningMessages.Count);
            int analyzeErrorCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeErrorMessage));
            int analyzeWarningCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeWarningMessage));
            int tagWarningCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage));
            warningsCount = warningsCount + tagWarningCount + analyzeWarningCount;
            int informationsCount = validationResults.Sum(v => v.InformationMessage.Count);
            // Project type and identifier come from the first result only. An empty list gives
            // null for both, but then every count is zero and nothing is written.
            string projectType = validationResults.Select(v => v.ProjectType).FirstOrDefault();
            string projectIdentifier = validationResults.Select(v => v.ProjectIdentifier).FirstOrDefault();

            // analyzeWarningCount is not tested here, but it is already part of warningsCount, so
            // a result with only an analyzer warning still opens the report.
            if (errorsCount > 0 || warningsCount > 0 || informationsCount > 0 || analyzeErrorCount > 0)
            {
                // A header is written only when the type equals one of the two localized project
                // names; any other type gets no header line.
                if (projectType == ProjectTextResources.ControlProject)
                {
                    string controlProjectText = string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProjectTextResources.ControlProject, projectIdentifier);
                    detailedMessage.AppendLine(controlProjectText);
                    detailedMessage.AppendLine();
                }
                else if (projectType == ProjectTextResources.SupervisionProject)
                {
                    string supervisionProjectText = string.Format(CultureInfo.InvariantCulture, "{0} {1}", ProjectTextResources.SupervisionProject, projectIdentifier);
                    detailedMessage.AppendLine(supervisionProjectText);
                    detailedMessage.AppendLine();
                }

                if (analyzeErrorCount > 0 || analyzeWarningCount > 0)
                {
                    foreach (ValidationResult validationResult in validationResults)
                    {
                        string analyzeErrorMessage = validationResult.AnalyzeErrorMessage;
                        if (analyzeErrorMessage != null)
                        {
                            // Only the final line of the analyzer error text is parsed. For '
                            // Logic/h1sched: 0 errors, 3 warnings', the text after the first colon
                            // splits at the comma into ' 0 errors' and ' 3 warnings'. The digits
                            // give 0 and 3, so 0 is added to errors and 3 to both warnings and
                            // alarmsCount.
                            string lastAnalyzeError = Enumerable.Last(analyzeErrorMessage.Split('\n'));

                            // If the last line is of the format ' Logic/h1sched: 0 errors, 3 warnings', extract the errors and warnings
                            if (lastAnalyzeError.Contains(":") && lastAnalyzeError.Contains(","))
                            {
                                string[] messageSplit = lastAnalyzeError.Split(':')[1].Split(',');
                                // Only digit characters are kept, so ' 12 errors' becomes 12.
                                string analyzeErrorMessageString = string.Join(string.Empty, messageSplit[0].ToCharArray().Where(Char.IsDigit));
                                string analyzeWarningMessageString = string.Join(string.Empty, messageSplit[1].ToCharArray().Where(Char.IsDigit));
                                int analyzeErrorNumber = Convert.ToInt32(analyzeErrorMessageString, CultureInfo.InvariantCulture);
                                int analyzeWarningNumber = Convert.ToInt32(analyzeWarningMessageString, CultureInfo.InvariantCulture);
                                errorsCount = errorsCount + analyzeErrorNumber;
                                // alarmsCount holds only these parsed analyzer warnings and is
                                // used later to tell whether any warnings exist beyond them.
                                alarmsCount = alarmsCount + analyzeWarningNumber;
                                warningsCount = warningsCount + analyzeWarningNumber;
                            }
                        }
                    }
                }

                // By this point the totals passed to the summary format include the parsed
                // analyzer numbers.
                string summaryMessage = isAnalyzeOnly ? string.Format(CultureInfo.CurrentCulture, TextResources.SummaryErrorsWarningsAndInformation, ProjectTextResources.Analyze, errorsCount, warningsCount, informationsCount) : string.Format(CultureInfo.CurrentCulture, TextResources.SummaryErrorsWarningsAndInformation, ProjectTextResources.Generation, errorsCount, warningsCount, informationsCount);
                detailedMessage.AppendLine(summaryMessage);
                detailedMessage.AppendLine();

                // Each kind gets its own builder with its heading first. Messages from all results
                // are grouped by kind and then joined in error, warning, information order.
                var errorMessage = new StringBuilder();
                if (errorsCount > 0)
                {
                    errorMessage.Append(TextResources.Errors);
                    errorMessage.AppendLine();
                }

                var warningMessage = new StringBuilder();
                if (warningsCount > 0)
                {
                    warningMessage.Append(TextResources.Warnings);
                    warningMessage.AppendLine();
                }

                var informationMessage = new StringBuilder();
                if (informationsCount > 0)
                {
                    informationMessage.Append(TextResources.Informations);
                    informationMessage.AppendLine();
                }

                foreach (ValidationResult validationResult in validationResults)
                {
                    // Every helper runs for every result. The error and warning helpers add a
                    // trailing blank line even for results with nothing of their kind.
                    AppendErrorMessage(validationResult, errorMessage);
                    AppendWarningMessage(validationResult, warningMessage);
                    AppendInformationMessage(validationResult, informationMessage);
                }

                if (errorsCount > 0)
                {
                    detailedMessage.AppendLine(errorMessage.ToString());
                    detailedMessage.AppendLine();
                }

                // When all warnings came from the parsed analyzer line, warningsCount equals
                // alarmsCount and the warnings section is left out. Those figures come from the
                // analyzer text that AppendErrorMessage puts in the error builder.
                if (warningsCount > 0 && warningsCount > alarmsCount)
                {
                    detailedMessage.AppendLine(warningMessage.ToString());
                    detailedMessage.AppendLine();
                }

                if (informationsCount > 0)
                {
                    detailedMessage.AppendLine(informationMessage.ToString());
                    detailedMessage.AppendLine();
                }
            }

            return detailedMessage;
        }

        /// <summary>
        /// Writes nothing for a result without information messages. When there are some, it writes
        /// the group heading even if GroupName is empty, then each message trimmed.
        /// </summary>
        private static void AppendInformationMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            if (validationResult.InformationMessage.Any())
            {
                detailedMessage.AppendLine(validationResult.GroupName + ":");
                detailedMessage.AppendLine();
                foreach (string info in validationResult.InformationMessage)
                {
                    detailedMessage.AppendLine(info.Trim());
                }

                detailedMessage.AppendLine();
            }
        }

        /// <summary>
        /// Errors get no group heading. The whole analyzer error text follows under its own
        /// heading, trimmed once as a block, and a blank line closes every result.
        /// </summary>
        private static void AppendErrorMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            if (validationResult.ValidationErrorMessages.Any())
            {
                detailedMessage.AppendLine();
                foreach (string error in validationResult.ValidationErrorMessages)
                {
                    detailedMessage.AppendLine(error);
                }
            }

            if (!string.IsNullOrEmpty(validationResult.AnalyzeErrorMessage))
            {
                detailedMessage.AppendLine(TextResources.ProjectAnalyzeError);
                detailedMessage.AppendLine();
                detailedMessage.AppendLine(validationResult.AnalyzeErrorMessage.Trim());
            }

            detailedMessage.AppendLine();
        }

        private static void AppendWarningMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            if (validationResult.ValidationWarningMessages.Any())
            {
                // The group heading is skipped when GroupName is empty, unlike in the information
                // helper.
                if (!string.IsNullOrEmpty(validationResult.GroupName))
                {
                    detailedMessage.AppendLine(validationResult.GroupName + ":");
                }

                detailedMessage.AppendLine();
                foreach (string warning in validationResult.ValidationWarningMessages)
                {
                    // Each warning gets an extra newline, leaving a blank line between warnings,
                    // unlike errors.
                    detailedMessage.AppendLine(warning.Trim() + Environment.NewLine);
                }
            }

            // The tag-digit warning is written even when the result has no other warnings, and it
            // gets no group heading of its own.
            if (!string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage))
            {
                detailedMessage.AppendLine(validationResult.TagStartDigitWarningMessage.Trim());
            }
            detailedMessage.AppendLine();
        }

        /// <summary>
        /// The caller supplies the header. A summary with all three lists empty returns an empty
        /// builder without writing it.
        /// </summary>
        public static StringBuilder GetDetailedMessage(this Summary summary, string headerMessage)
        {
            var detailedMessage = new StringBuilder();

            int errorsCount = summary.ErrorMessages.Count;
            int warningsCount = summary.WarningMessages.Count;
            int informationsCount = summary.InformatoryMessages.Count;
            if (errorsCount > 0 || warningsCount > 0 || informationsCount > 0)
            {
                detailedMessage.AppendLine(headerMessage);
                detailedMessage.AppendLine();

                if (errorsCount > 0)
                {
                    AppendMessages(TextResources.Errors, detailedMessage, summary.ErrorMessages);
                }
                
                if (warningsCount > 0)
                {
                    AppendMessages(TextResources.Warnings, detailedMessage, summary.WarningMessages);
                }

                if (informationsCount > 0)
                {
                    AppendMessages(TextResources.Informations, detailedMessage, summary.InformatoryMessages);
                }
            }

            return detailedMessage;
        }

        /// <summary>
        /// Writes the type heading, then the messages joined with \n rather than
        /// Environment.NewLine, then line breaks after the block. An empty list still gets its
        /// heading.
        /// </summary>
        public static void AppendMessages(string messageType, StringBuilder detailedMessage, IList<string> messages)
        {
            var errorMessage = new StringBuilder();
            errorMessage.Append(messageType);
            errorMessage.AppendLine();
            errorMessage.Append(string.Join("\n", messages));

            detailedMessage.AppendLine(errorMessage.ToString());
            detailedMessage.AppendLine();
        }
    }
}
