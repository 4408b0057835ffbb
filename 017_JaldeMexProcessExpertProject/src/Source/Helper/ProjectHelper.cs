#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Core.Source.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;

#endregion Using Directives

namespace JaldeMex.ProcessExpert.Project.Source.Helper
{
    /// <summary>
    /// Project Helper class to be used across Project pack
    /// </summary>
    public static class ProjectHelper
    {
        #region Public Methods

        /// <summary>
        /// Gets the containers that are to be regenerated as a result of the modifications to the given instances.
        /// </summary>
        /// <param name="modifiedInstances">Modified instances.</param>
        /// <returns>List of containers that needs to be regenerated</returns>
        public static IEnumerable<Container> GetAffectedControlContainers(
            IEnumerable<long> modifiedInstances)
        {
            List<Container> affectedContainers = new List<Container>();
            if (modifiedInstances != null && modifiedInstances.Any())
            {
                foreach (long instanceKey in modifiedInstances)
                {
                    AddAffectedContainers(affectedContainers, instanceKey);
                }
            }
            // A container can hold facets of several modified instances and would be added once
            // per instance, so duplicates are removed here. The result is lazily evaluated, and
            // Distinct relies on the equality that Container defines.
            return affectedContainers.Distinct();
        }

        /// <summary>
        /// Adds the set of containers that use the given linked instance.
        /// </summary>
        /// <param name="instanceKey">Instance key</param>
        /// <param name="containerList">List of containers affected by the operation</param>
        private static void AddAffectedContainersForLinked(List<Container> containerList, long instanceKey)
        {
            // Unlike AddAffectedContainers, a facet with no resolved instance is not selected
            // here. Only valid instances that are already generated and out of date or deleted are
            // selected.
            IEnumerable<Container> containers = ((Context)SvcExecutionContext.Current.DataProvider).Where<ProjectFacet>("InstanceKey = ?", instanceKey)
                                                    .Where(_ => _.Parent.ParentProject is ControlProject && IsGenerationRequired(_)).Select(_ => _.Parent);
            containerList.AddRange(containers);
        }

        /// <summary>
        /// Determines whether the instance need re-generation
        /// </summary>
        /// <param name="facet">given project's facet</param>
        /// <returns>true - if the instance already part of the project and its state is out of date or deleted</returns>
        private static bool IsGenerationRequired(ProjectFacet facet)
        {
            // The instance is checked for null first, so the validity and state checks only run on
            // a resolved instance.
            return facet.Instance != null && facet.Instance.IsValid && IsFacetModified(facet);
        }

        /// <summary>
        /// Adds the set of containers that use the given instance.
        /// </summary>
        /// <param name="instanceKey">Instance key</param>
        /// <param name="containerList">List of containers affected by the operation</param>
        private static void AddAffectedContainers(List<Container> containerList, long instanceKey)
        {
            IEnumerable<Container> containers = ((Context)SvcExecutionContext.Current.DataProvider).Where<ProjectFacet>("InstanceKey = ?", instanceKey)
                                                    .Where(_ => _.Parent.ParentProject is ControlProject && IsCandidateForAutoGenerate(_)).Select(_ => _.Parent);
            containerList.AddRange(containers);
        }

        /// <summary>
        /// Determines whether the instance is candidate for auto generat
        /// </summary>
        /// <param name="facet">given project's facet</param>
        /// <returns>true - if the instance is in assigned state and its generation state is 
        /// non generated or when the instance already part of the project and its state is out of date or deleted</returns>
        private static bool IsCandidateForAutoGenerate(ProjectFacet facet)
        {
            // A facet whose instance no longer resolves counts as a candidate. This is what lets
            // containers of deleted instances be picked up through the same path as modified ones.
            return facet.Instance == null ||
                   (facet.Instance != null && facet.Instance.IsValid &&
                    (IsAssignedAndNonGenerated(facet) || IsFacetModified(facet)));
        }

        /// <summary>
        /// Determines whether the instance is in assigned state and its generation state is non generated
        /// </summary>
        /// <param name="facet">given project's facet</param>
        /// <returns>true- if the instance is in assigned state and its generation state is non generated</returns>
        private static bool IsAssignedAndNonGenerated(ProjectFacet facet)
        {
            return facet.AssignmentState == AssignmentState.Assigned &&
                facet.GenerationState == GenerationState.NonGenerated;
        }

