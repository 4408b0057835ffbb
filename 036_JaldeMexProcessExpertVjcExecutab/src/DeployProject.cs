namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    using JaldeMex.ProcessExpert.Topology;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using System.Diagnostics.CodeAnalysis;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// This shares its contract namespace with DeployChanges, so the two data contract names must
    /// stay distinct.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    public class DeployProject :StaticTargetCommand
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
            // No precondition is checked, so the command always reports that it can run.
            return true;
        }

        /// <summary>
        /// Gets the result.
        /// </summary>
        /// <returns>The result of the computation.</returns>
        public override Result Execute()
        {
            // The cast throws InvalidCastException unless Target is a VjcExecutable.
            VjcExecutable e = (VjcExecutable)this.Target;
            // This deploys the whole built project, unlike DeployChanges, while passing the same
            // kind of list unchecked, even when it is null.
            return e.DeployBuiltProject(this.SelectedFileList);
        }

        /// <summary>
        /// Operation to initialize the property set to its defaults before use.
        /// </summary>
        public override void Initialize()
        {
            // The command is enabled by default, whatever files are selected.
            IsEnabled = true;
        }
    }
}
