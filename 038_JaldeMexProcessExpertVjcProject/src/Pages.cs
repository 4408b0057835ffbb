/*
 * Wraps a VjcProject as its page collection so the project's pages can be generated as one unit.
 * The public Generate locks the project entities, clears the project's edit session, pushes
 * pending page containers through the helper, then runs the internal Generate into a fresh
 * VjcBulkUpdate and applies it. The internal Generate picks the pages from a strategy or the
 * project, locks each one, reports the pages it could not lock as skipped warnings and lets each
 * locked page write into the shared update. The validation result built there is handed to the
 * update, whose GenerationResult is returned.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Helper;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class Pages : TransientBase<VjcProject>, IGeneratable, INotifier, IIdentifiable
    {
        /// <summary>
        /// Path under the project's entity full path, e.g. "X" becomes "X\\Pages".
        /// </summary>
        public string EntityFullPath
        {
            get
            {
                return RealObject.EntityFullPath + "\\Pages";
            }
        }

        public string EntityType
        {
            get { return "Pages"; }
        }

        #region Implementation of Identifiable

        /// <summary>
        /// The only member marked for serialization in this wrapper.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        #endregion

        #region Implementation of IGeneratable

        /// <summary>
        /// No precondition is checked, so generation is always allowed with an empty reason.
        /// </summary>
        public bool CanGenerate(out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }

        public GenerationResult Generate(bool isOnlyGenerate = true)
        {
            VjcProject project = RealObject;
            // The project and its Generated entity are passed to LockForModification under the
            // project's identifier before anything is changed.
            var entities = new Entity[] { project, project.Generated, project };
            entities.LockForModification(project.Identifier);

            // Clears any container edit session keyed by this project before regeneration starts.
            ContainerEditSession.Clear(project.Key);

            if (project.PagePendingContainers.Any())
            {
                // Pending page containers are pushed through the helper first so the following
                // page generation sees them.
                VjcProjectHelper.UpdatePagesinCitect(project);
            }
            var updates = new VjcBulkUpdate( false, project, false);
            // No strategy is passed, so the internal overload generates every page of the project.
            Generate(updates, true);
            // Changes collected by all pages are applied in one step after every page has written
            // into the update.
            updates.ApplyChanges();
            if (RealObject.Pages.Any(x => x.LockedProjectFacets.Any()))
            {
                // A page still holding locked project facets downgrades the result to completed
                // with warnings.
                updates.GenerationResult.CompletedWithWarnings = true;
            }
            return updates.GenerationResult;
        }
        #endregion

        internal void Generate(VjcBulkUpdate updates, bool isProjectGenerate, VjcProjectGenerationStrategy strategy = null)
        {
            // A strategy that is not a project generation limits the run to its own pages; a null
            // strategy or a project generation uses all pages of the project.
            IList<Page> pages = strategy != null && !strategy.IsProjectGeneration ? strategy.Pages : RealObject.Pages;
            // ToList runs TryLockForModification once per page; a lazy query would retry the locks
            // on each later enumeration.
            List<Page> lockedPages = pages.Where(p => p.TryLockForModification("Generating pages", true)).ToList();
            string message = string.Empty;
            ValidationResult validationResult = new ValidationResult("Pages");
            validationResult.ProjectType = "Supervision Project:";
            validationResult.ProjectIdentifier = RealObject.Identifier;
            // Pages whose lock failed are not generated; each is reported to the notifier and as a
            // warning, e.g. "P1 is skipped - locked for modification".
            foreach (Page item in pages.Except(lockedPages))
            {
                message = string.Format(CultureInfo.InvariantCulture, "{0} is skipped - locked for modification", item.Identifier);
                GenerateNotifier.SkippedRecord(item);
                validationResult.AddWarningMessage(message);
            }
            foreach (Page item in lockedPages)
            {
                item.Generate(updates);
            }
            // The result is set even when no page was skipped, so the update always carries a
            // "Pages" validation entry.
            updates.SetValidationResult(validationResult);
        }

        /// <summary>
        /// Pages never request auto assignment themselves.
        /// </summary>
        public bool CheckForAutoAssignment()
        {
            return false;
        }

        /// <summary>
        /// Writes the flag onto the parent of the first page, cast to Project; with no pages
        /// nothing is changed.
        /// </summary>
        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
            if (RealObject.Pages.Any())
            {
                ((global::JaldeMex.ProcessExpert.Project.Project)RealObject.Pages.First().Parent).IsAutoAssignment = IsAutoAssignment;
            }
        }
    }
}