        /// <summary>
        /// Determines whether the instance already part of the project and its state is out of date or deleted
        /// </summary>
        /// <param name="facet">given project's facet</param>
        /// <returns>true- if the instance already part of the project and its state is out of date or deleted</returns>
        private static bool IsFacetModified(ProjectFacet facet)
        {
            // A facet that was never generated is not treated as modified, even if its assignment
            // state is OutOfDate or Deleted.
            return facet.GenerationState != GenerationState.NonGenerated &&
                    (facet.AssignmentState == AssignmentState.OutOfDate ||
                    facet.AssignmentState == AssignmentState.Deleted);
        }

        /// <summary>
        /// Determines whether instances are already assigned in the container.
        /// </summary>
        /// <param name="container">Container</param>
        /// <param name="instancesKeys">Instance keys</param>
        /// <returns>True, if assigned</returns>
        private static bool CheckIfInstanceAssignedInContainer(Container container, IList<long> instancesKeys)
        {
            bool isInstanceAssigned = false;
            // When every instance in the container is already generated, no facet can be a
            // candidate, so the per-instance scan is skipped and the method returns false.
            if (container.ProgressState != ContainerProgressState.AllGenerated.ToString())// don't check each instances inside container if all instance already generated
            {
                foreach (long instanceKey in instancesKeys)
                {
                    // The null-conditional means facets without a resolved instance never match an
                    // open instance key.
                    if (container.ProjectFacets.Where(pf => pf.Instance?.Key == instanceKey && IsCandidateForAutoGenerate(pf)).Any())
                    {
                        isInstanceAssigned = true;
                        break;
                    }
                }                
            }
            return isInstanceAssigned;
        }

        /// <summary>
        /// Gets containers having facets created from deleted instance.
        /// </summary>
        /// <param name="deletedInstanceKeys">Deleted instance keys</param>
        /// <returns>Containers having facets created from deleted instance, returns empty enumeration if none found</returns>
        public static IEnumerable<Container> GetGeneratableContainersForDeletedInstances(IList<long> deletedInstanceKeys)
        {
            List<Container> affectedContainerList = new List<Container>();
            if (deletedInstanceKeys != null && deletedInstanceKeys.Any())
            {
                foreach (long deletedInstanceKey in deletedInstanceKeys)
                {
                    // Only keys whose application instance can no longer be found are processed.
                    // Keys of instances that still exist are ignored here, even if they appear in
                    // the list.
                    if(SvcExecutionContext.Current.DataProvider.First<ApplicationInstance>("%ID = ?", deletedInstanceKey) == null)
                    {
                        AddAffectedContainers(affectedContainerList, deletedInstanceKey);
                    }
                }
            }
            return affectedContainerList.Distinct();
        }

        /// <summary>
        /// Gets the generatable containers.
        /// </summary>
        /// <param name="modifiedInstances">Modified instances</param>
        /// <param name="openInstances">Open instances</param>
        /// <param name="linkedInstances">Linked Instances</param>
        /// <returns>Generatable containers</returns>
        public static IList<Container> GetGeneratableContainers(IList<long> modifiedInstances, 
                                                            IList<long> openInstances, 
                                                            IList<long> linkedInstances)
        {
            var modifiedContainers = GetAffectedControlContainers(modifiedInstances).ToList();
            if (linkedInstances != null && linkedInstances.Any())
            {
                var linkedContainers = GetContainersForLinkedInstances(linkedInstances);
                // Linked containers are appended without removing duplicates, so the returned list
                // can name the same container more than once. This happens when a container is
                // both modified and linked.
                modifiedContainers.AddRange(linkedContainers);
            }
            List<Container> containersForGenerate = new List<Container>();
            if (openInstances != null && openInstances.Any())
            {
                foreach (Container container in modifiedContainers)
                {
                    // A container is dropped when any of the open instances still has a facet in
                    // it that needs generation. Containers without such a facet are kept.
                    if (!CheckIfInstanceAssignedInContainer(container, openInstances))
                    {
                        containersForGenerate.Add(container);
                    }
                }
            }
            else
            {
                containersForGenerate = modifiedContainers.ToList();
            }            
            return containersForGenerate;
        }

