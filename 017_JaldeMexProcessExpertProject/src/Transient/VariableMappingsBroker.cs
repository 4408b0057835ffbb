namespace JaldeMex.ProcessExpert.Project.Transient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.Project.Contracts;
    using FoundationEssentials.Services;

    /// <summary>
    ///     Variable mappings broker singleton class which provides the mapped variables from the registered extensions.
    /// </summary>
    public class VariableMappingsBroker
    {
        /// <summary>
        ///     Lazily instiated instance of this class
        /// </summary>
        private static readonly Lazy<VariableMappingsBroker> LazyInstance =
            new Lazy<VariableMappingsBroker>(() => new VariableMappingsBroker());

        /// <summary>
        ///     Private object which helps to perform the thread lock instead of using class object
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Guarded by SyncRoot in the Instance getter so extensions are loaded only once even when
        /// first accessed from several threads.
        /// </summary>
        private bool isInitialized;

        /// <summary>
        /// Variable mappings extensions.
        /// </summary>
        private List<IVariableMappingsExtension> variableMappingsExtensions =
            new List<IVariableMappingsExtension>();

        /// <summary>
        ///     Prevents a default instance of the <see cref="VariableMappingsBroker" /> class from being created. Used for
        ///     implementing singleton pattern.
        /// </summary>
        private VariableMappingsBroker()
        {
        }

        /// <summary>
        ///     Gets the VariableMappingsBroker.
        /// </summary>
        public static VariableMappingsBroker Instance
        {
            // Every access takes the lock, not only the first; after initialisation Initialize
            // returns at once, so the cost is the lock itself.
            get
            {
                var instance = LazyInstance.Value;

                if (instance != null)
                {
                    lock (SyncRoot)
                    {
                        instance.Initialize();
                    }
                }

                return instance;
            }
        }

        private void Initialize()
        {
            if (this.isInitialized)
            {
                return;
            }

            // Extensions are fetched from the current service execution context, so the first
            // access must happen where that context is available.
            this.variableMappingsExtensions.AddRange(
                SvcExecutionContext.Current.ServiceHub.ExtensionManager
                    .GetExtension<IVariableMappingsExtension>(typeof(VariableMappingsBroker)));
            this.isInitialized = true;
        }

        /// <summary>
        ///     Gets the mapped variables.
        /// </summary>
        /// <param name="target">The target whose variables are mapped.</param>
        /// <returns> The mapped variables.</returns>
        public IList<string> GetVariableMappings(ControlProject target)
        {
            // The first extension that supports the target wins, so registration order decides
            // between overlapping extensions; if none supports it, First throws
            // InvalidOperationException.
            return this.variableMappingsExtensions
                    .First(e => e.IsSupported(target)).GetMappedVariables(target);
        }
    }
}
