namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Ionic.Zip;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
    using JaldeMex.ProcessExpert.Vjc.Repository.Utilities;

    /// <summary>
    /// Migrate the VjcProject Content when upgrading version of VjcStudio.
    /// </summary>
    [MigrateAttribute(SystemType.Studio, DomainType.Project, 1, true)]
    [SuppressMessage("PESRules.PESStyleRules", "SE3002:ShouldBeInNameSpace", Justification = "Reviewed. Suppression is OK here.")]
    public class MigrateLocalProjectContent : IMigrationData
    {
        /// <summary>
        /// Determines whether instances of this class are able to migrate a dataset.
        /// </summary>
        /// <example>S2-EXAMPLE: A simple test if the instance can migrate the data.</example>
        /// <param name="fromVersion">The current version of the data being migrated.</param>
        /// <param name="toVersion">The version of the data after migration.</param>
        /// <returns>Returns true if the instance indicates it can migrate.</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Runs only when major, minor and build match, so it covers revision-only upgrades.
            if (fromVersion.Major == toVersion.Major &&
                fromVersion.Minor == toVersion.Minor &&
                fromVersion.Build == toVersion.Build)
            {
                return true;
            }

            return false;
       }

        /// <summary>
        /// Enforces a specific migration strategy on the inheriting class.
        /// </summary>
        /// <example>S2-EXAMPLE: The actual place where the migration takes place.</example>
        /// <returns>returns the list of status of migration</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Generic catch is required as part of global exception handling strategy")]
        public List<MigrationSummary> MigrateData()
        {
            // Local contents are upgraded before the global project content.
            List<MigrationSummary> result = new List<MigrationSummary>();
            //// Upgrading the local project contents generated files.
            result.AddRange(this.UpgradeLocalContents());

            //// Upgrading Global Project Content.
            IEnumerable<VjcProject> studioModels = SvcExecutionContext.Current.DataProvider.All<VjcProject>();

            foreach (var model in studioModels)
            {
                try
                {
                    // Only projects that really needed an upgrade get a success message.
                    ProjectContentInfo projInfo = new ProjectContentInfo(model.Generated);
                    //// Convert each include to VM.
                    projInfo.Includes = model.Includes.Select(inc => inc.ToIncludeInfo(true)).ToList();
                    projInfo.IsProjectMigration = true;
                    projInfo.Upgrade();                    
                    //// message only if it really needed an upgrade
                    if (null != projInfo.Project && projInfo.NeedsUpgrade)
                    {
                        result.Add(new MigrationSummary
                        {
                            Domain = DomainType.Project,
                            Message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} Supervision project migrated successfully",
                            projInfo.Project.Name),
                            SummaryType = MessageType.Information
                        });
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one project is recorded and the loop goes on with the rest.
                    if (model != null)
                    {
                        result.Add(new MigrationSummary
                        {
                            Domain = DomainType.Project,
                            Message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} Supervision project migration failed due to {1}",
                            model.Identifier,
                            ex.Message),
                            SummaryType = MessageType.Error
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Upgrade the Local VjcProject Content.
        /// </summary>
        /// <returns>return list of migration exception </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Generic catch is required as part of global exception handling strategy")]
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private List<MigrationSummary> UpgradeLocalContents()
        {
            List<MigrationSummary> result = new List<MigrationSummary>();
            IEnumerable<VjcProject> studioModels = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            foreach (var model in studioModels)
            {
                // Projects without local includes are skipped.
                if (model.LocalIncludes.Count > 0)
                {
                    foreach (LocalContent localIncl in model.LocalIncludes)
                    {
                        ProjectContentInfo projInfo = new ProjectContentInfo(localIncl);

                        try
                        {
                            projInfo.IsProjectMigration = true;
                            // Global includes are passed so each local content upgrades against
                            // them; with none, Includes is left as constructed.
                            List<Content> includes = this.GetGlobalIncludes(model);
                            if (includes.Any())
                            {
                                projInfo.Includes = includes.Select(inc => inc.ToIncludeInfo(true)).ToList();
                            }

                            projInfo.Upgrade();
                            //// message only if it really needed an upgrade
                            if (null != projInfo.Project && projInfo.NeedsUpgrade)
                            {
                                result.Add(new MigrationSummary
                                {
                                    Domain = DomainType.Project,
                                    Message = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} Supervision project migrated successfully",
                                    projInfo.Project.Name),
                                    SummaryType = MessageType.Information
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are reported only when the content has a project; otherwise
                            // they are dropped silently.
                            if (null != projInfo.Project)
                            {
                                result.Add(new MigrationSummary
                                {
                                    Domain = DomainType.Project,
                                    Message = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0} Supervision project migration failed due to {1} ",
                                    projInfo.Project.Name,
                                    ex.Message),
                                    SummaryType = MessageType.Error
                                });
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the IEnumerable of Contents included as GlobalContent.
        /// </summary>
        /// <param name="vjcProject">The target VjcProject</param>
        /// <returns>Returns List of Contents</returns>
        private List<Content> GetGlobalIncludes(VjcProject vjcProject)
        {
            // Each global include reference yields its Content.
            List<Content> result = new List<Content>();
            //// GlobalIncludes -> List of ContentReference holding the Content.
            result = vjcProject.GlobalIncludes.Select(x => x.Content).ToList();
            return result;
        }
    }
}
