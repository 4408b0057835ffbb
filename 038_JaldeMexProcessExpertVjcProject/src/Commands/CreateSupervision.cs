using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Creates a Supervision project
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateSupervision : CreateExBase<JaldeMex.ProcessExpert.Project.Project, ProjectDomainRoot>
    {
        /// <summary>
        /// Performs the task of creating the project
        /// </summary>
        /// <param name="aggregate">The aggregate.</param>
        /// <returns>A project instance</returns>
        protected override JaldeMex.ProcessExpert.Project.Project Create(ProjectDomainRoot aggregate)
        {
            // The transaction is marked complete only after VjcProject.Create returns; if Create
            // throws, the record is disposed still incomplete.
            using (var transaction = new TransactionRecord("Create", aggregate.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Supervision Project"), "Supervision Project"))
            {
                JaldeMex.ProcessExpert.Project.Project project = VjcProject.Create(aggregate);
                transaction.Complete = true;
                return project;
            }
        }

        /// <summary>
        /// Returns whether the create can proceed
        /// </summary>
        /// <param name="aggregate">The domain root aggregated by the project</param>
        /// <param name="cannotCreateReason">Reason for inability to create</param>
        /// <returns>True if creation can proceed, false otherwise</returns>
        protected override bool CanCreate(ProjectDomainRoot aggregate, out string cannotCreateReason)
        {
            // Whether a project can be created is decided by VjcProject alone; the aggregate
            // passed in is not consulted.
            return VjcProject.CanCreate(out cannotCreateReason);
        }
    }
}
