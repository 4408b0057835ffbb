/*
 * Moves page genie data from version 4.4.1 to 4.5.0. MigrateData loads every VjcProject, gives
 * each one its own VjcBulkUpdate, and passes each page's facets through
 * UpdateGenieMetadataInformation. That method merges each genie facet's animation objects and
 * instance properties into the update's page information. The changes are applied once per
 * project, after all of its pages are done. A failure on one facet becomes a warning in the
 * returned summary list and does not stop the other facets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Implements IMigrationData migrate interface for migration between v441 to v450
    /// </summary>
    [Migrate(SystemType.Client, DomainType.Project, 4)]
    public class Migration441To450ForPage : IMigrationData
    {
        /// <summary>
        /// Determines whether this migrateData can migrate components of from specified version to another specified version
        /// </summary>
        /// <param name="fromVersion"> From version</param>
        /// <param name="toVersion">To Version</param>
        /// <returns>true or false</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            if (fromVersion.Major == 4 && fromVersion.Minor == 4 && fromVersion.Build == 1 && toVersion.Major == 4 && toVersion.Minor == 5 && toVersion.Build == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Migrates the data modified in 4.4.1 to 4.5.0. For the genie project facets of each page the genie properties
        /// and the animation objects are registered in the page update information and applied.
        /// </summary>
        /// <returns>List of migration related details</returns>
        public List<MigrationSummary> MigrateData()
        {
            List<MigrationSummary> summaryList = new List<MigrationSummary>();
            // The summary list is shared by all projects, so one call returns the warnings for
            // every project.
            IEnumerable<VjcProject> projects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();

            foreach (VjcProject vjcProject in projects)
            {
                VjcBulkUpdate updates = new VjcBulkUpdate(false, vjcProject, false);
                // Marks the update as coming from migration before any page data is added to it.
                updates.IsFromMigration = true;
                foreach (Page page in vjcProject.Pages)
                {
                    UpdateGenieMetadataInformation(page, updates, summaryList);
                }

                // Runs once per project, after every page has been added, so one project's changes
                // are applied together.
                updates.ApplyChanges();
            }

            return summaryList;
        }

        #region private methods

        /// <summary>
        /// Updates the Genie metadata information.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="updates">The updates.</param>
        /// <param name="summary">The summary.</param>
        private void UpdateGenieMetadataInformation(Page page, VjcBulkUpdate updates, List<MigrationSummary> summary)
        {
            // This holds the page's identifier. It is the key in PageUpdateObjects and becomes
            // PageName, so all facets on one page fill a single PageUpdateInfo.
            string projectIdentifier = page.Identifier;

            foreach (ProjectFacet facet in page.ProjectFacets)
            {
                GenieProjectFacet genieFacet = facet as GenieProjectFacet;
                // Any exception thrown inside this block, including a failed cast of the template
                // to Genie, is recorded as a warning for this facet only. The loop then goes on to
                // the next facet.
                try
                {
                    Genie genie = (Genie)genieFacet.Template;

                    if (genie != null)
                    {
                        GenieElement element = genie.GenieElement;

                        Dictionary<string, string> properties = new Dictionary<string, string>();

                        // If GeneratedData is null, or has no entry whose identifier matches the
                        // genie element, elementData is null. The instance is then registered with
                        // an empty property map.
                        ElementData elementData = genieFacet.GeneratedData?.FirstOrDefault(p => p.Identifier == element.Identifier);
                        if (elementData != null)
                        {
                            foreach (var pair in elementData.ParameterValueMapping)
                            {
                                if (pair.Value == "A" && pair.Value == null)
                                {
                                    properties.Add(pair.Key, String.Empty);
                                }
                                else
                                {
                                    properties.Add(pair.Key, pair.Value); ;
                                }
                            }
                        }

                        PageUpdateInfo pageInformation;
                        // An existing entry for the page gets this facet's animation objects
                        // appended, and its list is created if it is still null. Otherwise a new
                        // entry is added, holding a copy of them.
                        if (updates.PagesUpdateInfo.PageUpdateObjects.TryGetValue(projectIdentifier, out pageInformation))
                        {
                            if (pageInformation.UpdateObjects != null)
                            {
                                pageInformation.UpdateObjects.AddRange(genieFacet.AnimationObjects);
                            }
                            else
                            {
                                pageInformation.UpdateObjects = genieFacet.AnimationObjects.ToList();
                            }
                        }
                        else
                        {
                            updates.PagesUpdateInfo.PageUpdateObjects.Add(
                                projectIdentifier, new PageUpdateInfo()
                                {
                                    PageName = projectIdentifier,
                                    UpdateObjects = genieFacet.AnimationObjects.ToList()
                                }
                                );
                        }

                        // The reference is built from the generated instance identifier, the
                        // template identifier and the equipment name, and it keys
                        // InstanceProperties.
                        InstanceReference instanceReference = new InstanceReference(
                            genieFacet.GeneratedInstanceIdentifier, genieFacet.TemplateIdentifier, genieFacet.EquipmentName);

                        var instanceInfo = new InstanceInfo()
                                {
                                    Reference = instanceReference,
                                    TypeReference = element.Type,
                                    Properties = properties,
                                };

                        // If a later facet builds an equal reference, its InstanceInfo replaces
                        // the earlier one rather than raising a duplicate-key error.
                        if (!updates.PagesUpdateInfo.InstanceProperties.ContainsKey(instanceReference))
                        {
                            updates.PagesUpdateInfo.InstanceProperties.Add(instanceReference, instanceInfo);
                        }
                        else
                        {
                            updates.PagesUpdateInfo.InstanceProperties[instanceReference] = instanceInfo;
                        }
                    }
                }
                catch (Exception exception)
                {
                    MigrationSummary result = new MigrationSummary();
                    result.Domain = DomainType.Vjc;
                    // Uses the page's parent identifier as the project name. The facet identifier
                    // may appear blank when genieFacet is null.
                    result.Message = String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Unable to update the Genie properties of Page {0} for the facet {1} of Project {2} due to the following reason {3} ",
                        projectIdentifier,
                        genieFacet?.Identifier,
                        page.Parent.Identifier,
                        exception.Message);
                    result.SummaryType = MessageType.Warning;
                    summary.Add(result);
                }
            }
        }
        #endregion

        public Migration441To450ForPage()
        {
        }
    }
}
