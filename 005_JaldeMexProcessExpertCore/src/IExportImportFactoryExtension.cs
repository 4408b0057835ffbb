using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// This is to let modules which are dependent on BaseLib put some extra logic into the execution flow of ExportImport
    /// </summary>
    public interface IExportImportFactoryExtension : IServerExtension
    {
        /// <summary>
        /// Determines whether this instance [can validate PreImport] the specified project type.
        /// </summary>
        /// <param name="projectType">Type of the project.</param>
        bool CanValidatePreImport(Type projectType);

        /// <summary>
        /// Validates the pre import operation
        /// </summary>
        /// <param name="target">Import  target</param>
        /// <param name="feedbackResult">Object where all violations are added</param>
        /// <param name="toValidateList">List of objects to validate</param>
        void ValidatePreImport(object target, object feedbackResult, List<object> toValidateList);

        /// <summary>
        /// Locks the project topology.
        /// </summary>
        /// <param name="purpose">The purpose.</param>
        /// <param name="targetTopologyEntity">The target topology entity.</param>
        void LockProjectTopologyDomainEvents(string purpose, Entity targetTopologyEntity = null);
    }
}
