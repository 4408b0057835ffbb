/*
 * Offers the client the candidate containers of the first deployment info and asks which sections
 * to import into an engine. On confirmation it records an audit entry, marks progress and imports
 * the selected FBD sections. A declined reply ends the call with no audit and no import.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology.Feedback;
using DomainException = JaldeMex.ProcessExpert.FoundationEssentials.Exceptions.DomainException;
using ActionData = JaldeMex.ProcessExpert.Data.ActionData;
using IEntity = JaldeMex.ProcessExpert.Data.IEntity;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Helper class for the Import Section From Logical Project
    /// </summary>
    public static class ImportSectionFromLogicalProjectHelper
    {
        public static void ImportSection(IExecutionService executionService, IEntity target)
        {
            IList<DeployContainer> list = executionService.DeploymentInfo[0].GetCandidateContainersToDeploy();
            ImportSectionFeedback feedback = new ImportSectionFeedback(target) { ModifiedSections = list };
            // Only station nodes get the mapped service handler attached to the feedback.
            if (target is StationNode)
            {
                feedback.ServiceHandler = executionService.MappedServiceHandler;
            }
            ImportSectionFeedbackReply feedbackReply = (ImportSectionFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback);

            if (feedbackReply.Confirmed)
            {
                // The target must implement IEngine and derive from BaseEntity; otherwise these
                // casts throw InvalidCastException.
                var engine = (IEngine)target;
                var targetEntityTYpe = ((BaseEntity)engine).EntityType;
                SvcExecutionContext.Current.AuditProvider.Record(new ActionData { Action = "Import Sections From Logical Project", Entity = engine.Identifier, Message = string.Empty, EntityType = targetEntityTYpe });
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                executionService.ImportFbdSections(executionService.DeploymentInfo[0], feedbackReply.SelectedSections);
                // Completed is reported only if ImportFbdSections returns without throwing.
                SvcExecutionContext.Current.AuditProvider.Progress("Completed", targetEntityTYpe);
            }
        }
    }
}
