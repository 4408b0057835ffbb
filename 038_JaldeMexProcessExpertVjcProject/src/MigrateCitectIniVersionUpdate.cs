namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.Vjc.Common;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

    /// <summary>
    /// Class for migrating Citect ini file.
    /// </summary>
    [MigrateAttribute(SystemType.Studio, DomainType.Project)]
    [SuppressMessage("PESRules.PESStyleRules", "SE3002:ShouldBeInNameSpace", Justification = "Reviewed. Suppression is OK here.")]
    public class MigrateCitectIniVersionUpdate : IMigrationData
    {
        /// <summary>
        /// Determines whether instances of this class are able to migrate a dataset.
        /// </summary>
        /// <param name="fromVersion">The current version of the data being migrated.</param>
        /// <param name="toVersion">The version of the data after migration.</param>
        /// <returns>Returns true if the instance indicates it can migrate.</returns>
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            // Runs only for a move from 4.6.1 to 4.7.0; revision numbers are ignored.
            if (fromVersion.Major == 4 && fromVersion.Minor == 6 && fromVersion.Build == 1 && toVersion.Major == 4 && toVersion.Minor == 7 && toVersion.Build == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets or sets the Citect Configuration Path.
        /// </summary>
        public string ConfigPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the Citect Bin Path.
        /// </summary>
        public string BinPath
        {
            get;
            private set;
        }

        /// <summary>
        /// Enforces a specific migration strategy on the inheriting class.
        /// </summary>
        /// <returns>returns the list of migration summaries</returns>
        public List<MigrationSummary> MigrateData()
        {
            List<MigrationSummary> result = new List<MigrationSummary>();
            // Paths are read once and shared by every project.
            IEnumerable<VjcProject> studioModels = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
            //// Cache local citect paths information.
            this.GetCitectPaths();

            // Falls back to the default project paths when the tool query failed or returned empty
            // values.
            if (string.IsNullOrEmpty(this.ConfigPath))
            {
                //// Use the values from default vjc project data.
                this.ConfigPath = VjcProjectHelper.ConfigPath;
            }

            if (string.IsNullOrEmpty(this.BinPath))
            {
                //// Use the values from default vjc project data.
                this.BinPath = VjcProjectHelper.BinPath;
            }

            // The config path names a file; only its directory is passed on, e.g.
            // C:\Cfg\Citect.ini becomes C:\Cfg.
            FileInfo configPath = new FileInfo(this.ConfigPath);
            this.ConfigPath = configPath.DirectoryName;

            foreach (VjcProject model in studioModels)
            {
                try
                {
                    // Only projects that already generated Citect.ini are updated; others are
                    // skipped with no summary.
                    if (model.Generated.Files.Any() && model.Generated.ContainFile("Citect.ini"))
                    {
                        VjcProjectHelper.UpdateCitectIni(model, this.BinPath, this.ConfigPath);

                        MigrationSummary messages = new MigrationSummary
                        {
                            Domain = DomainType.Project,
                            Message = string.Format(
                                CultureInfo.InvariantCulture,
                                "{0} Updated the citect file",
                                model.Identifier),
                            SummaryType = MessageType.Information
                        };

                        result.Add(messages);
                    }
                }
                catch (Exception ex)
                {
                    // A failure in one project is recorded and the loop goes on with the rest.
                    MigrationSummary messages = new MigrationSummary
                    {
                        Domain = DomainType.Project,
                        Message = string.Format(
                            CultureInfo.InvariantCulture,
                            "{0} Updated the citect file failed with the exception {1}",
                            model.Identifier,
                            ex.Message),
                        SummaryType = MessageType.Error
                    };

                    result.Add(messages);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the Citect Information from Citect.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Generic catch is required as part of global exception handling strategy")]
        private void GetCitectPaths()
        {
            // The slot is always released, even when the query throws.
            ToolSlotManager.ToolSlot slot = VjcToolConnector.TryGetNewSlot();
            try
            {
                try
                {
                    // A failed query leaves the paths unset; the caller then uses its defaults.
                    CitectIniResult result = slot.Execute(new GetCitectInformation()) as CitectIniResult;
                    this.BinPath = result.CitectBinPath;
                    this.ConfigPath = result.CitectConfigPath;
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Citect: exception occured while getting the Citect information " + ex.Message);
                }
            }
            finally
            {
                slot.Release();
            }
        }
    }
}
