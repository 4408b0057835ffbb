using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// The class provides export/import API
    /// </summary>
    public class ExportImportFactory
    {
        /// <summary>
        /// Gets the instance of the export import factory
        /// </summary>
        public static ExportImportFactory Instance
        {
            // Every access runs Initialize, but only the first one loads extensions because of the
            // isInitialized guard.
            get
            {
                var instance = LazyInstance.Value;
                instance.Initialize();
                return instance;
            }
        }

        /// <summary>
        /// A lazy instance of ExportImportFactory
        /// </summary>
        private static readonly System.Lazy<ExportImportFactory> LazyInstance =
            new System.Lazy<ExportImportFactory>(() => new ExportImportFactory());

        private bool isInitialized;

        /// <summary>
        /// Filled once from the extension manager; order is whatever GetExtension returns, and the
        /// first matching entry wins in every dispatch below.
        /// </summary>
        private List<IExportImportFactoryExtension> extensions = new List<IExportImportFactoryExtension>();

        /// <summary>
        /// Prevents from creating new instance outside, make ExportImportFactory singleton
        /// </summary>
        private ExportImportFactory()
        {
        }

        /// <summary>
        /// Initializes the ExportImportFactory
        /// </summary>
        private void Initialize()
        {
            // The guard is not locked, so two threads reaching the first Instance access together
            // could both add the extensions.
            if (this.isInitialized)
            {
                return;
            }

            // Requires SvcExecutionContext.Current to be set on the first Instance access.
            this.extensions.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IExportImportFactoryExtension>(typeof(ExportImportFactory)));

            this.isInitialized = true;
        }
        
        /// <summary>
        /// Validate the importing data. Some plugin implements pre-Import validation.
        /// </summary>
        /// <param name="target">The target Entity</param>
        /// <param name="feedbackResult">Some plugins need to show Feedback on UI</param>
        /// <param name="toValidateList">Record to be validated that is related with the target</param>
        public void ValidatePreImport(Entity target, object feedbackResult, List<object> toValidateList)
        {
            // Only the first extension that accepts the target's runtime type validates; a null
            // target throws. With no match, nothing happens.
            IExportImportFactoryExtension extension = extensions.FirstOrDefault(e => e.CanValidatePreImport(target.GetType()));
            if (extension != null)
            {
                extension.ValidatePreImport(target, feedbackResult, toValidateList);
            }
        }
        /// <summary>
        /// Locks topology domains
        /// </summary>
        /// <param name="purpose">The lock purpose</param>
        /// <param name="targetTopologyEntity">The target topology entity</param>
        public void LockProjectTopologyDomains(string purpose, Entity targetTopologyEntity = null)
        {
            // Always delegates to the first registered extension whatever its type support; with
            // no extensions, locking is silently skipped.
            IExportImportFactoryExtension extension = this.extensions.FirstOrDefault();
            if (extension != null)
            {
                extension.LockProjectTopologyDomainEvents(purpose, targetTopologyEntity);
            }
        }
    }
}
