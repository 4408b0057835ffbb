/*
 * Rewrites the instance-id metadata of animation objects on chosen pages so that each object
 * matches the instance reference it is mapped to. ProcessProject opens each page in
 * PageUpdateObjects and passes every AnMap entry (a reference and its object ids) to
 * RefreshFacets. RefreshFacets selects each object, compares its "_PSX_InstID_" value with the
 * reference's instance name, overwrites it on a mismatch, and records the reference. Pages with
 * rewritten objects add a RegeneratePageResult; each page that opened is saved and closed, and
 * then the content files are synchronized.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Re-link the genies in the pages
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RelinkGenies : ProjectOperationBase
    {
        /// <summary>
        /// Gets the pages to refresh.
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "Data contract member")]
        public IList<PageAnUpdateInfo> PageUpdateObjects { get; set; }

        /// <summary>
        /// Gets a value indicating whether to commit changes to the Content folder. Default is false
        /// </summary>
        /// <value>The query.</value>
        protected override bool IsQuery
        {
            // False fits the Save calls and the file synchronization below, which write back.
            get { return false; }
        }

        /// <summary>
        /// Process the current project.
        /// </summary>
        /// <param name="project">The project to process</param>
        /// <returns>
        /// The result of the operation.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Best effort reparation code.")]
        protected override AccessContentResult ProcessProject(VjcProject project)
        {
            // Nothing below sets this to false; pages that fail to open are only logged.
            var regeneratePageResult = new RegeneratePagesResult()
            {
                HasSucceeded = true
            };

            foreach (var pageInfo in PageUpdateObjects)
            {
                // Collects object ids for this page only; it is reset on each page.
                var updated = new List<short>();
                // Holds the references that RefreshFacets actually rewrote on this page.
                var results = new List<InstanceReference>();
                var page = new Page(project, pageInfo.PageName);

                // page open may fail if the Genie is invalid.
                try
                {
                    // On failure the page is skipped without Save or Close and adds no result.
                    page.EnsureOpen();
                }
                catch (Exception e)
                {
                    this.Connector.Logger.Warn(
                        CultureInfo.InvariantCulture,
                        "Page '{1}.{0}' Cannot be opened. {2}\n{3}",
                        pageInfo.PageName,
                        project.Name,
                        e.Message,
                        e.StackTrace);
                    continue;
                }

                // With a null map the page is still saved and closed unchanged.
                if (pageInfo.AnMap != null)
                {
                    foreach (var obj in pageInfo.AnMap)
                    {
                        this.RefreshFacets(obj.Key, obj.Value, results, pageInfo.PageName);
                        // Every id of the entry is reported, not only the rewritten ones: for ids
                        // [3, 7] where only 7 mismatched, both 3 and 7 are added.
                        if (results.Contains(obj.Key))
                        {
                            updated.AddRange(obj.Value);
                        }
                    }
                }

                // When reparation refresh the affected page metadata
                if (updated.Any())
                {
                    // Passes an empty short-to-short map as the third argument.
                    var regenerateInfoResult = new RegeneratePageResult(
                        pageInfo.PageName,
                        updated,
                        new Dictionary<short, short>());
                    regeneratePageResult.AddResult(regenerateInfoResult);
                }

                // Saves even when no object changed.
                page.Save();
                page.Close();
            }

            // Runs once, after all pages, and its returned count is ignored.
            ProjectContent.SynchronizeFiles(this, false);
            return regeneratePageResult;
        }

        /// <summary>
        /// Refreshs the facets.
        /// </summary>
        /// <param name="reference">The upgrade instance reference.</param>
        /// <param name="objects">The page objects.</param>
        /// <param name="updated">Update metadata objects.</param>
        /// <param name="page">The name of the page that is checked for object missing error </param>
        private void RefreshFacets(
            InstanceReference reference,
            IList<short> objects,
            ICollection<InstanceReference> updated,
            string page)
        {
            // Each id is handled on its own, so a COMException on one id is logged and the loop
            // moves on to the next.
            foreach (var id in objects)
            {
                try
                {
                    // A COMException from building, selecting or reading the object is logged as
                    // the object not being found.
                    var pageObject = new PageObject(id);
                    pageObject.Select();
                    string anId;
                    pageObject.TryGetMetadata("_PSX_InstID_", out anId);
                    // Objects that are not animations are left untouched, even when their id
                    // differs.
                    if (pageObject.ObjectType == ObjectType.Animation)
                    {
                        // A null or missing id never equals the name, so it is overwritten.
                        if (reference.InstanceName != anId)
                        {
                            this.Connector.Logger.Warn(
                                CultureInfo.InvariantCulture,
                                "Page:{3}.{4} Animation object {0} was updated from '{1}' to '{2}'",
                                id,
                                anId,
                                reference.InstanceName,
                                this.ProjectName,
                                page);

                            pageObject.SetMetadata("_PSX_InstID_", reference.InstanceName);

                            // Prevents duplicate entries when several objects for the same
                            // reference are rewritten.
                            if (!updated.Contains(reference))
                            {
                                updated.Add(reference);
                            }
                        }
                    }
                }
                catch (COMException)
                {
                    this.Connector.Logger.Warn(
                        "Could not find animation object {0} for '{1}'",
                        id,
                        reference.InstanceName);
                }
            }
        }
    }
}
