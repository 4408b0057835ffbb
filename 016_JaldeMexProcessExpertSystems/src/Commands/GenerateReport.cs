/*
 * Generates a report for the target system from a client-supplied reply and returns the paths and
 * per-participant report lists it produced. The work runs inside a multi-commit transaction scope
 * built from the current execution context. Notifications and an in-progress audit are sent before
 * generation, and a final audit status is set after it. Once system.GenerateReport has filled the
 * reply, a feedback round trip asks the client for the output path, and only a successful answer
 * copies the reply's outputs into the result. Failures and exceptions become a failed result and
 * are not thrown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;


namespace JaldeMex.ProcessExpert.Systems.Commands
{
    /// <summary>
    /// This command is used to Generate System,Project,Application,Topology and Template Report
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class GenerateReport : StaticTargetCommand
    {
        /// <summary>
        ///     Instace of GenerateReportFeedbackReply
        /// </summary>
        [DataMember]
        public ReportFeedbackReply Reply { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            IsEnabled = true;
        }

        public override Result Execute()
        {
            // IsSuccess starts false and becomes true only after the client's feedback succeeds;
            // every other path leaves it false or resets it to false.
            var result = new GenerateReportResult();
            result.IsSuccess = false;

            if (Reply != null)
            {
                var system = Target as PeSystem;

                if (system != null)
                {
                    // The scope sits in a using block, so it is disposed after ExecuteTransaction
                    // returns, whether or not generation succeeded.
                    using (var multiCommitContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info))
                    {
                        multiCommitContextScope.ExecuteTransaction(() =>
                        {
                            // Every exception is caught inside the lambda, so none from report
                            // generation reaches ExecuteTransaction; the outcome is carried only
                            // in result.
                            try
                            {
                                NotificationHelper.SendNotification("Generate Report", "Report", "Generate Report", system.Identifier,true);
                                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                                NotificationHelper.SendNotification("Generate Report", "Report", "Report generation started", system.Identifier, false);                 
                  
                                // The five participant lists are replaced with new empty ones
                                // before generation, so any lists the client sent are dropped and
                                // the result carries only entries added during this run.
                                Reply.UnityParticipantReports = new List<String>();
                                Reply.CitectParticipantPageReports = new List<String>();
                                Reply.CitectParticipantTagReports = new List<String>();
                                Reply.AdvantysParticipantReports = new List<String>();
                                Reply.ControllerParticipantReports = new List<String>();

                                // The global template editor is locked only when a catalog reply
                                // exists and names at least one selected base template record; a
                                // null catalog or an empty selection skips the lock.
                                if (Reply.CatalogReply != null && Reply.CatalogReply.SelectedBaseTemplateRecords != null && Reply.CatalogReply.SelectedBaseTemplateRecords.Any())
                                    ReportGeneratorBroker.Instance.GetGlobalTemplateReportData(system).LockGlobalTemplateEditor();

                                system.GenerateReport(Reply);

                                var generateReportFeedback = new GenerateReportFeedback();
                                // The file name as it stands after system.GenerateReport is sent
                                // to the client, which answers with the path to use.
                                generateReportFeedback.PathInfo = Reply.SystemReportDetails.FileName;

                                var feedback = (GenerateReportFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(generateReportFeedback);

                                // A failed feedback ends the run as failed, with no
                                // ReasonForFailure and no report outputs copied.
                                if (!feedback.IsSuccess)
                                {
                                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                                    result.IsSuccess = false;
                                }
                                else
                                {
                                    // The client's path replaces the reply's file name and, when
                                    // the system's namespace has a report template, that
                                    // template's file name as well.
                                    Reply.SystemReportDetails.FileName = feedback.PathInfo;
                                    ReportTemplate rt = Helper.GetReportTemplate(system.Namespace);
                                    if (rt != null)
                                        rt.FileName = feedback.PathInfo;
                                    result.ReportPath = Reply.ReportPath;
                                    result.UnityParticipantReports = Reply.UnityParticipantReports;
                                    result.CitectParticipantPageReports = Reply.CitectParticipantPageReports;
                                    result.CitectParticipantTagReports = Reply.CitectParticipantTagReports;
                                    result.AdvantysParticipantReports = Reply.AdvantysParticipantReports;
                                    result.ControllerParticipantReports = Reply.ControllerParticipantReports;

                                    result.IsSuccess = true;

                                    NotificationHelper.SendNotification("Generate Report", "Report", "Report generation completed", system.Identifier, false);

                                    // DisableLongOperation comes before each final audit status:
                                    // Warning when generation reported warnings, Success
                                    // otherwise.
                                    if (Reply.ReportGeneratedWithWarnings)
                                    {
                                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                        SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                                    }
                                    else
                                    {
                                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                        SvcExecutionContext.Current.AuditProvider.Success("Completed");
                                    }
                                }

                            }
                            catch (ConcurrentUsageException e)
                            {
                                // ConcurrentUsageException has to be caught before the general
                                // Exception handler, and it is the only case whose message is
                                // included in the failure reason.
                                string errorMessage = string.Format("Report generation failed for system {0}: {1}", system.Identifier, e.Message);
                                result.IsSuccess = false;
                                result.ReasonForFailure = errorMessage;
                                SvcExecutionContext.Current.ServiceHub.Logger.Error(errorMessage);
                                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            }
                            catch (AbortException)
                            {
                                // An abort is audited as Aborted rather than Not successful, which
                                // keeps it apart from the other failures.
                                string errorMessage = string.Format("Report generation aborted for system {0}", system.Identifier);
                                result.IsSuccess = false;
                                result.ReasonForFailure = errorMessage;
                                SvcExecutionContext.Current.ServiceHub.Logger.Error(errorMessage);
                                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                SvcExecutionContext.Current.AuditProvider.Failed("Aborted");
                            }
                            catch (Exception)
                            {
                                // Any other exception is logged with a fixed message that leaves
                                // out the exception's details.
                                string errorMessage = string.Format("Report generation failed for system {0}", system.Identifier);
                                result.IsSuccess = false;
                                result.ReasonForFailure = errorMessage;
                                SvcExecutionContext.Current.ServiceHub.Logger.Error(errorMessage);
                                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            }
                        });

                        return result;
                    }
                }
            }
            // Reached when Reply is null or Target is not a PeSystem; it returns the initial
            // failed result with no reason and no audit entry.
            return result;
        }
    }
}
