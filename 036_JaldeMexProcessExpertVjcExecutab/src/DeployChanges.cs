namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Both ends match the contract by this namespace, so renaming it stops serialized commands
    /// from being read.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type DeployChanges.")]
    public class DeployChanges :StaticTargetCommand
    {
        /// <summary>
        /// <para>Suppression is OK since we don't need this function to be exposed externally in the near future.</para>
        /// <para>We will remove this suppression if we decide to change this function to be public.</para>
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<DeployableFileInfoHolder> SelectedFileList { get; set; }

        /// <summary>
        /// Make sure the command can be executed
        /// </summary>
        /// <returns>true if the command can be executed</returns>
        public override bool CanExecute()
        {
            // No precondition is checked here, so the command always reports that it can run.
            return true;
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <returns>The result of the computation.</returns>
        public override Result Execute()
        {
            // The cast throws InvalidCastException unless Target is a VjcExecutable, so this
            // command only works when bound to that component.
            VjcExecutable e = (VjcExecutable)this.Target;
            // The list is passed on as received, with no null or empty check; the returned Result
            // is the deployment outcome.
            return e.DeployChanges(this.SelectedFileList);
        }

        /// <summary>
        /// Operation to initialize the property set to its defaults before use.
        /// </summary>
        public override void Initialize()
        {
            // The command is always enabled; no selection state is checked.
            IsEnabled = true;
        }
    }
}
