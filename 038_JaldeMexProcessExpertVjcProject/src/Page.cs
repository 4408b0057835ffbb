using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.Objects.DataClasses;
using System.Data.Objects;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Generators;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Feedback;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Vjc.Project.Events;
using JaldeMex.ProcessExpert.Project.Interfaces;
using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
using Genie = JaldeMex.ProcessExpert.Vjc.Templatization.Genie;
using Point = System.Windows.Point;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// A domain entity representing the Page element of a project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class Page : Container, IVjcEvict, IDeletable<Page>, Vjc.Project.Source.Interfaces.IMultiRefinable
    {
        /// <summary>
        /// Flag to indicate if the page is being initialized.
        /// This will be false while the page is being read from the database.
        /// The flag is reset to true shortly afterwards - this is to ensure the internal
        /// validation of identifiers is not activated upon read as this would cause file
        /// I/O failures, as the page assets do not exist in the file system.
        /// </summary>
        private bool initializing = false;
        //BR 9.3406: Reviewing Validation of Supervision Projects
        /// <summary>
        /// Variable to hold all the generated facet for the current cluster
        /// </summary>
        private List<ProjectFacet> _totalFacets = null;
        /// <summary>
        /// Name of the general purpose library include project
        /// </summary>
        private readonly string _gpl = "GeneralPurposeLibrary";
        /// <summary>
        /// Name of the general purpose workspace include project
        /// </summary>
        private readonly string _gpws = "GeneralPurposeWorkspace";

        /// <summary>
        /// Initializes a new instance of the Page class.
        /// </summary>
        /// <param name="identifier">the unique identifier of this Page</param>
        public Page(string identifier)
        {
            // mark this object as initializing - ensures any internal actions involving identifier
            // values are by-passed.
            this.initializing = true;

            // set page identifier
            this.Identifier = identifier;

            // identification is completed.
            this.initializing = false;

            // set ProgressState value as completed since page does not contain any constituents
            this.ProgressState = Enum.GetName(typeof(ContainerProgressState), ContainerProgressState.Completed);
        }

        /// <summary>
        /// Gets the VjcProject of which this Page is a member
        /// </summary>
        public VjcProject Parent
        {
            get
            {
                return (VjcProject)ParentProject;
            }
        }

        [Persistent]
        public LocalProjectContent IncludeParentProject
        {
            get
            {
                return (LocalProjectContent)this.includeParentProjectReference;
            }
            set
            {
                if (this.includeParentProjectReference != value)
                {
                    LocalProjectContent oldValue = (LocalProjectContent)this.includeParentProjectReference;
                    this.includeParentProjectReference = value;
                    this.OnModified("IncludeParentProject", value, oldValue);
                }
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        [Persistent]
        private Reference<LocalProjectContent> includeParentProjectReference;
        
        /// <summary>
        /// Gets the content of this Page
        /// </summary>
        internal LocalProjectContent Content
        {
            get
            {
                // A page that belongs to an include project stores its files there; otherwise it
                // uses the parent project's generated content.
                if (this.IncludeParentProject != null)
                    return this.IncludeParentProject;
                return this.Parent.Generated;
            }
        }

        /// <summary>
        /// Gets the full path using the backslash '\' delimiter for its parent folders
        /// </summary>
        public override string ParentFullPath
        {
            get
            {
                return this.ParentProject.Identifier + "\\" + "Pages";
            }
        }

        /// <summary>
        /// Gets the entity type of this Page
        /// </summary>
        public override string EntityType
        {
            get
            {
                return "Page";
            }
        }

        #region IDeletable<Page> Members
        /// <summary>
        /// Gets the Deletor for page
        /// </summary>
        /// <returns>Parent project</returns>
        public IDeletor<Page> GetDeletor()
        {
            return this.Parent;
        }

        /// <summary>
        /// Confirmation message
        /// </summary>
        /// <returns>confimation message</returns>
        public string ConfirmationMessage()
        {
            return string.Empty;
        }
        #endregion

        #region IVjcEvict Members
        /// <summary>
        /// Evicts the page, removing its projectfacets and content
        /// </summary>
        //BR 9.3389: Full load of Supervision Projects
        public void Evict(VjcBulkUpdate updates)
        {
            // The deletion lock is taken before anything is removed, so the page cannot be deleted
            // while its content is being updated.
            AcquirePageDeleteLock();

            // Facet cleanup and file removal are skipped on a full delete; for a full load the
            // page files must stay in place.
            if (!updates.FullDelete)
            {
                //Updating the cluster map
                foreach (ProjectFacet pf in this.ProjectFacets)
                {
                    // Cluster equipment and equipment parameter records that refer to this facet
                    // are queued for deletion before the facet itself is evicted.
                    UpdateClusterMapForGenieEquipment(updates, pf);
                    UpdateClusterMapForGenieEquipmentParameters(updates, pf);
                    pf.Instance?.Unload();
                    pf.Evict();
                }
            }
            base.Evict();
            //this is done to ensure that the page files are not deleted in case of FullLoad
            if (!updates.FullDelete)
            {
                RemovePageFiles();
            }
            // Any import container still waiting for this page is locked and removed, so it cannot
            // re-create the page.
            PagePendingContainer container = this.Parent.GetPagePendingContainer(this.Key);
            if (container != null)
            {
                container.LockForDeletion(Identifier);
                VjcProjectHelper.RemovePendingContainer(this.Parent, container);
            }

            NotificationHelper.SendNotification("Delete", EntityFullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), EntityType);
        }
        private void UpdateClusterMapForGenieEquipment(VjcBulkUpdate updates, ProjectFacet projectFacet)
        {
             //BR 9.3403: Archive handling from VJC.Import and Project to VJC.Connector.

            Dictionary<string, EquipmentElementInformation> dictionary = VjcProjectHelper.GetEquipmentInformationFromAllClusters(updates, this.Parent);
            // The cast assumes every facet of a page is a SupervisionProjectFacet; any other type
            // would give a null reference here.
            EquipmentGenerationType equipmentGenerationType = ((projectFacet as SupervisionProjectFacet).EquipmentGenerationType);
            // Explicitly generated equipment is keyed by the instance key; every other generation
            // type is keyed by the project facet key.
            long key = equipmentGenerationType == EquipmentGenerationType.Explicit ? projectFacet.InstanceKey : projectFacet.Key;
            if (dictionary.ContainsKey(key.ToString()))
            {
                List<KeyValuePair<string, EquipmentElementInformation>> cluster =
                    dictionary.Where(x => x.Key == key.ToString()).ToList();
                foreach (var genieEntry in cluster)
                {
                    Cluster clusternew =
                        Parent.Clusters.FirstOrDefault(x => x.Key == genieEntry.Value.ClusterKey);
                    // Duplicate equipment is removed only when the cluster exists and the
                    // generator allows the record to be deleted.
                    if (clusternew != null &&
                        EquipmentElementGenerator.CanDeleteEquipRecord(true, projectFacet as GenieProjectFacet, updates,
                            equipmentGenerationType, false, clusternew, true))
                        EquipmentElementGenerator.VerifyAndDeleteDuplicateEquipment(clusternew, updates,
                            key.ToString());

                }

            }
        }
        private void UpdateClusterMapForGenieEquipmentParameters(VjcBulkUpdate updates, ProjectFacet projectFacet)
        {
            Dictionary<string, List<EquipmentParameters>> dictionary = VjcProjectHelper.GetEquipmentParameterInformationFromAllClusters(updates, this.Parent);
            UpdateTable equipmentParameterTable = VjcProjectHelper.GetEquipmentParameterTable(updates);
            if (dictionary.ContainsKey(projectFacet.Key.ToString()))
            {
                List<EquipmentParameters> equipmentParametersList =
                    dictionary[projectFacet.Key.ToString()];
                foreach (EquipmentParameters genieEquipmentParameterEntry in equipmentParametersList)
                {
                    Cluster clusterNew =
                        Parent.Clusters.FirstOrDefault(x => x.Identifier == genieEquipmentParameterEntry.ClusterName);
                    if (clusterNew != null)
                    {
                        if (EquipmentParameterGeneratorHelper.CanDeleteEquipmentParameters(
                            genieEquipmentParameterEntry.EquipmentName, clusterNew,
                            genieEquipmentParameterEntry.Name))
                            equipmentParameterTable.DeleteRecords.Add(new DbfKeyCollection
                            {
                                genieEquipmentParameterEntry.Name,
                                genieEquipmentParameterEntry.IsDefaultCluster
                                    ? string.Empty
                                    : clusterNew.Identifier,
                                genieEquipmentParameterEntry.EquipmentName
                            });
                        //while updating just add param info to clusters map
                       EquipmentParameterGeneratorHelper
                            .UpdateClusterMapWithEquipmentParameterInfo(clusterNew,
                                projectFacet, genieEquipmentParameterEntry, null);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Reorders project facets. Does nothing for pages.
        /// </summary>
        protected override void ReorderProjectFacets()
        {
           //do nothing
        }

        protected override bool IsNewCandidate(InstanceFacet instanceFacet)
        {
            // Invalid instances are never offered for assignment.
            if (!instanceFacet.Instance.IsValid) return false;

            // Only Genie templates that are not already assigned to one of this page's facets are
            // new candidates.
            return instanceFacet.Template is Templatization.Genie && this.ProjectFacets.All(pf => pf.InstanceFacet != instanceFacet);
        }

        /// <summary>
        ///  Creates any default equipment (or other stuff) for this page if necessary. 
        ///  <param name = "newlyAssignedProjectFacets">recently assigned projectfacets of the page</param>
        /// </summary>
        protected override void CreateDefaultServices(IList<ProjectFacet> newlyAssignedProjectFacets)
        {
            //do nothing
        }

        public override bool IsContainerValid()
        {
            // A page never reports itself as a valid container.
            return false;
        }

        //BR 7.2717: Prevent generating pages to fail because of special characters in page description e.g. &, \\, /, : etc.
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Checks run in this order: empty, invalid file name characters, duplicate name,
            // special characters. The files are renamed only after every check has passed.
            if (string.IsNullOrEmpty(value))
            {
                NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture,
                    "{0} ({1}) is  not updated - {2}", "Identifier", value, "Identifier cannot be empty."));
                throw new Core.Exceptions.IdentifierNotValidException(this, "Identifier cannot be empty.");
            }
            // The page name becomes a file name, so characters that are invalid in file names are
            // rejected first.
            if (!IsValidIdentifier(value))
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Page name contains invalid characters");
                    throw new Core.Exceptions.IdentifierNotValidException(this, message);
            }
            // The uniqueness check is skipped while the page has no parent project.
            if (this.Parent != null && !IsContainerIdentifierUnique(this.Parent, value))
            {
                string message = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.",
                   value, this.Parent.Identifier);

                NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture,
                    "{0} ({1}) is  not updated - {2}", "Identifier", value, message));

                    throw new Core.Exceptions.IdentifierNotValidException(this, message);
            }
            if (ContainsSpecialCharacter(value))
                {
                NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture,
                    "{0} ({1}) is  not updated - {2}", "Identifier", value, "Special characters except '_' are not allowed."));
                throw new Core.Exceptions.IdentifierNotValidException(this, string.Format(
                        CultureInfo.InvariantCulture, "Only following special characters are allowed:{0}" + "- Underscore ( _ ){1}" +
                        "- Exclamation mark (!) as the first character", Environment.NewLine, Environment.NewLine));
            }
            // While the page is initializing, the name is only set and the files are not renamed.
            if (!this.initializing)
            {
                RenamePageFiles(value);
            }
        }



        /// <summary>
        /// Build Incremental Data for Page 
        /// </summary>
        /// <param name="buildData">Incremental Build Data</param>
        /// <param name="isPageDeleted">Is true if Page is deleted</param>
        /// <param name="pageName">Page Name</param>
        public void UpdateBuildData(IncrementalBuildData buildData, bool isPageDeleted, string pageName)
        {
            if (buildData != null)
            {
                buildData.AddModifiedDeletedPages(this.Key, pageName, !isPageDeleted);
            }
        }


        /// <summary>
        /// Determines if the specified identifier is unique within the container.
        /// </summary>
        /// <param name="project">Specified project</param>
        /// <param name="identifier">the specified identifier to check for uniqueness.</param>
        /// <returns>true if is unique within scope; otherwise false.</returns>
        private bool IsContainerIdentifierUnique(VjcProject project, string identifier)
        {
            // A case-only rename of the same page is treated as unique, so a page does not collide
            // with itself.
            if (identifier.Equals(this.Identifier, StringComparison.OrdinalIgnoreCase) == true)
                return true;

            // The database lookup compares against the stored pages of this project only.
            return !SvcExecutionContext.Current.DataProvider.Any<Page>("Identifier = ? AND ParentProject = ?", identifier, project);
        }


        //BR 7.2717: Prevent generating pages to fail because of special characters in page description e.g. &, \\, /, : etc.
        /// <summary>
        /// Determines whether the specified identifier is valid.
        /// </summary>
        /// <param name="identifier">The identifier to validate.</param>
        /// <returns>
        ///   <c>true</c> if the is specified identifier is valid; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsValidIdentifier(string identifier)
        {
            return identifier.IndexOfAny(Path.GetInvalidFileNameChars()) == -1;
        }


        /// <summary>
        /// Returns true when the name fails the allowed pattern.
        /// </summary>
        private static bool ContainsSpecialCharacter(string valueToCheck)
        {
            // \p{L}: any kind of letter from any language.
            // \p{Nd}: a digit zero through nine in any script except ideographic scripts
            // \s: whitespace character (space, tab, new page, new line and carriage return)
            Regex regex = new Regex(@"^!?[\p{L}\p{Nd}_\- \s]*$");
            return !regex.IsMatch(valueToCheck);
        }

        /// <summary>
        ///  Generates a supervision project.
        /// </summary>
        /// <returns>GenerationResult object</returns>
        public override GenerationResult Generate(bool isOnlyGenerate = true)
        {
            // The generated content, the page and the parent project are all locked before
            // generation, so no one edits them while it runs.
            new Entity[] { this.Parent.Generated }.LockForModification(this.Identifier);
            this.LockForModification(this.Identifier);
            this.Parent.LockForModification(this.Identifier);

            NotificationHelper.SendNotification("Generate", this.EntityFullPath,
              string.Format(CultureInfo.InvariantCulture, "Starting page generation..."), this.EntityType);

            //BR 9.3404: Selective Generation of Pages in SCADA Projects with Default behavior to Select All
            //if page already imported we need to update the refinemnet 
            bool isimport = this.Parent.CheckPagePendingContainer(this.Key);
            // A page that was already imported has its refinement updated first, so generation
            // works on the imported content.
            if (isimport == true)
                VjcProjectHelper.UpdatePageBeforeRefinment(this.Parent, this);

            VjcBulkUpdate update = new VjcBulkUpdate(false, this.Parent, false);
            ContainerEditSession.RegisterGenerationSession(Parent.Key);
            Generate(update);
            update.ApplyChanges();
            // Locked facets were skipped during generation, so the result is flagged as completed
            // with warnings.
            if (LockedProjectFacets.Any())
                update.GenerationResult.CompletedWithWarnings = true;
            if (update.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
                SvcExecutionContext.Current.AuditProvider.Failed("Not successful");

            // The cluster cache is cleared so the next generation builds the equipment folder maps
            // again.
            update.LoadedClusterList.Clear();
            // update the parent status of each subproject and of the parent project
            Parent.SetProjectStatus();
            return update.GenerationResult;
        }

        #region IRefinable Members

        /// <summary>
        /// Determines if the Page is allowed to be refined.
        /// </summary>
        /// <param name="cannotReason">if false, a reason why, otherwise an empty string.</param>
        /// <returns>true if allowed; otherwise false.</returns>
        public bool CanRefine(out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns true if the refined content has been modified after opening the editor session.
        /// </summary>
        /// <returns>Result object if a problem occurs.</returns>
        public Result IsRefineContentModified()
        {
            // Always reports the content as modified.
            return new ResultValue<bool>() { Result = true, IsSuccess = true };
        }

        /// <summary>
        /// Acquires the viewing lock for this page within the frame scope.
        /// </summary>
        /// <param name="purpose">The purpose of the lock.</param>
        public void AcquireViewLock(string purpose)
        {
            LockingExtension.LockForModificationWithinFrameScope(this, this.Identifier, purpose);
        }

        //BR 9.3515: Page content should not be updated even when save option is cancelled
        /// <summary>
        /// Saves the data for the page
        /// BR 9.3577: Projects can be saved if they are too large
        /// </summary>
        /// <param name="pageEditSession">the open refinement session</param>
        /// <param name="isSaveWarningRequired">flag which indicates if pageoperation should wait for response.</param>
        /// <param name="isForceSave">flag which indicates if pageoperation should be forcefully saved.</param>
        /// <returns>Result to indicate the success state and content modified state.</returns>
        public Result SaveRefinement(PageEditSession pageEditSession, bool isSaveWarningRequired, bool isForceSave = false)
        {
            Result result = null;
            // With no edits and no forced save, the method returns success without asking the user
            // anything.
            if (!pageEditSession.IsModified() && isForceSave == false)
            {
                //If there are no modifications made by the user
                //need not display   a warning message to the user
                result = new GenerationResult() { IsSuccess = true };
            }
            else
            {
                if (isSaveWarningRequired)
                {
                    //Display a warning message before saving the changes
                    var feedback = new SavePageFeedback(this)
                    {
                        Key = this.Key,
                        Identifier = this.Identifier,
                        IsProjectToBeDivided = false
                    };

                    var reply = (SavePageFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback);
                    // If the user declines, the result is still a success; only cancelling adds
                    // the "OperationCancelled" reason. In both cases nothing is saved.
                    if (reply.IsConfirmed == false)
                    {
                        if (reply.IsCanceled)
                        {
                            result = new GenerationResult() { IsSuccess = true, ReasonForFailure = "OperationCancelled" };
                        }
                        else
                        {
                            result = new GenerationResult() { IsSuccess = true };
                        }
                    }
                }
            }

            // A null result means the save should go ahead. A project that is too large still
            // requires confirmation before it is divided.
            if (result == null)
            {
                //BR 9.3577: Projects can be saved if they are too large
                if(PageEditSession.IsProjectToBeDivided(this.Content))
                {
                    //Display a divide project message to the user before saving the page.
                    var feedback = new SavePageFeedback(this)
                    {
                        Key = this.Key,
                        Identifier = this.Identifier,
                        IsProjectToBeDivided = true
                    };

                    var reply = (SavePageFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback);
                    if (reply.IsConfirmed == false)
                    {
                        if (reply.IsCanceled)
                        {
                            result = new GenerationResult() { IsSuccess = true, ReasonForFailure = "OperationCancelled" };
                        }
                        else
                        {
                            result = new GenerationResult() { IsSuccess = true };
                        }
                    }
                }

                // Saving happens only when none of the prompts produced a result.
                if (result == null)
                {
                    result = InnerSaveRefinement(pageEditSession);
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the data for the page
        /// </summary>
        /// <returns>Result to indicate the success state and content modified state.</returns>
        public Result SaveRefinement()
        {
            return InnerSaveRefinement();
        }

        //Inner Save Refinement
        private Result InnerSaveRefinement(PageEditSession editSession = null)
        {
            //BR 9.3400: Adding alias support from representation to SCADA engineering tool
            IncrementalBuildData buildData = new IncrementalBuildData();
            //Fix: Entity pages should be always saved irrespective of the modified 
            //state, as we have a FM called from save page
            NotificationHelper.SendNotification("Generate", this.EntityFullPath,
               string.Format(CultureInfo.InvariantCulture, "Save Page Operation"));

            Parent.LockForModification(this.Identifier);

            using (TransactionRecord record = RefineNotifier.RecordSave(this.EntityFullPath, EntityType))
            {
                //BR 9.3564: Expected errorMessage while refining the page
                if (editSession == null)
                {
                    //BR 9.3521: Failure to expand collapsed loops is not handled.
                    //If the selected page is closed, a new session will be opened.
                    ToolSlotManager.ToolSlot toolslot = VjcToolConnector.GetWithClientScope();
                    // Without a passed session, the session is found by matching the page
                    // identifier in the current client's tool slot. If none matches, editSession
                    // stays null and Save fails.
                    List<PageEditSession> sessions = toolslot.GetSessionData<List<PageEditSession>>("PageEditSession");
                    //BR9.3577: Projects can be saved if they are too large.
                    editSession = sessions.Where(p => p.Identifier.Equals(this.Identifier)).FirstOrDefault();
                }

                //BR9.3813: aVEVA Objects Concurrent generation
                VjcBulkUpdate update = new VjcBulkUpdate(false, this.Parent, false);
                //BR9.3813: aVEVA Objects Concurrent generation
                update.IsPageSave = true;

                ValidationResult result = new ValidationResult();
                editSession.Save(Content, buildData, this, update, result);

                NotificationHelper.SendNotification("Save", this.EntityFullPath, "Updating the CR");

                if (this.ParentProject.SkippedAssignment)
                {
                    record.CompleteWithWarnings = true;
                }
                update.GenerationResult.IsSuccess = true;
                // If validation produced errors, the changes are not applied and the save record
                // is not marked complete.
                if (result.ValidationErrorMessages.Count > 0)
                {
                    update.GenerationResult.IsSuccess = false;
                }
                else
                {
                    //BR 9.3389: Full load of Supervision Projects
                    
                    update.PagesUpdateInfo.PageUpdateObjects.Clear();
                    //BR 9.3813: aVEVA Objects Concurrent generation
                    update.ApplyChanges();
                    //BR 9.3563: The GenerateIfRequired should be completed before the Save Page Finish
                    RefineNotifier.SaveSubRecord(this);
                    // LastRefinedTime uses local time.
                    this.Parent.LastRefinedTime = DateTime.Now;
                    record.Complete = true;
                    this.Parent.UpdateExecutables(buildData);
                    update.GenerationResult.IsSuccess = true;
                }
                //BR 9.3813: aVEVA Objects Concurrent generation
                NotificationHelper.SendNotification("Save", this.EntityFullPath, "Updating the CR completed");
                return update.GenerationResult;
            }
        }

        /// <summary>
        /// Starts a edit session for the page instance.
        /// </summary>
        /// <returns>Result object to signify success or failure with reason.</returns>
        public Result StartRefinement()
        {
            // The view lock is owned by the login ID of the current user.
            AcquireViewLock(SvcExecutionContext.Current.Info.Session.User.LoginId);

            try
            {
                //BR 9.3528: Allow maximum of 4 Scada tool client instances per logged in user.
                using (TransactionRecord record = RefineNotifier.RecordOpen("Edit Page", this.EntityFullPath, EntityType))
                {
                    // Pending imported content is applied before the editor opens, so the user
                    // edits the latest page.
                    if (this.Parent.CheckPagePendingContainer(this.Key))
                    {
                        //BR 7.2802: Update page without regeneration dialog
                        PendingContainerImportFeedback feedback1
                            =  new PendingContainerImportFeedback(this);
                        feedback1.IsSupervisionParticipants = true;
                        SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedback1);
                        UpdateRefinement();
                    }

                    // start platform refine lock and return
                    ContainerEditSession.RegisterRefinementSession(Parent.Key);
                    ToolSlotManager.ToolSlot toolslot = VjcToolConnector.GetWithClientScope();

                    //Fix BR 9.3473: Added a check for multi User
                    //Need to Open only one window per Page at a time
                    CheckIfEditingAllowed();

                    PageEditSession pageEditSession = new PageEditSession(this, toolslot);

                    List<PageEditSession> sessions;

                    Type sessionType;
                    if (toolslot.SessionDataExists("PageEditSession", out sessionType))
                    {
                        sessions = toolslot.GetSessionData<List<PageEditSession>>("PageEditSession");
                    }
                    else
                    {
                        sessions = new List<PageEditSession>();
                    }

                    sessions.Add(pageEditSession);

                    // The list is stored again, so a list created just above is registered in the
                    // tool slot.
                    toolslot.AddSessionData<List<PageEditSession>>("PageEditSession", sessions);

                    //Collecting the notification at Page level
                    RefineNotifier.OpenSubRecord(this, "Edit Page");
                    //Separate open and close record from subrecord close
                    record.Complete = true;

                    // The display info comes from the first session in the slot's list, which is
                    // not necessarily the one just opened.
                    var s = sessions.First();
                    return new ResultObject<VmEssentials.Info.DisplayInfoMessage>() { IsSuccess = true, Result = s.DisplayInfo };
                }
            }
            catch (ConcurrentUsageException ex)
            {
                // A concurrent usage error is rethrown without releasing the lock, because that
                // lock belongs to another editor. Note that "throw ex" resets the stack trace.
                throw ex;
            }
            catch
            {
                // On any other failure the frame lock taken above is released before the exception
                // is rethrown.
                this.ReleaseModificationLock(LockScope.Frame);
                throw;
            }
        }


        private void CheckIfEditingAllowed()
        {
          //VJC Scalability : Check maximum no of refinements
          var sessions = GetPageEditSessions();
          string clientname = SvcExecutionContext.Current.Info.ClientMachineName;
          // A client machine that already has a session open on a different project has no free
          // slot.
          var toolslot = sessions.FirstOrDefault(s => s.EditingClientMachineName == clientname);
          if (toolslot != null)
          {
              if (toolslot.ParentKey != this.Parent.Key)
              {
                  string toolslotMessage = string.Format("All the available slots for {0} are in use. Please try again later.", "AVEVA Plant Scada 2020R2");
                  throw new ResourceException(string.Format(CultureInfo.InvariantCulture, "There is no free slot available because of one of the following reasons:\n{0}",
                      toolslotMessage));
              }
          }
          // A page that already has a session in this project causes a concurrent usage error that
          // carries the current lock holder.
          if (sessions.Any(a => a.PageKey == this.Key && a.ParentKey == this.Parent.Key))
          {
            var lockInfo = this.GetLockInfo(this.Identifier);


            throw new ConcurrentUsageException(lockInfo);
          }
       }

        private IEnumerable<PageEditSession> GetPageEditSessions()
        {
          //BR 9.3524: Custom external tool raises access violation error when two users tries to start a refinement work in Eng tool
            List<PageEditSession> list = new List<PageEditSession>();
            // Sessions are gathered from every tool slot, which covers every client and not only
            // this one.
            var toolSlots = VjcToolConnector.GetAllScadaToolSlots();

            foreach (var item in toolSlots)
            {
                Type sessionType;
                if (item.SessionDataExists("PageEditSession", out sessionType))
                {
                    List<PageEditSession> sessions = item.GetSessionData<List<PageEditSession>>("PageEditSession");
                    list.AddRange(sessions);
                }
            }
            return list;
        }

        /// <summary>
        /// Updates the pages of the pending page containers of the parent project.
        /// </summary>
        public void UpdateRefinement()
        {
            //Method changed for BR: 9.3528 - Allow maximum of 4 Scada tool client instances per logged in user.
            // check for pagependingcontainer and update

            if (Parent.PagePendingContainers.Any())
            {
                // Pending containers are locked under the project identifier before the pages are
                // updated.
                LockingExtension.LockForModification(Parent.PagePendingContainers, this.ParentProject.Identifier);

                VjcProjectHelper.UpdatePagesinCitect(this.Parent);

            }
        }

        /// <summary>
        /// Stops a edit session for the page instance.
        /// </summary>
        /// <returns></returns>
        public Result StopRefinement()
        {
            return ClosePageRefine();
        }


        private Result ClosePageRefine()
        {
            // The frame lock is released before the close record is written.
            this.ReleaseModificationLock(LockScope.Frame);
            using (TransactionRecord record = RefineNotifier.RecordClose(this.EntityFullPath, EntityType))
            {
                RefineNotifier.CloseSubRecord(this);
                record.Complete = true;
                return new Result() { IsSuccess = true };
            }
        }

        /// <summary>
        /// BR 9.3604: App. Crash while using the Apply/discard changes option. - changed bool to open session for last page
        /// </summary>
        /// <returns></returns>
        public Result StopRefinement(PageEditSession pageEditSession, bool isLastPage)
        {
            // Only the last page closes its session differently.
            pageEditSession.Close(isLastPage);
            return ClosePageRefine();
        }


        /// <summary>
        /// Paste method for genie projects.
        /// </summary>
        /// <param name="genie">genie instance facet to be added.</param>
        /// <param name="point">point on the container where we have to add the genie.</param>
        public void PasteGenie(InstanceFacet genie, Point point)
        {
            ToolSlotManager.ToolSlot toolslot = VjcToolConnector.GetWithClientScope();
            List<PageEditSession> sessions = toolslot.GetSessionData<List<PageEditSession>>("PageEditSession");

            if (sessions.Any())
            {
                // The target is the session whose page the first session reports as active. If
                // there is none, the paste is refused.
                var currentPageSession = sessions.FirstOrDefault(a => a.Identifier == sessions.First().GetActivePage());
                if (currentPageSession == null)
                {
                    throw new InvalidOperationException("Cannot paste genie on this page. Please save the contents to the correct page before proceeding.");
                }
                currentPageSession.PasteGenie(genie, point);
            }
        }

        /// <summary>
        /// Interrogae the write info when we are paste the things in current sessions
        /// </summary>
        /// <returns></returns>
        public SelectionInfo InterrogateSelection()
        {
            ToolSlotManager.ToolSlot toolslot = VjcToolConnector.GetWithClientScope();
            List<PageEditSession> sessions = toolslot.GetSessionData<List<PageEditSession>>("PageEditSession");
            PageEditSession pageEditSession = sessions.Where(p => p.Identifier.Equals(this.Identifier)).FirstOrDefault();
            // If no session is open for this page, pageEditSession is null and this throws.
            return pageEditSession.InterrogateSelection();
        }
        #endregion

        /// <summary>
        /// Update method for Page Entity
        /// </summary>
        /// <param name="args">Update Args</param>
        public override void Update(Core.UpdateArgs args)
        {
            using (TransactionRecord record = new TransactionRecord("Update", this.EntityFullPath,
                            string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Page"), EntityType))
            {
                base.Update(args);
                record.Complete = true;
            }
        }


        /// <summary>
        /// Reacts on the changes in the description and call the update table and
        /// call the updateExecuataables of executable.
        /// </summary>
        /// <param name="propName">name of modified field</param>
        /// <param name="oldValue">old input Text</param>
        protected override void OnDescriptionChanged(string propName, string oldValue)
        {
            // Description changes are written to the "pages" table in the content that holds this
            // page. Records are keyed by NAME, and TITLE is set to the identifier.
            VjcBulkUpdate update = this.IncludeParentProject == null ? new VjcBulkUpdate(false, this.Parent.Generated, false) : new VjcBulkUpdate(false, this.IncludeParentProject, false);
            UpdateTable table = update.GetUpdateTable("pages");
            table.TableKey = "NAME";

            IDictionary<string, string> recordToWrite = new Dictionary<string, string>
                { { "NAME", this.Identifier }, { "TITLE", this.Identifier }, { "COMMENT", this.Description } };
            table.UpdateRecords.Add(recordToWrite);

            update.ApplyChanges();
            IncrementalBuildData buildData = BuildDataWithDefaultDbf();
            buildData.AddModifiedDeletedPages(this.Key, this.Identifier, true);
            this.Parent.UpdateExecutables(buildData);
        }

        public void Generate(VjcBulkUpdate updates)
        {
            // Validity starts at OK and is then lowered to ErrorFree when there are warnings, or
            // to Error when there are errors.
            this.ValidityStatus = Core.Enums.ValidityStatusType.OK;//move validity to certain state. Ending or Error Free depend on other methods
            // Locked facets are counted as skipped and are only reported; they are never
            // generated.
            GenerateSummary summary = new GenerateSummary() { Skipped = this.LockedProjectFacets.Count };
            ValidationResult validateresult = new ValidationResult(this.Identifier);
            bool generatedProjectFacetPresent = false;
            ContainerEditSession.RegisterGenerationSession(Parent.Key);

            if (LockedProjectFacets.Any())
            {
                foreach (var projectFacet in this.LockedProjectFacets)
                {
                    string projectFacetGenerationStateMessage = string.Format(CultureInfo.InvariantCulture, "The facet {0} ([{1}]) is skipped - locked for modification", projectFacet.Identifier, projectFacet.TemplateIdentifier);
                    NotificationHelper.SendNotification("Generate", this.ParentFullPath, projectFacetGenerationStateMessage, this.EntityType);
                    validateresult.AddWarningMessage(projectFacetGenerationStateMessage);
                    if (this.Parent.GenerationSummaryInformation != null)
                    {
                        //Differentiate between Skipped - Locked and Skipped - OutOfDate
                        this.Parent.GenerationSummaryInformation.AddResult(GenerateResult.Locked);
                    }
                }
            }
            //Added to evaluate the parameters after we generate the clusterinformation for the current page
            Dictionary<long, EquipmentHierarchyData> equipmentHierarchyMap = new Dictionary<long, EquipmentHierarchyData>();
            // Generation runs only if at least one unlocked facet can generate or has an
            // assignment to delete.
            if (UnlockedProjectFacets.Any(f => f.CanGenerate() || f.IsAssignmentToBeDeleted()))
            {
                // The cast assumes every unlocked facet is a GenieProjectFacet.
                IEnumerable<IGrouping<long, ProjectFacet>> groupedbycluster = UnlockedProjectFacets.GroupBy(x => ((GenieProjectFacet)x).ClusterKey);
                foreach (var cluster in groupedbycluster)
                {
                    foreach (GenieProjectFacet projectFacet in cluster)
                    {
                        Cluster clusterObj = null;
                        bool isDefaultCluster;
                        clusterObj = ClusterInfo(projectFacet, projectFacet.InstanceFacet, updates, out isDefaultCluster);

                        // Each cluster's equipment folder map is built once per update;
                        // LoadedClusterList records which clusters have been done.
                        bool clusterLoaded = updates.LoadedClusterList != null && updates.LoadedClusterList.Any(clust => clust.Key == clusterObj.Key);
                        //performance fix
                        if (clusterObj.EquipHierarchyData == null) updates.LoadEquipData(clusterObj);

                        if (!clusterLoaded)
                        {
                            _totalFacets = VjcProjectHelper.GetGeneratedFacetForCluster(clusterObj);
                            updates.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(updates, clusterObj, _totalFacets, true);
                            updates.LoadedClusterList.Add(clusterObj.Key, true);
                        }

                        var genresult = projectFacet.Generate(updates, validateresult, projectFacet, equipmentHierarchyMap, clusterObj, isDefaultCluster);
                        summary.AddResult(genresult);
                        if (this.Parent.GenerationSummaryInformation != null)
                        {
                            this.Parent.GenerationSummaryInformation.AddResult(genresult);
                        }
                        generatedProjectFacetPresent = true;
                    }
                }
            }


            //BR9.3526 VJC: The generated SCADA project information summary should be displayed by default.
            if (validateresult.ValidationErrorMessages.Count > 0 ||
                validateresult.ValidationWarningMessages.Count > 0 ||
                validateresult.InformationMessage.Count > 0 ||
                !string.IsNullOrEmpty(validateresult.TagStartDigitWarningMessage))
            {
                //Set validation result as ValidationResult will be checked if the validation has happened or not.
                updates.SetValidationResult(validateresult);
            }

            if (validateresult.ValidationWarningMessages.Count > 0 || !string.IsNullOrEmpty(validateresult.TagStartDigitWarningMessage))
            {
                this.ValidityStatus = Core.Enums.ValidityStatusType.ErrorFree;
            }
            // Errors are checked last, so Error wins over ErrorFree.
            if (validateresult.ValidationErrorMessages.Count > 0)
            {
                this.ValidityStatus = Core.Enums.ValidityStatusType.Error;
            }
            //Generate update the generation time!
            this.LastGenerated = DateTime.Now;
            validateresult.ProjectType = "Supervision Project:";
            validateresult.ProjectIdentifier = Parent.Identifier;

            if (generatedProjectFacetPresent)
            {
                //BR : 9.3393 - Fixed duplication of messages in GenerationSummary
                GenerateNotifier.SubRecord(this, summary);
            }
        }

        internal List<Content> UpdateProjectFacets(Dictionary<InstanceReference, IList<short>> genieFacets, IDictionary<InstanceReference, long> instanceDictionary, Dictionary<long, Dictionary<string, string>> instanceInfos, VjcBulkUpdate update, ValidationResult validateresult)
        {
            // A snapshot is taken because CreateFacet and CreateDeletedFacet add to ProjectFacets
            // during the loop.
            var projectFacets = this.ProjectFacets.ToArray();
            var newIncludes = this.Parent.Includes.ToList();

            var updatedProjectFacets = new List<long>();
            List<Content> updatedIncludes = new List<Content>();

            List<Instance> assigned = new List<Instance>();

            Cluster cluster = null;
            PageFacetInfo pageFacetInfo = new PageFacetInfo();
            foreach (KeyValuePair<InstanceReference, IList<short>> instanceGenie in genieFacets)
            {
                // find relevant instance (or create offline instance reference)
                InstanceFacet instance = FindInstanceFacet(instanceGenie.Key, instanceDictionary);
                GenieProjectFacet projectFacet;
                // A reference that no longer resolves reuses a facet matched by name and template,
                // or gets an unassigned, out-of-date placeholder facet.
                if (instance == null)
                {
                    projectFacet = (GenieProjectFacet)projectFacets.FirstOrDefault(pf => pf.Identifier == instanceGenie.Key.InstanceName && pf.TemplateIdentifier == instanceGenie.Key.TemplateName) ?? CreateDeletedFacet(instanceGenie.Key);
                }
                else
                {
                    //check and create project facets
                    projectFacet = (GenieProjectFacet)projectFacets.FirstOrDefault(pf => pf.InstanceFacet != null && pf.InstanceFacet.Key == instance.Key);
                    
                    if (projectFacet == null)
                    {
                        projectFacet = CreateFacet(instance);
                        if (projectFacet == null)
                        {
                            // A facet that could not be created is skipped; CreateFacet has
                            // already reported the problem.
                            continue;
                        }

                        assigned.Add(instance.Instance);

                        //Visual/out-of-date status reflects whether the facet needs attention
                        //BR : 9.3393 - Check for OutOfDate only for new projectfacet
                        if (CheckForOutOfDate(instance, projectFacet, instanceInfos))
                            projectFacet.AssignmentState = AssignmentState.OutOfDate;
                       //set includes accordingly
                        Content include = PageEditSession.GetGenieInclude(instance);
                        // Each include is added only once, together with everything it depends on.
                        if (include != null && newIncludes.All(currInc => currInc != include) && updatedIncludes.All(nc => nc != include))
                        {
                            updatedIncludes.Add(include);
                            this.FindDependentIncludes(include, newIncludes, updatedIncludes);
                        }
                    }
                    else
                    {
                        //BR9.3616: The equipment generation depends on the record in eng2D_project_facet. The name is taken from the referred genie.
                        if (!VjcProjectHelper.CheckForGeneratedInstanceIdentifier(projectFacet, instanceGenie.Key.InstanceName))
                        {
                            projectFacet.AssignmentState = AssignmentState.OutOfDate;
                            projectFacet.GeneratedInstanceIdentifier = instanceGenie.Key.InstanceName;
                        }
                    }
                    
                }

                //Animation list update for each project facet
                if (!pageFacetInfo.ProjectFacetAnimationObjectList.ContainsKey(projectFacet.Key))
                {
                    pageFacetInfo.ProjectFacetAnimationObjectList.Add(projectFacet.Key, instanceGenie.Value);
                }
                else
                {
                    pageFacetInfo.ProjectFacetAnimationObjectList[projectFacet.Key] = instanceGenie.Value;
                }

                bool isDefaultCluster;
                cluster = this.ClusterInfo(projectFacet, instance, update, out isDefaultCluster);
                //Default cluster list update for each project facet
                if (!pageFacetInfo.ProjectFacetDefaultClusterList.ContainsKey(projectFacet.Key))
                {
                    pageFacetInfo.ProjectFacetDefaultClusterList.Add(projectFacet.Key, isDefaultCluster);
                }

                //Add page facet info to the Genie project facet map
                //If map already has the cluster key then add it to List<GenieProjectFacet>
                if (pageFacetInfo.GenieProjectFacetList.ContainsKey(cluster))
                {
                    pageFacetInfo.GenieProjectFacetList[cluster].Add(projectFacet);
                }
                else
                {
                    pageFacetInfo.GenieProjectFacetList.Add(cluster, new List<GenieProjectFacet> { projectFacet });
                }
            }

            foreach (var clusterInformation in pageFacetInfo.GenieProjectFacetList)
            {
            //performance fix
                cluster = clusterInformation.Key;

                // Page-level equipment data is loaded when either the hierarchy data or the
                // parameter data is missing.
                if (cluster.EquipHierarchyData == null || cluster.EquipParameterData == null)
                    update.LoadPageEquipData(cluster);

                bool clusterLoaded = update.LoadedClusterList != null && update.LoadedClusterList.Any(clust => clust.Key == cluster.Key);
                if (!clusterLoaded)
                {
                    //Build the equipment hierarchy
                    _totalFacets = VjcProjectHelper.GetGeneratedFacetForCluster(cluster);
                    update.EquipmentHierarchyGenerator.BuildEquipmentFolderMap(update, cluster, _totalFacets, true);
                    update.LoadedClusterList.Add(cluster.Key, true);
                }
                 //Do the generation for the project facets
                foreach (GenieProjectFacet projectFacet in clusterInformation.Value)
                {
                    //for each cluster we need to initalize so that unused equipment will be deleted properly
                    //in the previous case the results of the previous cluster remained and at last everything
                    //was lost.Now for every cluster initialized will try to delete if the info is not available
                    Dictionary<long, EquipmentHierarchyData> equipmentHierarchyMap = new Dictionary<long, EquipmentHierarchyData>();

                    GenerateResult genResult = GenerateResult.Failure;

                    ProjectFacet existingProjectFacet = projectFacets.FirstOrDefault(x => x.Key == projectFacet.Key);
                    //BR9.3687 Genie Animation Objects Generation Changes
                    bool animationChanged = existingProjectFacet != null && GenerationRequiredForGenieProjectFacet(existingProjectFacet, pageFacetInfo.ProjectFacetAnimationObjectList);

                    if (pageFacetInfo.ProjectFacetAnimationObjectList.ContainsKey(projectFacet.Key))
                    {
                        projectFacet.AnimationObjects = pageFacetInfo.ProjectFacetAnimationObjectList[projectFacet.Key];
                    }
                    else
                    {
                        projectFacet.AnimationObjects = new List<short>();
                    }

                    // The facet is generated when it is new and not yet assigned, when it is not
                    // out of date, or when its animations have changed. Otherwise the result stays
                    // Failure.
                    if ((existingProjectFacet == null && projectFacet.AssignmentState != AssignmentState.Assigned)
                        || projectFacet.GenerationState != GenerationState.OutOfDate
                        || animationChanged)
                    {
                        //BR 9.3634 - Performance Improvement - Validation Equipment Group of Messages
                        genResult = projectFacet.Generate(update, validateresult, projectFacet, equipmentHierarchyMap, cluster,
                            pageFacetInfo.ProjectFacetDefaultClusterList[projectFacet.Key]);
                    }



                    GenerateSummary summary = new GenerateSummary() { Skipped = this.LockedProjectFacets.Count };
                    summary.AddResult(genResult);
                    if (this.Parent.GenerationSummaryInformation != null)
                    {
                        this.Parent.GenerationSummaryInformation.AddResult(genResult);
                    }
                    validateresult.GroupName = this.Identifier;

                    //BR9.3394: Generation Summary Information Page / Summary tab on Validate continue dialog not showing values
                    if (genResult == GenerateResult.Success)
                    {
                        if (update.GenerationResult.ValidationResults.Any(v => v.ValidationErrorMessages.Any()))
                        {
                            //BR 9.3416 Check for genration error should be done forEach result and break the do operation,
                            //If we have no successful records then it should have aquired completed without errors but still dispaly warning X.

                            if (this.Parent.GenerationSummaryInformation != null && this.Parent.GenerationSummaryInformation.Successful > 0)
                            {
                                SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
                                update.GenerationResult.CompletedWithErrors = true;
                            }
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                        }
                        GenerateNotifier.SubRecord(this, summary);
                    }
                    updatedProjectFacets.Add(projectFacet.Key);
                }
            }

            //BR9.3526 VJC: The generated SCADA project information summary should be displayed by default.
            if (validateresult.ValidationErrorMessages.Count > 0 ||
                validateresult.ValidationWarningMessages.Count > 0 ||
                validateresult.InformationMessage.Count > 0 ||
                !string.IsNullOrEmpty(validateresult.TagStartDigitWarningMessage))
            {
                //Set validation result as ValidationResult will be checked if the validation has happened or not.
                update.SetValidationResult(validateresult);
            }
            //Generate update the generation time!
            this.LastGenerated = DateTime.Now;
            validateresult.ProjectType = "Supervision Project:";
            validateresult.ProjectIdentifier = Parent.Identifier;

            //delete unprocessed assingments in genie project
            foreach (ProjectFacet projectFacet in projectFacets.Where(f => !updatedProjectFacets.Contains(f.Key)))
            {
                try
                {
                    GenieProjectFacet pf = (GenieProjectFacet)projectFacet;


                    Dictionary<long, EquipmentHierarchyData> equipmentHierarchyMap = new Dictionary<long, EquipmentHierarchyData>();
                    bool isDefaultCluster;
                    cluster = ClusterInfo(pf, projectFacet.InstanceFacet, update, out isDefaultCluster);

                    pf.AssignmentState = AssignmentState.Unassigned;
                    foreach (ParticipantElement item in pf.ParticipantElements)
                    {
                        if ((item.Type == "Equipment" || item.Type == "Equipment Parameter")
                            || item.Type == "Equipment Group of Messages")

                        {
                            //BR 9.3634 - Performance Improvement - Validation Equipment Group of Messages
                            ParticipantGenerator generator = ParticipantElementGeneratorFactory.GetGenerator(pf, pf.GeneratedData.FirstOrDefault(element => element.Path.Equals(item.FullPath)), update, validateresult, equipmentHierarchyMap);
                            //BR 9.3509: Equipment deletion unsuccessful if Cluster name is changed- Cluster 
                            //for Equipment group of messages there si no cluster info so we need to set clusterInfo.
                            generator.Cluster = cluster;
                            generator.DataProvider = new ElementDataProvider(generator);
                            generator.Generate();
                        }
                        else if (VjcProjectHelper.CheckEquipmentGenerationType(pf, update) == EquipmentGenerationType.Implicit)
                        {
                            //BR9.3650/9.3536: Implicit Equipment Cleanup on Unassignment/Whole Page Unassignment
                            EquipmentElementGenerator generator = EquipmentElementGeneratorFactory.GetGenerator(pf, update, validateresult, equipmentHierarchyMap, null);
                            generator.Cluster = cluster;
                            generator.DataProvider = new ElementDataProvider(generator);
                            generator.Generate();
                        }
                    }

                    this.Delete(projectFacet);
                }
                finally
                {
                    // The instance is unloaded even if cleanup throws.
                    projectFacet.Instance?.Unload();
                }
            }

            // The cluster cache is cleared so later updates rebuild the cluster maps.
            update.LoadedClusterList.Clear();

            this.ParentProject.NotifyAssignedInstances(assigned);
            return updatedIncludes;
        }

        /// <summary>
        /// Method that check if the old record of project facet has changes
        /// </summary>
        /// <param name="currentProjectFacet"></param>
        /// <param name="projFacetAnimationList"></param>
        /// <returns></returns>
        private bool GenerationRequiredForGenieProjectFacet(ProjectFacet currentProjectFacet, Dictionary<long, IList<short>> projFacetAnimationList)
        {
            if (currentProjectFacet != null && currentProjectFacet is GenieProjectFacet)
            {
                GenieProjectFacet genieProjectFacet = currentProjectFacet as GenieProjectFacet;
                // FirstOrDefault on a dictionary returns a default pair whose Value is null when
                // the key is missing, so that case would throw.
                return projFacetAnimationList.FirstOrDefault(x => x.Key == genieProjectFacet.Key).Value.Any(x => !genieProjectFacet.AnimationObjects.Contains(x));
            }

            return false;
        }

        /// <summary>
        /// Evaluate the cluster info from the project facet or from the instance facet or default cluster
        /// from the current page
        /// </summary>
        /// <param name="projectFacet"></param>
        /// <param name="instanceFacet"></param>
        /// <param name="updates"></param>
        /// <param name="isDefaultCluster"></param>
        /// <returns></returns>
        private Cluster ClusterInfo(GenieProjectFacet projectFacet, InstanceFacet instanceFacet, VjcBulkUpdate updates, out bool isDefaultCluster)
        {
            Cluster cluster = null;
            isDefaultCluster = false;
            VjcProject parent = projectFacet.Parent.ParentProject as VjcProject;
            // A cluster already mapped in this update takes precedence; otherwise the cluster is
            // looked up from the genie.
            if (updates.GenieClusterMapping.ContainsKey(projectFacet.InstanceKey))
            {
                long clusterkey = updates.GenieClusterMapping[projectFacet.InstanceKey];
                cluster = parent.Clusters.FirstOrDefault(x => x.Key == clusterkey);
            }
            else
            {
                cluster = VjcProjectHelper.GetClusterNameForGenie(projectFacet, instanceFacet,
                    this.ParentProject as VjcProject, updates);
            }
            // When no cluster is found, the first cluster of the project is used and flagged as
            // the default cluster.
            if (cluster == null)
            {
                cluster = Parent.Clusters.FirstOrDefault();
                isDefaultCluster = true;
            }

            return cluster;
        }

        /// <summary>
        /// Adds dependent includes recursively. Includes already in either list are skipped, which
        /// stops the recursion on cycles.
        /// </summary>
        internal void FindDependentIncludes(Content content, List<Content> currIncludes, List<Content> newContent)
        {
            List<string> dependentIncludes = VjcProject.GetDependentIncludes(content);
            foreach (string include in dependentIncludes)
            {
                Content dependentInclude = this.GetIncludeBasedonName(include);
                if (dependentInclude != null && currIncludes.All(currInc => currInc != dependentInclude) && newContent.All(nc => nc != dependentInclude))
                {
                    newContent.Add(dependentInclude);
                    FindDependentIncludes(dependentInclude, currIncludes, newContent);
                }
            }
        }

        /// <summary>
        /// Get the include content based on name
        /// </summary>
        /// <param name="contentName"></param>
        /// <returns></returns>
        private Content GetIncludeBasedonName(string contentName)
        {
            Content content =
                PageEditSession.GetIncludeProjects()
                    .FirstOrDefault(inc => inc.Identifier.Equals(contentName, StringComparison.OrdinalIgnoreCase));

            return content;
        }

        /// <summary>
        /// Creates a new project facet to correspond to the stated instance facet, but does not establish the
        /// relationship with the instance facet - that must be done externally.
        /// </summary>
        /// <param name="instanceFacet">the instance facet to assign.</param>
        /// <returns>the new project facet object</returns>
        private GenieProjectFacet CreateFacet(InstanceFacet instanceFacet)
        {
            // The count before assignment is kept only for the log message.
            int projectFacetCount = this.ProjectFacets.Count;
            //Fix BR:7.2697 - Create an appropriate instance facet if the asset is an executable collection.
            this.Assign(new[] { instanceFacet });
            //BR 9.3588: The Supervision project should be regenerated in refinement if there are any error to match instances exit in Instantiator with vjc.eng2D_projectfacets. Implemented a temporary fix to resolve the issue
            GenieProjectFacet newProjectFacet = (GenieProjectFacet)ProjectFacets.LastOrDefault();
            // Assign is expected to append the new facet last. If the last facet does not refer to
            // this instance, the assignment is reported as skipped.
            if (newProjectFacet == null || newProjectFacet.InstanceFacet != instanceFacet)
            {
                ParentProject.SkippedAssignment = true;
                string notifyMessage = string.Format(CultureInfo.InvariantCulture, "The facet {0} ([{1}]) is skipped - Error creating project facet. See application logs for more details.", instanceFacet.Identifier, instanceFacet.TemplateIdentifier);
                NotificationHelper.SendNotification("Assign", this.EntityFullPath, notifyMessage, this.EntityType);
                ProjectFacet existingProjectFacet = ProjectFacets.FirstOrDefault(pf => pf.InstanceFacet.Identifier.Equals(instanceFacet.Identifier, StringComparison.OrdinalIgnoreCase)
                    && pf.InstanceFacet.TemplateIdentifier.Equals(instanceFacet.TemplateIdentifier, StringComparison.OrdinalIgnoreCase));
                string msg = string.Format(CultureInfo.InvariantCulture, "Error creating project facet for {0} ([{1}]). ProjectFacets difference: {2} Existing: {3}", instanceFacet.Identifier, instanceFacet.TemplateIdentifier, ProjectFacets.Count - projectFacetCount, existingProjectFacet == null ? "false" : "KEY-" + existingProjectFacet.Key.ToString());
                SvcExecutionContext.Current.ServiceHub.Logger.Warn(msg);
                return null;
            }
            return newProjectFacet;
        }

        /// <summary>
        /// Creates a new project facet to correspond to an instance that was assigned, but has been deleted from the instantiator database.
        /// This is usually required when a page is being opened with assignments that have already been deleted. The UI then ensures these get deleted.
        /// </summary>
        /// <param name="instanceReference"></param>
        /// <returns></returns>
        private GenieProjectFacet CreateDeletedFacet(InstanceReference instanceReference)
        {
            GenieProjectFacet pf = new GenieProjectFacet(instanceReference) { Parent = this, AssignmentState = AssignmentState.Unassigned, GenerationState = GenerationState.OutOfDate };
            ProjectFacets.Add(pf);
            return pf;
        }
        private static InstanceFacet FindInstanceFacet(InstanceReference reference, IDictionary<InstanceReference, long> instanceDictionary)
        {
            InstanceFacet instanceFacet = null;
            long instanceKey;
            //Performance improvements, refactor the dictionnary assignment in a function
            if (instanceDictionary.TryGetValue(reference, out instanceKey))
            {
                try
                {
                    //Performance improvements, retrieve the instance technical id from dictionnary 
                    //and then get the instance facets thanks to Instance technical Id
                    instanceFacet = SvcExecutionContext.Current.DataProvider.Open<InstanceFacet>(instanceKey);
                }
                catch (ObjectNotFoundException)
                {
                }
                catch (EntityNotFoundException)
                {
                }
            }

            if (instanceFacet == null)
            {
                instanceFacet = SvcExecutionContext.Current.DataProvider.First<InstanceFacet>("InstanceIdentifier = ? AND TemplateIdentifier = ?", reference.InstanceName, reference.TemplateName);
                if (instanceFacet != null)
                {
                    // A match found by name is cached for later lookups. Add would throw only if
                    // the key were already present.
                    instanceDictionary.Add(reference, instanceFacet.Key);
                }
            }
            return instanceFacet;
        }

        private static bool CheckForOutOfDate(InstanceFacet instance, ProjectFacet projectFacet, Dictionary<long, Dictionary<string, string>> instanceInfos)
        {
            if (instanceInfos.ContainsKey(instance.Key))
            {
                //BR9.3651/9.3652
                GenieElement element = ((Genie)instance.Template).GenieElement;
                // First throws if the facet has no participant element for the genie element.
                ParticipantElement partEle = projectFacet.ParticipantElements.First(elem => elem.Identifier == element.Identifier);
                Dictionary<string, string> currentarameters = partEle.Parameters.ToDictionary(param => param.Identifier, param => param.GetStringValue());
                foreach (var item in currentarameters)
                {
                    var genieRecord = instanceInfos[instance.Key];
                    if (genieRecord != null && genieRecord.ContainsKey(item.Key))
                    {
                        // The instance is out of date on the first parameter value that differs
                        // from the stored record; parameters missing from the record are ignored.
                        if (genieRecord[item.Key] != item.Value) return true;
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Method for creating project facet
        /// </summary>
        /// <param name="instanceFacet"></param>
        /// <returns></returns>
        protected override ProjectFacet CreateProjectFacet(InstanceFacet instanceFacet)
        {
            return new GenieProjectFacet(instanceFacet) { Parent = this };
        }

        #region Create and Read Files

        internal void CreatePageFiles(bool isImport = false)
        {
            IResourceProvider resourceProvider = SvcExecutionContext.Current.ResourceProvider;

            // Telling other sessions is best effort; any failure is swallowed so page creation can
            // go on.
            try
            {
                //BR: 9.2569 Clean up of old session related data remaining in ToolSlotProvider during shutdown
                //inform all instances that page structure has changed (requires re-generation/read-all of data).
                var slot = VjcToolConnector.GetExisting();
                if (slot != null)
                {
                    var list = PlatformServiceHub.Instance.SessionManager.ActiveSessions;
                    foreach (var item in list)
                    {
                        item.WriteData(this.Parent.Identifier, true);
                    }
                }
            }
            //BR 9.3779: Error when Creating a Using VA with existing name in VJC
            catch
            {
            }

            var tableContentUpdater = new PageContentUpdater(this.Content);
            //BR 9.3649: Page Style related data form Libray project is not updated correctly
            //Update page files in tables based on the created based on the Page Style selected
            string defaultPageStyle = this.GetDefaultPageStyleFile();
            PageManagement.CreatePageRecords(tableContentUpdater.Project, this.Identifier, this.Description,
                defaultPageStyle, isImport);
            tableContentUpdater.PushContent();

            IncrementalBuildData buildData = this.BuildDataWithDefaultDbf();

            // Each stream is disposed right after it has been added to the content.
            foreach (StreamInfo fileStream in PageManagement.CreatePageFileStreams(this.Identifier, defaultPageStyle))
            {
                using (fileStream)
                {
                    this.Content.AddFile(fileStream.Name, fileStream.Stream);
                    buildData.ModifiedFiles.Add(fileStream.Name);
                }
            }

            // Runs after the files are created, so the page style decides which includes are
            // added.
            IncludeBasedOnSelectedStyles(defaultPageStyle);

            buildData.AddModifiedDeletedPages(this.Key, this.Identifier, true);
            this.Parent.UpdateExecutables(buildData);
        }

        //BR 9.3649: Page Style related data form Libray project is not updated correctly
        //BR 9.3800: Changing page style in the page details also change page style in the .dbf file.
        /// <summary>
        /// Method to Add General Purpose Includes if PAgeSA selected
        /// </summary>
        /// <param name="pageStyle">Page Style Name</param>
        private void IncludeBasedOnSelectedStyles(string pageStyle)
        {
            string styleName = Path.GetFileNameWithoutExtension(pageStyle); // PageA, PageSA..
            // Only the PageSA style needs the general purpose library and workspace includes.
            if (styleName == "PageSA")
            {
                List<Content> includeList = new List<Content>();

                // if includes has no General Purpose than add it
                if (!this.Parent.Includes.Any(c => c.Identifier == _gpl))
                {
                    Content includeGeneralPurposeLibrary = Domain.GetIncludeProjects()
                        .FirstOrDefault(inc => inc.Identifier.Equals(_gpl, StringComparison.OrdinalIgnoreCase));

                    // If the include project is not found, null is added to the list.
                    includeList.Add(includeGeneralPurposeLibrary);
                }

                if (!this.Parent.Includes.Any(c => c.Identifier == _gpws))
                {
                    //Add project to include
                    Content includeGeneralPurposeWorkSpace = Domain.GetIncludeProjects()
                        .FirstOrDefault(inc => inc.Identifier.Equals(_gpws, StringComparison.OrdinalIgnoreCase));
                                  includeList.Add(includeGeneralPurposeWorkSpace);
                }

                this.Parent.AddIncludes(includeList);
            }
        }

        /// <summary>
        /// Get the default page style file to be used to create a new page based on some criteria (settings)
        /// </summary>
        /// <returns>The path to the default page style file</returns>
        public string GetDefaultPageStyleFile()
        {
            string defaultPageStyleFile = string.Empty;
            PageStyleSetting defaultPageStyle = Parent.PageStyleSettings.FirstOrDefault(x => x.IsDefault == true);
            if (defaultPageStyle != null)
            {
                // The style content is locked against deletion while this page uses its file.
                defaultPageStyle.PageStyleContent.LockForDeletion(this.Identifier);
                string fullPageStyleFilePath = defaultPageStyle.PageStyleContent.GetFile(defaultPageStyle.PageFileName)?.FullName;
                defaultPageStyleFile = fullPageStyleFilePath;
            }
            // With no default style, or a missing style file, the result is empty or null.
            return defaultPageStyleFile;
        }

        #endregion

        #region PageEvict
        /// <summary>
        /// Renames the page and project facets to newName. Must not be called for initializing
        /// objects (partially read), as the file content has not yet been loaded.
        /// </summary>
        /// <param name="newName">the new name to assign to the page and component facets</param>
        private void RenamePageFiles(string newName)
        {
            Verify.IsTrue(this.Identifier != null, "Attempting to rename a page on an unititialized object.");
            // Renaming a page to its current name is rejected.
            Verify.IsTrue(newName != this.Identifier, "Attempting to rename with the same name.");

            IncrementalBuildData buildData = this.BuildDataWithDefaultDbf();
            string oldName = this.Identifier;
            foreach (string ext in FileTypes.PageFileExtensions)
            {
                string file = this.Identifier + ext;
                if (this.Content.ContainFile(file))
                {
                    this.Content.RenameFile(file, newName + ext);
                    buildData.DeletedFiles.Add(file);
                    buildData.ModifiedFiles.Add(newName + ext);
                }
            }

            // The old name is recorded as deleted and the new name as modified.
            this.UpdateBuildData(buildData, true, this.Identifier);
            this.UpdateBuildData(buildData, false, newName);

            //BR 9.3825: Page rename is not considered to be as change in VJC.
            if (this.Parent.GetPagePendingContainer(this.Key) == null)
            {
                //BR: 9.3824: Delete Page Does Not Delete Refinement (.Dbg) File
                var updater = new PageContentUpdater(this.Content);
                //BR: 9.3824: Delete Page Does Not Delete Refinement (.Dbg) File
                PageManagement.RenamePageRecords(updater.Project, this.Identifier, newName);
                updater.PushContent();

                this.Parent.UpdateExecutables(buildData);

                var toolslot = VjcToolConnector.GetWithClientScope();
                RenamePage renameFilesCommand = new RenamePage()
                {
                    
                    Content = this.Parent.Generated,
                    OldPageName = oldName,
                    NewPageName = newName
                };


                // pages.dbf is sent along when it exists, so the tool can load the updated page
                // table.
                if (this.Content.ContainFile("pages.dbf"))
                {
                    renameFilesCommand.LoadFilesFromServer = new Dictionary<string, string>();
                    renameFilesCommand.LoadFilesFromServer.Add("pages.dbf",
                        this.Content.GetFile("pages.dbf").FullName);
                }

                toolslot.Execute(renameFilesCommand);
            }
            else RenamePagePendingContainerFiles(newName);
        }


        /// <summary>
        /// Renames the page and project facets to newName.
        /// </summary>
        /// <param name="newName">the new name to assign to the page and component facets</param>
        private void RenamePagePendingContainerFiles(string newName)
        {
            var container = this.Parent.GetPagePendingContainer(this.Key);
            if (container != null)
            {
                foreach (string ext in FileTypes.PageFileExtensions)
                {
                    string file = this.Identifier + ext;
                    if (container.PendingContainerContent.ContainFile(file))
                    {
                        container.PendingContainerContent.RenameFile(file, newName + ext);
                    }
                }

                var updater = new PageContentUpdater(container.PendingContainerContent);
                PageManagement.RenamePageRecords(updater.Project, this.Identifier, newName);
                updater.PushContent();
            }

        }


        /// <summary>
        /// Removes the page assets from the content, content is not pushed
        /// back until all deletion processing completed.
        /// </summary>
        private void RemovePageFiles()
        {
            // The records are deleted and pushed back before the files are removed.
            var updater = new PageContentUpdater(this.Content);
            PageManagement.DeletePageRecords(updater.Project, this.Identifier);
            updater.PushContent();

            IncrementalBuildData buildData = this.BuildDataWithDefaultDbf();
            //BR: 9.3824: Delete Page Does Not Delete Refinement (.Dbg) File
            foreach (string file in FileTypes.PageFileExtensions.Select(ext => this.Identifier + ext).Where(@file => this.Content.ContainFile(@file)))
            {
                buildData.DeletedFiles.Add(file);
                this.Content.RemoveFile(file);
            }

            this.UpdateBuildData(buildData, true, this.Identifier);
            this.Parent.UpdateExecutables(buildData);

            //inform aVEVA database of change
            ToolSlotManager.ToolSlot toolslot = VjcToolConnector.GetWithClientScope();
            DeletePage deletePageCommand = new DeletePage()
            {
                Content = this.Parent.Generated,
                PageName = this.Identifier
            };
            toolslot.Execute(deletePageCommand);

            // Other sessions are notified with the project identifier followed directly by the
            // page name; the current session is left out.
            string notifystring = this.Parent.Identifier + this.Identifier;
            Guid clientSessionId = SvcExecutionContext.Current.Info.Session.SessionId;
            // inform the other client sessions about the deleted page
            var activeSessions = PlatformServiceHub.Instance.SessionManager.ActiveSessions;
            foreach (var item in activeSessions.Where(s => s.SessionId != clientSessionId))
            {
                item.WriteData(notifystring, true);
            }

        }

        private IncrementalBuildData BuildDataWithDefaultDbf()
        {
            var buildData = new IncrementalBuildData();
            foreach (string file in PageManagement.LoadNewPageFiles(this.GetDefaultPageStyleFile())) buildData.ModifiedFiles.Add(file);
           
            // pages.dbf is always marked modified, because every page change touches it.
            buildData.ModifiedFiles.Add("pages.dbf");
            return buildData;


        }


        #endregion

        #region Import and Export

        // BR 9.3389: Full load of Supervision Projects
        protected override XAssignment ExternalizeAssignment(ProjectFacet assignment)
        {
            XAssignment xAssignment = base.ExternalizeAssignment(assignment);
            GenieProjectFacet gpf = assignment as GenieProjectFacet;
            if (gpf != null)
            {
                // Animation object numbers are joined with ';', so 1, 4 and 7 are written as
                // "1;4;7". InternalizeAssignment splits on the same character.
                xAssignment.Properties.Add(new XProperty() { Name = "AnimationObjects", Value = string.Join(";", gpf.AnimationObjects) });               
            }

            return xAssignment;
        }

        /// <summary>
        /// initializing is raised while the base read sets the Identifier, so OnIdentifierChanging
        /// skips RenamePageFiles. The page files do not exist yet during a read.
        /// </summary>
        public override void Read(IReader reader)
        {
            // It must be set before base.Read; otherwise reading the identifier would try to
            // rename files that are not there.
            this.initializing = true;
            base.Read(reader);
            this.initializing = false;
        }

        protected override ProjectFacet InternalizeAssignment(XAssignment assignment)
        {
            GenieProjectFacet pf = (GenieProjectFacet)base.InternalizeAssignment(assignment);
            XProperty animationobjects = assignment.Properties.FirstOrDefault(p => p.Name == "AnimationObjects");
            // The stored value is a ';' list of shorts, written by ExternalizeAssignment. A
            // missing property or an empty value gives an empty list. A non-numeric value makes
            // short.Parse throw.
            pf.AnimationObjects = animationobjects != null ? animationobjects.Value.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(short.Parse).ToList() : new List<short>();

            return pf;
        }

        #endregion



        #region Evict
        //BR 7.2824: Prevent updating of a page content and deleting a page simultaneously.
        #region Methods
        public override void Evict()
        {
            AcquirePageDeleteLock();
            base.Evict();
        }

        private void AcquirePageDeleteLock()
        {
            // The deletion lock is owned by the page identifier.
            this.LockForDeletion(this.Identifier);
        }
        #endregion
        #endregion
        #region ExportImport
        //Automate Export to be Part of Import
        internal NodeItem CreateExportHierarchy()
        {
            var node = new NodeItem(this) { TypeId = TypeCache.Current.GetEntityTypeId(typeof(Page)) };
            //BR 9.3768: Exporting the projects without generation shows no issues.

            foreach (var child in this.ProjectFacets)
            {
                // A single inconsistent facet marks the whole page invalid for export.
                if (child.AssignmentState == AssignmentState.Moved || 
                    child.AssignmentState == AssignmentState.Unassigned || 
                    child.AssignmentState == AssignmentState.OutOfDate || 
                    child.GenerationState == GenerationState.Deleted)
                {
                    node.Validity = Validity.Invalid;
                    node.Comment = string.Format(CultureInfo.InvariantCulture, 
                        "{0} facets are in OutOfDate/Deleted/Unassigned/Moved state. Generate container to make system and constituents consistent.",
                        this.Identifier);
                    break;
                }
            }

            return node;
        }
        #endregion

        public override bool CanRelease(string frameId)
        {
            // The page can be released only if this frame holds one of its Refine or Viewing
            // locks.
            ILock locked=SvcExecutionContext.Current.LockProvider.GetLocks(this).Where(s => s.Owner == frameId && (s.Remarks == "Refine" || s.Remarks == "Viewing")).FirstOrDefault();
            return locked != null;
        }

        /// <summary>
        /// Update progress state.
        /// </summary>
        /// <param name="item">Item object (or pending container object)</param>
        public override void UpdateProgressState(object item)
        {
            // A page has nothing to build, so its progress state is always Completed.
            this.ProgressState = Enum.GetName(typeof(ContainerProgressState), ContainerProgressState.Completed);
        }


        /// <summary>
        /// Wraps the table files of a content in a Tools.VjcProject so page records can be edited
        /// on disk and then copied back into the content.
        /// </summary>
        public class PageContentUpdater
        {
            private readonly Content content;

            public Tools.VjcProject Project { get; private set; }

            public PageContentUpdater(Content content)
            {
                this.content = content;
                // The project folder is taken from the first table file the content holds; First
                // throws if the content holds none of them.
                string containerPath = Tools.Page.EnumerateTableFileNames().Select(content.GetFile).Where(fileInfo => fileInfo != null)
                            .ToList().First().DirectoryName;
                this.Project = new Tools.VjcProject(containerPath, Tools.ProjectState.Generated);
            }

            /// <summary>
            /// Copies every table file that exists in the project folder back into the content, and
            /// skips any that are missing on disk.
            /// </summary>
            public void PushContent()
            {
                string containerPath = this.Project.Location;
                foreach (string file in Tools.Page.EnumerateTableFileNames())
                {
                    string filePath = Path.Combine(containerPath, file);
                    if (File.Exists(filePath))
                    {
                        content.AddFile(file, filePath);
                    }
                }
            }

            /// <summary>
            /// Same copy as PushContent, except that an existing entry is removed first so the
            /// content ends up with only one entry per table file.
            /// </summary>
            public void PushContentFiles()
            {
                 string containerPath = this.Project.Location;
                foreach (string file in Tools.Page.EnumerateTableFileNames())
                {
                    string filePath = Path.Combine(containerPath, file);
                    if (File.Exists(filePath))
                    {
                        //dont use same content many times.
                        if (this.content.ContainFile(file))
                            this.content.RemoveFilePath(file);
                        this.content.AddFile(file, filePath);
                    }
                }
            }
        }
    }
}
