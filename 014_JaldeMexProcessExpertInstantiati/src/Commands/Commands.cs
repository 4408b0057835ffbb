namespace JaldeMex.ProcessExpert.Instantiation.Commands
{
    /// <summary>
    /// Defines the GetLockOnInstancesForViewing class.
    /// This command is used to lock the instances so that they can be used for viewing, this is more of a secondary validation work than any
    /// functional work - however be careful as it may also need to allow communication channels to be able to function
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "GetLockOnInstancesForViewing", Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
    public class GetLockOnInstancesForViewing : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticMultitargetCommand
    {
        /// <summary>
        /// Free text carried with the lock request; it is serialized as "Purpose" and may be null
        /// if the caller does not set it.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Purpose")]
        public string Purpose { get; set; }

        /// <summary>
        /// Intentionally empty: this command carries no state that needs preparing before it runs.
        /// </summary>
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Defines the CreateFolderParameter class.
    /// This command is used to create a new folder. The command just excepts the rootId and the parameter name. The new folder id will be
    /// returned in the command result
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "CreateFolderParameter", Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
    public class CreateFolderParameter : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommand
    {
        /// <summary>
        /// Empty because the command has no members of its own; the root id and parameter name
        /// arrive through the base target command.
        /// </summary>
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Defines the ReplaceInstanceTemplate class.
    /// This command is used to replace the current template of an instance with a different template.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ReplaceInstanceTemplate", Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
    public class ReplaceInstanceTemplate : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticTargetCommandWithArgs
    {
        /// <summary>
        /// The items to replace travel as trigger arguments (ReplaceTemplateArgs), not as members
        /// of this class, so there is nothing to set up here.
        /// </summary>
        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Defines the UpdateInstanceTemplate class.
    /// This command is used to update the istances template selected with a latest version of the template.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "UpdateInstanceTemplate", Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
    public class UpdateInstanceTemplate : JaldeMex.ProcessExpert.FoundationEssentials.Commands.StaticMultitargetCommand
    {
        /// <summary>
        /// One entry per instance to move to the newer template; the same item type is used by
        /// ReplaceTemplateArgs, so changes to it affect both commands.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "InstancesToUpdate")]
        public System.Collections.Generic.List<JaldeMex.ProcessExpert.Instantiation.Transient.UpdateReplaceTemplateItem> InstancesToUpdate { get; set; }

        /// <summary>
        /// No setup is done, so InstancesToUpdate stays null unless the caller assigns it.
        /// </summary>
        public override void Initialize()
        {
        }
    }
}

namespace JaldeMex.ProcessExpert.Instantiation.Commands.Arguments
{
    /// <summary>
    /// Defines the ReplaceTemplateArgs class.
    /// Holds the items whose template is to be replaced.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "ReplaceTemplateArgs", Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands.Arguments")]
    public class ReplaceTemplateArgs : JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggerArgs
    {
        /// <summary>
        /// The wire name "ReplaceTemplateItems" must match on client and service.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ReplaceTemplateItems")]
        public System.Collections.Generic.List<JaldeMex.ProcessExpert.Instantiation.Transient.UpdateReplaceTemplateItem> ReplaceTemplateItems { get; set; }
    }
}
