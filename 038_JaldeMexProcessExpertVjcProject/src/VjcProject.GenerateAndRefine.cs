/*
 * Handles the project's delete rules, project and container generation, and the refinement
 * session. Both public generate entry points build a VjcProjectGenerationStrategy and pass it to
 * the private Generate. That method takes locks, runs validations, and has the pages and every
 * strategy cluster write into one shared VjcBulkUpdate before applying it. It then sets the
 * warning and error flags and the project status. Generation shares state on the project through
 * GenerationSummaryInformation, RegenerateEquipmentHierarchy and a "MarkForEquipRegenerate" file
 * in Generated. Refinement runs StartRefinement, then SaveRefinement, then StopRefinement, each
 * inside a TransactionRecord from RefineNotifier.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationServices;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Project.Feedback;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.ToolSlotManager;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    using JaldeMex.ProcessExpert.VmEssentials.Info;

    using Content = JaldeMex.ProcessExpert.Repository.Content;
    using ToolsProjectState = JaldeMex.ProcessExpert.Vjc.Tools.ProjectState;
    using ToolsVjcProject = JaldeMex.ProcessExpert.Vjc.Tools.VjcProject;

    /// <summary>
    /// Class for the Vjc Project.
    /// </summary>
    public partial class VjcProject : SupervisionProject, ICreator, IDeletor<Page>, IDeletor<Cluster>, IGeneratable, IMultiContainerGeneratable, IRefinable, IAssignable, Vjc.Project.Interfaces.ISettings, ISupervisionReportable
    {
        #region IDeletor

        /// <summary>
        /// Page deletion is never refused here; the reason comes back empty.
        /// </summary>
        public bool CanDelete(Page item, out string cantDeleteReason)
        {
			cantDeleteReason = string.Empty;
            return true;
        }

        /// <summary>
        /// The project is locked before the transaction record opens, and dr.Complete is set only
        /// after the cluster has been evicted and removed. If a step fails first, the record is
        /// disposed with Complete unset.
        /// </summary>
        public void Delete(Cluster item)
        {
            this.LockForModification(this.Identifier, "deleting " + item.Identifier, true);
            using (var dr = new TransactionRecord("Delete", item.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Delete", "Cluster"), item.EntityType, false))
            {
                // This is the same rule CanDelete(Cluster) reports: with one cluster left,
                // deletion is refused with MinClusterError, so the project keeps at least one
                // cluster.
                Verify.IsTrue(this.clusters.Count > 1, MinClusterError);

				// The cluster's items are evicted with this project as the context before the
				// cluster leaves the clusters list.
				item.BulkEvict(this);

                this.clusters.Remove(item);

                dr.Complete = true;
            }
        }
        #endregion
        #region Generate
        /// <summary>
        /// This answers from the cluster count alone, whatever the item is. With 1 cluster it
        /// returns false and MinClusterError; with 3 it returns true and an empty reason.
        /// </summary>
        public bool CanDelete(Cluster item, out string cannotDeleteReason)
        {
            if (this.clusters.Count <= 1)
            {
                cannotDeleteReason = MinClusterError;
                return false;
            }

            cannotDeleteReason = string.Empty;
            return true;
        }

		/// <summary>
		/// Generation is never refused by this check.
		/// </summary>
		public bool CanGenerate(out string cannotReason)
		{
			cannotReason = string.Empty;
			return true;
		}

		/// <summary>
		/// Generates the whole project. The strategy covers every page, every cluster's tags and
		/// every cluster, and locks Generated, the project and each cluster's ItemsForGenerate.
		/// isOnlyGenerate decides whether the private overload takes those locks.
		/// </summary>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
		public GenerationResult Generate(bool isOnlyGenerate = true)
		{
            NotificationHelper.SendNotification("Generate", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Starting project generation..."), this.EntityType);
            // TagContainers flattens every cluster's Tags; two clusters with 3 and 4 tags give 7
            // containers.
            var strategy = new VjcProjectGenerationStrategy
            {
                Pages = this.pages,
                TagContainers = this.clusters.SelectMany(cluster => cluster.Tags).ToList(),
                Clusters = this.clusters,
                EntitiesToLock =
                    new Entity[] { this.Generated, this }.Concat(
                        this.clusters.SelectMany(
                            c => c.ItemsForGenerate())).ToArray(),
                IsProjectGeneration = true
            };

			return this.Generate(strategy, isOnlyGenerate);
		}

		/// <summary>
		/// Shared core for project and multi-container generation; the strategy decides which
		/// pages, tag containers and clusters are processed.
		/// </summary>
		private GenerationResult Generate(VjcProjectGenerationStrategy strategy, bool isOnlyGenerate)
		{
            // When isOnlyGenerate is false, no entity is locked by this method.
            if (isOnlyGenerate == true)
            {
                foreach (Entity entityToLock in strategy.EntitiesToLock)
                {
                    entityToLock.LockForModification(this.Identifier);
                }
            }

            ContainerEditSession.Clear(this.Key);

            // Pending page containers are pushed with UpdatePagesinCitect before any page is
            // generated.
            if (this.PagePendingContainers.Any())
            {
                VjcProjectHelper.UpdatePagesinCitect(this);
            }


            // Skipped starts as the total of locked project facets across the strategy's tag
            // containers: containers with 1 and 3 locked facets give Skipped 4. Successful starts
            // at zero and is read again when errors are evaluated.
            var totalLockedContainers = strategy.TagContainers.Sum(tag => tag.LockedProjectFacets.Count);
            this.GenerationSummaryInformation = new GenerateSummary()
            {
                Skipped = totalLockedContainers,
                Successful = 0,
                Failed = 0
            };

            #region Performance issue in Supervision build for 60k I/O.
            var sWatch = new Stopwatch();
            sWatch.Start();
            #endregion

            // This runs before the IO device check and before any page or cluster is generated.
            VjcObjectModelHelper.CheckClustersExceedingMaxLimit(strategy.Clusters, this, "Generate");

            //Check if project has atleast one IODevice configured
            var unconfiguredContainers = VjcObjectModelHelper.CheckProjectIoDeviceConfiguration(this,false,strategy);
            // Any non-empty list of unconfigured container names aborts with GenerationException,
            // before pages or clusters are generated.
            if (!string.IsNullOrEmpty(unconfiguredContainers))
            {
                throw new GenerationException(string.Format(CultureInfo.InvariantCulture, "No IODevice('s) configured for the following tag Container('s): '{0}'.", unconfiguredContainers));
            }

            // Only whole-project generation reads the marker file. ClearEquipmentData does nothing
            // unless that flag came back true.
            if (strategy.IsProjectGeneration)
            {
                RegenerateEquipmentHierarchy = this.Generated.ContainFile("MarkForEquipRegenerate");
                ClearEquipmentData();
            }

			// One VjcBulkUpdate collects output from the pages and every strategy cluster;
			// ApplyChanges is called once, after all of them have generated.
			var generationResult = new VjcBulkUpdate(false, this, false);
			var pageCollection = new Pages() { TargetKey = this.Key };
			pageCollection.Generate(generationResult, isOnlyGenerate, strategy);

			foreach (var cluster in strategy.Clusters)
			{
				cluster.Generate(generationResult, strategy);
			}
			generationResult.ApplyChanges();
            NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Collecting the Generation Information");
            // The outer negation reduces to: any page has locked facets, or totalLockedContainers
            // is above zero. Either of those sets CompletedWithWarnings. So does any validation
            // result that has warnings but no errors, or a non-empty TagStartDigitWarningMessage.
            if (!(strategy.Pages.Any(x => x.LockedProjectFacets.Any()) == false && totalLockedContainers <= 0) || (generationResult.GenerationResult.ValidationResults.Any() && generationResult.GenerationResult.ValidationResults.Any(v => (v.ValidationWarningMessages.Any() && !v.ValidationErrorMessages.Any()) || !string.IsNullOrEmpty(v.TagStartDigitWarningMessage))))
            {
				generationResult.GenerationResult.CompletedWithWarnings = true;
            }

            // If any validation result has errors, the audit is marked Failed. With Successful
            // above zero it first reports "Completed with errors" and sets CompletedWithErrors; at
            // zero it reports "Not successful" and leaves that flag unset.
            if (generationResult.GenerationResult.ValidationResults.Any() && generationResult.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
            {
                if (this.GenerationSummaryInformation.Successful > 0)
                {
                    SvcExecutionContext.Current.AuditProvider.Progress("Completed with errors");
				    generationResult.GenerationResult.CompletedWithErrors = true;
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                }

                SvcExecutionContext.Current.AuditProvider.Failed();
            }
            #region Performance issue in Supervision build for 60k I/O.
            sWatch.Stop();
            PlatformServiceHub.Instance.Logger.Info("VJC project Generation took" + sWatch.Elapsed.TotalSeconds.ToString() + "Seconds ");
            #endregion
            NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Collecting the Generation Information completed");
            // The marker is removed only when generation gets this far, so an exception earlier
            // leaves it for the next project generation.
            if (strategy.IsProjectGeneration && this.Generated.ContainFile("MarkForEquipRegenerate"))
            {
                this.Generated.RemoveFile("MarkForEquipRegenerate");
                RegenerateEquipmentHierarchy = false;
            }
            // SetProjectStatus runs after the marker handling, as the last step before returning.
            this.SetProjectStatus();
            NotificationHelper.SendNotification("Generate", this.EntityFullPath, "Updating the project status");
            return generationResult.GenerationResult;
		}

        /// <summary>
        /// Gets the validity status of the containers and pages of the project.
        /// </summary>
        public override ValidityStatusType HasWarningOrError()
        {
            // Tag containers from all clusters and all pages are checked together, and Error wins
            // over Warning. One page with a warning and one tag container with an error give
            // Error; with neither, the result is None.
            var validityStatus = ValidityStatusType.None;
            IList<TagContainer> tagContainers = new List<TagContainer>();

            foreach (Cluster cluster in this.clusters)
            {
                tagContainers.AddRange(cluster.Tags);
            }

            if (tagContainers.Any(p => p.ValidityStatus == ValidityStatusType.Error) || this.pages.Any(p => p.ValidityStatus == ValidityStatusType.Error))
            {
                validityStatus = ValidityStatusType.Error;
            }
            else if (tagContainers.Any(p => p.ValidityStatus == ValidityStatusType.Warning) || this.pages.Any(p => p.ValidityStatus == ValidityStatusType.Warning))
            {
                validityStatus = ValidityStatusType.Warning;
            }

            return validityStatus;
        }

        /// <summary>
        /// Function for clearing Equipment Data for Project.
        /// </summary>
        private void ClearEquipmentData()
        {
            // Each cluster gets a new empty ClusterEquipHierarchyData, which is saved with
            // SaveEquipData. Then the rows of six generated DBF tables are deleted.
            if (RegenerateEquipmentHierarchy)
            {
                foreach (Cluster cluster in this.clusters)
                {
                    cluster.EquipHierarchyData = new ClusterEquipHierarchyData();
                    VjcBulkUpdate.SaveEquipData(cluster);
                }

                ClearTableInformation("almsrv");
                ClearTableInformation("trnsrv");
                ClearTableInformation("repsrv");
                ClearTableInformation("CLUSTER");
                ClearTableInformation("scanner");
                ClearTableInformation("EQUIP");
            }
        }

        /// <summary>
        /// Function for removing data from schema DBF.
        /// </summary>
        /// <param name="tableName"> Table Name. </param>
        private void ClearTableInformation(string tableName)
        {
            // The directory comes from the file registered in Generated, and the full path is
            // rebuilt from it. After the rows are deleted, the emptied file is handed back to
            // Generated with AddFile under the same name.
            var path = this.Generated.GetFile(tableName + ".DBF").DirectoryName;
            var dbfFile = Path.Combine(path, tableName + ".DBF");
            using (var dbfReader = new SupervisionDbf(path))
            {
                dbfReader.DeleteAllRows(dbfFile);
            }

            this.Generated.AddFile(tableName + ".DBF", dbfFile);
        }

        /// <summary>
        /// Only the IsAutoAssignment flag is set here; nothing is passed further up from this
        /// method.
        /// </summary>
        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
            this.IsAutoAssignment = IsAutoAssignment;
        }

        #endregion

        #region MultiContainerGenerate
        /// <summary>
        /// Generates only the given containers, which are split by type. Clusters are the distinct
        /// parents of the tag containers, so pages or events alone give no clusters.
        /// IsProjectGeneration is false, so the equipment marker logic is skipped. isOnlyGenerate
        /// is always true, so Generated, the project and every given container are locked.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "<Pending>")]
        public GenerationResult GenerateContainers(IList<Container> containers, bool autoGenerate = false)
        {
            NotificationHelper.SendNotification("Generate", string.Format(CultureInfo.InvariantCulture, "Multiple {0}s", "Container"), string.Format(CultureInfo.InvariantCulture, "Starting container generation..."), "Container");

            var strategy = new VjcProjectGenerationStrategy
            {
                Pages = containers.OfType<Page>().ToList(),
                TagContainers = containers.OfType<TagContainer>().ToList(),
                Clusters = containers.OfType<TagContainer>().Select(a => a.Parent).Distinct().ToList(),
                ServerEvents = containers.OfType<ServerEvents>().ToList(),
                ClientEvents = containers.OfType<ClientEvents>().ToList(),
                EntitiesToLock = new Entity[] { this.Generated, this }.Concat<Entity>(containers).ToArray(),
                IsProjectGeneration = false
            };

            return this.Generate(strategy, true);
        }

        #endregion

        #region IRefine
        /// <summary>
        /// Refinement is never refused by this check.
        /// </summary>
        public bool CanRefine(out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }

        #region Dependency Collection

        /// <summary>
        /// Opens the content's project.ctz in the ImportedOrExported state and returns its include
        /// entries as a list.
        /// </summary>
        public static List<string> GetDependentIncludes(Content content)
        {
            FileInfo projectCtzFile = content.GetFile("project.ctz");
            ToolsVjcProject currentProject = new ToolsVjcProject(projectCtzFile.FullName, ToolsProjectState.ImportedOrExported);
            return currentProject.GetIncludeEntries().ToList();
        }
        #endregion

        /// <summary>
        /// Always reports success with a value of true, without inspecting any content.
        /// </summary>
        public Result IsRefineContentModified()
        {
            return new ResultValue<bool>() { Result = true, IsSuccess = true };
        }

        /// <summary>
        /// Locks the project and then each page in the current frame scope, with the project
        /// identifier as owner and the given purpose.
        /// </summary>
        public void AcquireViewLock(string purpose)
        {
            this.LockForModificationWithinFrameScope(this.Identifier, purpose);

            this.pages.ForEach(p => p.LockForModificationWithinFrameScope(this.Identifier, purpose));
        }

        /// <summary>
        /// Saves the refining projects.
        /// </summary>
        /// <returns> Returns true or false. </returns>
        public Result SaveRefinement()
        {
            //Obtain project lock to make sure saving project cannot be done by multiple user in parallel.
            this.Generated.LockForModification(this.Identifier);
            // Generated is locked first, then the save is recorded. RaiseExceptionOnError is
            // false, so a failed SaveProject comes back as a result instead of throwing. On
            // success, the sub-record is written, the record is completed and incremental build is
            // disabled.
            using (TransactionRecord dr = RefineNotifier.RecordSave(this.EntityFullPath, this.EntityType))
            {
                //Stamps the date and time of the last refinement.
                this.LastRefined = DateTime.Now;

                var slot = VjcToolConnector.GetExisting(true, false);
                slot.RaiseExceptionOnError = false;
                var saveProjectCommand = new SaveProject { Content = this.Generated };
                var result = slot.Execute(saveProjectCommand);

                if (result.HasSucceeded)
                {
                    RefineNotifier.SaveSubRecord(this);
                    dr.Complete = true;
                    this.DisableIncrementalBuild();
                    return new Result { IsSuccess = true };
                }

                // On failure, raising errors is switched back on for the slot. SaveRefineException
                // is thrown, and the transaction record is disposed with Complete unset.
                slot.RaiseExceptionOnError = true;
                throw new SaveRefineException(string.Format(CultureInfo.InvariantCulture, "{0} {1}{2}{3}{4}", "The Supervision Participant project has been deleted.", "The Participant window will now be closed.", "\n", "\n", "Changes that you have made since last time you saved the Participant project are lost."));
            }
        }

        /// <summary>
        /// Function to start Refining.
        /// </summary>
        /// <returns> true or false. </returns>
        public Result StartRefinement()
        {
            // The caller's login id becomes the lock purpose for the project and all of its pages.
            this.AcquireViewLock(SvcExecutionContext.Current.Info.Session.User.LoginId);

            using (TransactionRecord dr = RefineNotifier.RecordOpen("Refine", this.EntityFullPath, this.EntityType))
            {
                var slot = VjcToolConnector.TryGetNewSlot(true, false, false);

                // When page containers are pending, a client feedback request is sent before the
                // project is prepared and handed to the tool.
                if (this.PagePendingContainers.Any())
                {
                    var feedbackRequest = new PendingContainerImportFeedback(this) { IsSupervisionParticipants = true };
                    SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackRequest);
                }

                VjcProjectHelper.ProjectBeforeRefinement(this);

                var sessionId = SvcExecutionContext.Current.Info.Session.SessionId;
                IClientSession clientSession = PlatformServiceHub.Instance.SessionManager.ActiveSessions.FirstOrDefault(c => c.SessionId == sessionId);

                // IsProjectUpgradeRequired is true only when the client session holds data under
                // "AddLocalInclude". Each include is converted with ToIncludeInfo(false).
                var refineProject = new RefineProject
                {
                    Content = this.Generated,
                    ProjectName = this.Identifier,
                    IsProjectUpgradeRequired = clientSession.ReadData("AddLocalInclude") != null,
                    Includes = this.Includes.Select(inc => inc.ToIncludeInfo(false)).ToList(),
                };

                slot.Execute(refineProject);

                // After the tool receives the project, the session data keyed by the project
                // identifier and the "AddLocalInclude" flag are removed. The next refinement
                // therefore does not request an upgrade unless that flag is set again.
                clientSession.RemoveData(this.Identifier);

                if (clientSession.ReadData("AddLocalInclude") != null)
                {
                    clientSession.RemoveData("AddLocalInclude");
                }

                RefineNotifier.OpenSubRecord(this, "Refine");
                dr.Complete = true;
                // The result carries the slot's CurrentDisplay message back to the caller.
                return new ResultObject<DisplayInfoMessage> { IsSuccess = true, Result = slot.CurrentDisplay };
            }
        }

        /// <summary>
        /// Function to Stop Refining.
        /// </summary>
        /// <returns> true or false. </returns>
        public Result StopRefinement()
        {
            // Closing only records the close and its sub-record; no command is sent to a tool slot
            // here.
            using (TransactionRecord dr = RefineNotifier.RecordClose(this.EntityFullPath, this.EntityType))
            {
                RefineNotifier.CloseSubRecord(this);
                dr.Complete = true;
                return new Result { IsSuccess = true };
            }
        }

        #endregion IRefine
    }
}