        /// <summary>
        /// Gets containers that needs to be auto regenerated because of the above changes
        /// </summary>
        /// <param name="linkedinstances">linked instances</param>
        /// <returns>List of containers that needs to be re-generated</returns>
        private static IList<Container> GetContainersForLinkedInstances(IList<long> linkedinstances)
        {
            List<Container> containerList = new List<Container>();
            foreach(long instanceKey in linkedinstances)
            AddAffectedContainersForLinked(containerList, instanceKey);
            return containerList;
        }
       
        /// <summary>
        /// Gets the containers from given keys.
        /// </summary>
        /// <param name="containerKeys">The container keys.</param>
        /// <param name="lockedContainers">The locked containers.</param>
        /// <returns>Enumerable container collection</returns>
        public static IEnumerable<Container> GetContainersFromKeys(IList<long> containerKeys,out IList<Container> lockedContainers)
        {
            lockedContainers = new List<Container>();
            List<Container> Containers = new List<Container>();
            if (containerKeys != null)
            {
                foreach (long key in containerKeys)
                {
                    Container ctrContainer = SvcExecutionContext.Current.DataProvider.Open<Container>(key);
                    // Keys that open to nothing, repeat an earlier key, or belong to a project
                    // without AutoGenerate are skipped. Such keys end up in neither the returned
                    // list nor lockedContainers.
                    if (ctrContainer != null && !Containers.Contains(ctrContainer) && ctrContainer.ParentProject.AutoGenerate)
                    {
                        // Containers whose content cannot be locked are reported through
                        // lockedContainers instead of being returned, so the caller can tell them
                        // apart.
                        if (ctrContainer.CanLockContainerContent())
                        {
                            Containers.Add(ctrContainer);
                        }
                        else
                        {
                            lockedContainers.Add(ctrContainer);
                        }
                    }
                }
            }
            return Containers;
        }

        /// <summary>
        /// Assigns the associated container.
        /// </summary>
        /// <param name="result">_recent Generate result </param>
        /// <param name="target">Assignment Target Item</param>
        /// <param name="containerKey">Generated Container key</param>
        /// <param name="args">Drag drop payload arguments</param>
        /// <param name="alreadyAssigned">Blocks SFC auto open causing deadlock </param>
        /// <returns>Assign Result</returns>
        public static ResultObject<AssignResult> AssignAssociatedContainer(
            ResultObject<AssignResult> result, 
            object target,
            long containerKey,
            MoveArgs args,
            List<ApplicationInstance> DroppedInstances,
            bool alreadyAssigned,
            bool isSectionLock = true)
        {
            Container targContainer = target as Container;
            ControlProject targProject = null;
            if (targContainer == null)
            {
                targProject = target as ControlProject;
            }
            else
            {
                targProject = targContainer.ParentProject as ControlProject;
            }
            // Assignment into the project's containers runs when the previous step succeeded or
            // the instances were already assigned. A null or unsupported target returns the
            // incoming result unchanged.
            if (targProject != null && (result.IsSuccess || alreadyAssigned))
            {
                using (IMultiCommitContextScope context = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(
                   SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info))
                {
                    context.ExecuteTransaction(() =>
                    {
                        IEnumerable<Container> Containers = ProjectDomainRoot.GetSupportedContainers(targProject);
                        foreach (Container c in Containers)
                        {
                            if (isSectionLock && c != null)
                            {
                                // Parent locks are taken before each container's assignment,
                                // inside the same transaction, when isSectionLock is set.
                                c.LockParentsForAssignment();
                            }
                            // Both result and alreadyAssigned are overwritten on each pass. Only
                            // the outcome for the last supported container is returned.
                            result = InternalExecute(c, containerKey, args, DroppedInstances, out alreadyAssigned, true);
                        }
                    });
                }
            }
            return result;

        }

