/*
 * Routes export and import requests to executable export/import extensions obtained from the
 * service hub's extension manager. The lazily created single instance loads the extensions on the
 * first read of Instance, and later reads skip that step through isInitialized. Export-side calls
 * pick the first extension whose IsSupported accepts the project, while import-side and executable
 * queries take the first registered extension. When no extension applies, each method falls back
 * to a neutral result: null, an empty ImportResult, an empty list, or no action.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Project.Commands;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    public class ExportImportBroker
    {
        private static readonly Lazy<ExportImportBroker> LazyInstance = new Lazy<ExportImportBroker>(() => new ExportImportBroker());
       
        private ExportImportBroker() { }

        public static ExportImportBroker Instance
        {
            get
            {
                ExportImportBroker instance = LazyInstance.Value;

                if (instance != null)
                {
                    // Initialize runs on every access but loads the extensions only once, because
                    // it returns early when isInitialized is set.
                    instance.Initialize();
                }

                return instance;
            }
        }

        private bool isInitialized;
        /// <summary>
        /// This list is filled once in Initialize. Registration order decides which extension
        /// FirstOrDefault picks.
        /// </summary>
        private readonly List<IExecutableExportImportExtension> exportImportExtensions = new List<IExecutableExportImportExtension>();

        private void Initialize()
        {
            if (isInitialized)
            {
                return;
            }

            exportImportExtensions.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IExecutableExportImportExtension>(typeof(ExportImportBroker)));

            isInitialized = true;
        }

        internal NodeItem CreateExportHierarchy(Project project)
        {
            // Only extensions that report support for this project are considered. A null result
            // means no extension handled it.
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault(e => e.IsSupported(project));

            return exportImportExtension != null ? exportImportExtension.CreateExportHierarchy(project) : null;
        }

        internal void Export(IFormatter formatter, Project project, NodeItem projectNode)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault(e => e.IsSupported(project));

            if (exportImportExtension != null)
            {
                exportImportExtension.Export(formatter, project, projectNode);
            }
        }

        internal NodeItem CreateImportHierarchy(IFormatter formatter, string projectName)
        {
            // Import receives only a formatter and a name, so the first registered extension is
            // used without an IsSupported check.
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            return exportImportExtension != null ? exportImportExtension.CreateImportHierarchy(formatter, projectName) : null;
        }

        internal ImportResult Import(IExternalizable records, string projectName, NodeItem projectNode)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            // When no extension exists, an empty ImportResult is returned rather than null.
            return exportImportExtension != null
                ? exportImportExtension.Import(records, projectName, projectNode)
                : new ImportResult();
        }

        internal ImportResult ImportCommunicationMapping(IExternalizable records, string projectName, NodeItem projectNode)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            return exportImportExtension != null
                ? exportImportExtension.ImportCommunicationMapping(records, projectName, projectNode)
                : new ImportResult();
        }

        internal IList<string> ValidateExecutable(Dictionary<NodeItem, IExternalizable> executableRecords)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            // When no extension is present, an empty list of validation messages is returned.
            return exportImportExtension != null ? exportImportExtension.ValidateExecutable(executableRecords) : new List<string>();
        }

        internal void SetBuildStateAfterImport(IExternalizable records, string projectName, NodeItem projectNode)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            if (exportImportExtension != null)
            {
                exportImportExtension.SetBuildStateAfterImport(records, projectName, projectNode);
            }
        }

        internal IList<ControlExecutable> GetControlExecutables(Project project)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            // These executable queries return null when no extension exists, so callers must check
            // for null.
            return exportImportExtension != null
                ? exportImportExtension.GetControlExecutables(project)
                : null;
        }

        internal IList<SupervisionExecutable> GetSupervisionExecutables(Project project)
        {
            IExecutableExportImportExtension exportImportExtension = exportImportExtensions.FirstOrDefault();

            return exportImportExtension != null
                ? exportImportExtension.GetSupervisionExecutables(project)
                : null;
        }
    }
}