        /// <summary>
        /// API to call Assign from within framework.
        /// </summary>
        /// <param name="target">Assignment target, which can be a container or hardware.</param>
        /// <param name="containerKey">The container key.</param>
        /// <param name="args">The arguments.</param>
        /// <param name="DroppedInstances">Dropped Instances</param>
        /// <param name="isSmartAssignment">Is SmartAssignment</param>
        /// <param name="alreadyAssigned">Already assigned Status</param>
        /// <returns>Returns The result.</returns>
        public static ResultObject<AssignResult> InternalExecute(IAssignable target, 
            long containerKey,
            MoveArgs args,
            List<ApplicationInstance> DroppedInstances,
            out bool alreadyAssigned,
            bool isSmartAssignment = false)
        {
            // The out value is set before any early return, so callers always get a defined flag.
            alreadyAssigned = false;
            var result = new ResultObject<AssignResult> { Result = new AssignResult() };
            result.Result.ContainerKey = containerKey;
            Container container = target as Container;
            // A target that is not a container is cast to Project. It must therefore be a Project,
            // or the cast throws.
            Project projTarget = container == null ? (Project)target : container.ParentProject;
            if (target.IsContainerValid())
            {
                List<ApplicationInstance> instances;
                List<Folder> folders;
                List<InstanceFacet> assignedFacets;
                if (DroppedInstances != null)
                {
                    // Explicitly dropped instances take precedence over the move payload. In that
                    // case no folders or facets are taken from args, and args may be null.
                    instances = DroppedInstances;
                    folders = new List<Folder>();
                    assignedFacets = new List<InstanceFacet>();
                }
                else
                {
                    instances = args.MovedItem.Select(mi => mi.MovedEntity).OfType<ApplicationInstance>().ToList();
                    folders = args.MovedItem.Select(mi => mi.MovedEntity).OfType<Folder>().ToList();
                    assignedFacets = args.MovedItem.Select(mi => mi.MovedEntity).OfType<InstanceFacet>().ToList();
                }
                foreach (Folder folder in folders)
                {
                    // Only valid instances under a folder are added. An instance dropped both
                    // directly and through its folder appears twice.
                    instances.AddRange(folder.GetHierarchicalInstances.OfType<ApplicationInstance>().Where(x => x.IsValid));
                }
                // Nothing to assign is reported as a failure without opening a transaction.
                if ((!instances.Any()) && (!assignedFacets.Any()))
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure = "Unable to find instance or facet. ";
                    return result;
                }
                // This is evaluated before assignment, so it reflects whether any instance was
                // assigned before this call.
                alreadyAssigned = instances.Where(p => p.IsAssigned).Any();

                // Facet drops are refused for smart assignment. No partial assignment of the
                // instances takes place.
                if (isSmartAssignment && assignedFacets.Any())
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure =  "Facet assignment is not supported";
                    return result;
                }
                List<Instance> assignedInstances = new List<Instance>();
                // The label is "Multiple Entities" whenever at least one instance is present, even
                // a single one.
                var entity = instances.Any()? "Multiple Entities" : "Facet";
                using (IMultiCommitContextScope context = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(
                    SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info))
                {                    
                    context.ExecuteTransaction(delegate 
                    {
                        using (TransactionRecord record = new TransactionRecord("Assign", 
                        entity, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Facet", "Assign"),
                            container == null ? target.GetType().Name : target.GetType().Name, false))
                        {
                            // The up-front lock check applies only when exactly one instance is
                            // dropped. The user is notified, and the exception ends the
                            // transaction. With several instances, a lock surfaces from Assign
                            // instead.
                            if (instances.Count == 1 && instances.First().IsLockedForModification())
                            {
                                var message = string.Format(CultureInfo.InvariantCulture, "Instance {0} ([{1}]) is skipped - locked for modification",
                                        instances.First().Identifier,
                                        instances.First().Template.Identifier);
                                NotificationHelper.SendNotification("Assign", entity, message,
                                             container == null ? projTarget.EntityType : container.EntityType, false);
                                throw new ConcurrentUsageException(instances.First().GetLockInfo(instances.First().NotificationEntityDisplayName));
                            }
                            foreach (ApplicationInstance instance in instances)
                            {
                                try
                                {
                                    assignedInstances.AddRange(target.Assign(instance.Facets, record));
                                }
                                catch (ConcurrentUsageException)
                                {
                                    // The record is marked incomplete before rethrowing, so it is
                                    // not closed as a success when it is disposed.
                                    record.Complete = false;
                                    record.CompleteWithWarnings = false;
                                    throw;
                                }
                                finally
                                {
                                    // The instance is unloaded whether assignment succeeded or
                                    // threw.
                                    instance.Unload(false);
                                }
                            }

                            if (assignedFacets.Any())
                            {
                                assignedInstances.AddRange(target.Assign(assignedFacets, record));
                                // Each owning instance is unloaded once, even when several of its
                                // facets were assigned.
                                assignedFacets.Select(s => s.Instance).Distinct().ForEach(s =>
                                {
                                    s.Unload(false);
                                });
                            }
                            projTarget.NotifyAssignedInstances(assignedInstances);

                            // Facet drops, or a record that completed with warnings, refresh the
                            // container's full progress state. Otherwise the assign-time progress
                            // update is used. Both calls are skipped for a project target.
                            if (assignedFacets.Any() || (record.CompleteWithWarnings && record.Complete))
                            {
                                container?.UpdateContainerProgressState(null);
                                result.IsSuccess = true;
                            }
                            else
                            {
                                container?.UpdateProgressStateDuringAssign(null);
                            }
                            if (record.CompleteWithWarnings && record.Complete)
                            {
                                result.IsSuccess = true;
                                result.Result.Message = "Assignment is completed with warnings. Please refer to notification panel for more details.";
                                result.Result.CompletedWithWarnings = true;
                            }
                            // The return here leaves only the transaction delegate, not the
                            // method. result then comes back with IsSuccess false.
                            if (!record.Complete)
                            {
                                result.IsSuccess = false;
                                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                                return;
                            }
                            else
                            {
                                SvcExecutionContext.Current.AuditProvider.Success("Completed");
                            }
                            result.IsSuccess = true;
                        }
                    });
                }               
            }
            return result;
        }

        /// <summary>
        /// Handles the generation result.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="entity">The entity.</param>
        public static void HandleGenerationResult(GenerationResult result, Entity entity)
        {
            if (result != null)
            {
                IList<ValidationResult> validationResults = result.ValidationResults;

                // By default setting the TrailSeverity as Success.
                TrailSeverity trailSeverity = TrailSeverity.Success;
                string trailMessage = string.Empty;
                StringBuilder trailDetails = new StringBuilder();

                // validationResults must be non-null. With no results the severity stays Success
                // and the default message is used.
                if (validationResults.Count > 0)
                {
                    int errorMessageCount = validationResults.Sum(r => r.ValidationErrorMessages.Count);
                    int warningMessageCount = validationResults.Sum(r => r.ValidationWarningMessages.Count);
                    int analyzeErrorCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeErrorMessage));
                    int analyzeWarningCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeWarningMessage));
                    int specialCharactersCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage));
                    // The warning total folds in tag-start-digit warnings and analyze warnings,
                    // one per result that carries such a message. For example, 2 validation
                    // warnings, 1 tag warning and 1 analyze warning give 4, so the severity is
                    // Warning when there are no errors.
                    warningMessageCount = (warningMessageCount + specialCharactersCount + analyzeWarningCount);
                    if (errorMessageCount + analyzeErrorCount > 0)
                    {
                        // Set trail severity as Error.
                        trailSeverity = TrailSeverity.Error;
                    }
                    else if (warningMessageCount > 0)
                    {
                        // Set trail severity as Warning.
                        trailSeverity = TrailSeverity.Warning;
                    }

                    // Get the generation error message from the generation result.
                    trailDetails = GetDetailedMessage(validationResults);

                    // The checks run from most to least severe. The first match sets the message,
                    // so validation errors win over analyze errors, and those win over any
                    // warning.
                    if (validationResults.Any(error => error.ValidationErrorMessages.Any()))
                    {
                        trailMessage = "Generation did not complete.";
                    }
                    else if (validationResults.Any(error =>  !string.IsNullOrEmpty(error.AnalyzeErrorMessage)))
                    {
                        trailMessage = "Generation completed but project analysis detected errors";
                    }
                    else if (validationResults.Any(warning => warning.ValidationWarningMessages.Any() || !string.IsNullOrEmpty(warning.TagStartDigitWarningMessage) || !string.IsNullOrEmpty(warning.AnalyzeWarningMessage)))                    
                    {
                        trailMessage = "Generation completed with notifications";
                    }
                    else if (validationResults.Any(information => information.InformationMessage.Any()))
                    {
                        trailMessage = "Generation completed successfully";
                    }
                }

                // Check whether the operation contains error message or not 
                string message = !String.IsNullOrEmpty(trailMessage) ? trailMessage : "Generation completed successfully";
                // entity must be non-null, because its key is used as the summary identifier.
                ActionSummaryHelper.SaveLastActionSummary(trailSeverity, entity.Key.ToString(), message,
                    "Generate", entity, trailDetails.ToString());
            }
        }

        /// <summary>
        /// Gets the detailed message.
        /// </summary>
        /// <param name="validationResults">The validation results.</param>
        /// <returns>String which contains all the details</returns>
        private static StringBuilder GetDetailedMessage(IList<ValidationResult> validationResults, bool isAnalyzeOnly = false)
        {
            //To extract the error message which is available in ValidationResults 
            StringBuilder actionSummaryDetailedView = new StringBuilder();
            int analyzeErrorCount = 0;
            // Using LINQ get the error count from validation results computed so far
            int errorMessageCount = validationResults.Sum(v => v.ValidationErrorMessages.Count);

            // Using LINQ get the warning count from validation results computed so far
            int warningMessageCount = validationResults.Sum(v => v.ValidationWarningMessages.Count);
            int analyzeErrorMessageCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeErrorMessage));
            int analyzeWarningMessageCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.AnalyzeWarningMessage));
            int tagStartDigitWarningCount = validationResults.Count(validationResult => !string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage));
            warningMessageCount = (warningMessageCount + tagStartDigitWarningCount + analyzeWarningMessageCount);

            // Using LINQ get the information count from validation results computed so far
            int informationMessageCount = validationResults.Sum(v => v.InformationMessage.Count);
            string projectType = validationResults.Select(v => v.ProjectType).FirstOrDefault();
            string projectId = validationResults.Select(v => v.ProjectIdentifier).FirstOrDefault();

            // Checks whether at least one error or warning or information is present.
            if (errorMessageCount > 0 || warningMessageCount > 0 || (informationMessageCount > 0 ) || analyzeErrorMessageCount > 0)
            {
                if (analyzeErrorMessageCount > 0 || analyzeWarningMessageCount > 0)
                {
                    foreach (var validationResult in validationResults)
                    {
                        string analyzeErrorMessage = validationResult.AnalyzeErrorMessage;
                        if (analyzeErrorMessage != null)
                        {
                            // Only the last line of the analyze error text is parsed for counts.
                            var errorText = analyzeErrorMessage.Split('\n').Last();
                            if (errorText.Contains(":") && errorText.Contains(","))
                            {
                                // The part after the first colon is split on commas. The digits of
                                // the first two parts are read as error and warning counts. For
                                // example, "Result: 3 errors, 2 warnings" gives 3 and 2.
                                var lastLine = errorText.Split(':')[1].Split(',');
                                string scaleOne = string.Join<char>(string.Empty, lastLine[0].ToCharArray().Where(char.IsDigit));
                                string scaleTwo = string.Join<char>(string.Empty, lastLine[1].ToCharArray().Where(char.IsDigit));
                                // Each of the two parts must contain at least one digit, or the
                                // conversion throws.
                                int _analyzeErrorCount = Convert.ToInt32(scaleOne, CultureInfo.InvariantCulture);
                                int _analyzeWarningCount = Convert.ToInt32(scaleTwo, CultureInfo.InvariantCulture);
                                // Parsed analyze errors are added to the error total. Parsed
                                // analyze warnings are added both to the warning total and to
                                // analyzeErrorCount, which gates the warning section below.
                                errorMessageCount += _analyzeErrorCount;
                                analyzeErrorCount += _analyzeWarningCount;
                                warningMessageCount += _analyzeWarningCount;
                            }
                        }
                    }
                }


                // The header uses the current culture. The prefix is "Analyze" only when
                // isAnalyzeOnly is set; HandleGenerationResult always passes the default.
                string actionSummary = isAnalyzeOnly ? string.Format(CultureInfo.CurrentCulture,"{0}: {1} Error(s) {2} Warning(s) {3} Information(s)",
                                                                "Analyze", errorMessageCount, warningMessageCount, informationMessageCount) :
                                                                string.Format(CultureInfo.CurrentCulture,"{0}: {1} Error(s) {2} Warning(s) {3} Information(s)",
                                                                "Generation", errorMessageCount, warningMessageCount, informationMessageCount);

                // Append the generation summary.
                actionSummaryDetailedView.AppendLine(actionSummary);
                actionSummaryDetailedView.AppendLine();

                StringBuilder errorDetailedMessage = new StringBuilder();
                // Section headers are written only when the matching total is positive. The
                // per-result text is still appended to every builder below.
                if (errorMessageCount > 0)
                {
                    errorDetailedMessage.Append("Error(s):");
                    errorDetailedMessage.AppendLine();
                }
                StringBuilder generateWarningsDetailedMessage = new StringBuilder();
                if (warningMessageCount > 0)
                {
                    // Append warning message header and add new line.
                    generateWarningsDetailedMessage.Append("Warning(s):");
                    generateWarningsDetailedMessage.AppendLine();
                }

                StringBuilder generateInformationDetailedMessage = new StringBuilder();
                if (informationMessageCount > 0)
                {
                    // Append information message header and add new line.
                    generateInformationDetailedMessage.Append("Information(s):");
                    generateInformationDetailedMessage.AppendLine();
                }

                foreach (ValidationResult validationResult in validationResults)
                {
                    // Append error message
                    AppendErrorMessage(validationResult, errorDetailedMessage);


                    // Append warning message
                    AppendWarningMessage(validationResult, generateWarningsDetailedMessage);

                    // Append information
                    AppendInformationMessage(validationResult, generateInformationDetailedMessage);
                }

                // Append error details.
                if (errorMessageCount > 0)
                {
                    // Error details appear only when the error total, including parsed analyze
                    // errors, is positive.
                    actionSummaryDetailedView.AppendLine(errorDetailedMessage.ToString());
                    actionSummaryDetailedView.AppendLine();
                }

                // Append warning details.
                if (warningMessageCount > 0 && warningMessageCount > analyzeErrorCount)
                {
                    actionSummaryDetailedView.AppendLine(generateWarningsDetailedMessage.ToString());
                    actionSummaryDetailedView.AppendLine();
                }
                if (informationMessageCount > 0)
                {
                    actionSummaryDetailedView.AppendLine(generateInformationDetailedMessage.ToString());
                    actionSummaryDetailedView.AppendLine();
                }
            }
            return actionSummaryDetailedView;
        }

        /// <summary>
        /// Appends the information message.
        /// </summary>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="detailedMessage">The detailed message.</param>
        private static void AppendInformationMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            if (validationResult.InformationMessage.Any())
            {
                // The group name heads every result that has information messages, even when that
                // name is empty.
                detailedMessage.AppendLine(validationResult.GroupName + ":");
                detailedMessage.AppendLine();
                foreach (var message in validationResult.InformationMessage)
                {
                    detailedMessage.AppendLine(message.Trim());
                }
                detailedMessage.AppendLine();
            }
        }

        /// <summary>
        /// Appends the error message.
        /// </summary>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="detailedMessage">The detailed message.</param>
        private static void AppendErrorMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            // Check whether the error message exist or not.
            if (validationResult.ValidationErrorMessages.Any())
            {
                // Error lines carry no group heading. Each result block is separated by blank
                // lines.
                detailedMessage.AppendLine();

                foreach (string message in validationResult.ValidationErrorMessages)
                {
                    detailedMessage.AppendLine(message);
                }
            }
            if (!string.IsNullOrEmpty(validationResult.AnalyzeErrorMessage))
            {
                detailedMessage.AppendLine("Project Analyze Error(s) :");
                detailedMessage.AppendLine();
                detailedMessage.AppendLine(validationResult.AnalyzeErrorMessage.Trim());
            }

            // A blank line is appended for every result, even one with no errors.
            detailedMessage.AppendLine();
        }

        /// <summary>
        /// Appends the warning message.
        /// </summary>
        /// <param name="validationResult">The validation result.</param>
        /// <param name="detailedMessage">The detailed message.</param>
        private static void AppendWarningMessage(ValidationResult validationResult, StringBuilder detailedMessage)
        {
            // Check whether the warning or message exist or not.
            if (validationResult.ValidationWarningMessages.Any())
            {
                // The group heading is written only when a name exists, but a blank line follows
                // in either case.
                if (!string.IsNullOrEmpty(validationResult.GroupName))
                {
                    // Append key as column name.            
                    detailedMessage.AppendLine(validationResult.GroupName + ":");
                }
                detailedMessage.AppendLine();

                //Append Warning message
                foreach (string message in validationResult.ValidationWarningMessages)
                {
                    // Each warning is followed by an extra blank line, because a newline is
                    // appended before AppendLine adds another.
                    detailedMessage.AppendLine(message.Trim() + System.Environment.NewLine);
                }
                
            }
            if (!string.IsNullOrEmpty(validationResult.TagStartDigitWarningMessage))
            {                    
                // The tag-start-digit warning is listed even when the result has no other
                // warnings.
                detailedMessage.AppendLine(validationResult.TagStartDigitWarningMessage.Trim());              
            }
            detailedMessage.AppendLine();
        }

            
        #endregion Private Methods
    }
}
