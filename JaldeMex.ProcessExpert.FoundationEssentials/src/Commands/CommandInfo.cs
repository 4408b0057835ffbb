using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// A job a client asks for: sent over the command service, where its target(s) are reopened
    /// from the data store, then Initialize, CanExecute and Execute run in one transaction.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    [KnownType(nameof(KnownTypes))]
    public abstract partial class CommandInfo
    {
        /// <summary>
        /// The commands, queries and results of the loaded assemblies, so that a derived one is known
        /// wherever this type is serialized.
        /// </summary>
        private static IEnumerable<Type> KnownTypes()
        {
            return KnownTypesProvider.GetKnownTypes(null);
        }

        protected CommandInfo()
        {
            this.IsEnabled = true;
            this.IsVisible = true;
        }

        [DataMember]
        public object Target { get; set; }

        [DataMember]
        public List<object> AllTargets { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public bool IsEnabled { get; set; }

        [DataMember]
        public bool IsVisible { get; set; }

        [DataMember]
        public string ReasonIfDisabled { get; set; }

        [DataMember]
        public bool ShowReasonForDisability { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }

        [DataMember]
        public string IconResourceKey { get; set; }

        /// <summary>
        /// Runs after Target/AllTargets are set; may set IsEnabled, ReasonIfDisabled, DisplayName.
        /// </summary>
        public virtual void Initialize()
        {
        }

        public virtual bool CanExecute()
        {
            return this.IsEnabled;
        }

        public virtual void ValidateVisibility()
        {
        }

        /// <summary>
        /// The command's job on the server. A command shown to the user without a job of its own
        /// (one the client carries out) fails when sent.
        /// </summary>
        public virtual Result Execute()
        {
            return new Result { IsSuccess = false, ReasonForFailure = this.GetType().Name + " has no server job." };
        }
    }

    /// <summary>A command on one target.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public abstract class StaticTargetCommand : UserCommand
    {
    }

    /// <summary>A command on one target that carries trigger arguments.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public abstract class StaticTargetCommandWithArgs : StaticTargetCommand
    {
        [DataMember]
        public CommandTriggerArgs Arguments { get; set; }
    }

    /// <summary>A command on all the selected targets (AllTargets).</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public abstract class StaticMultitargetCommand : UserCommand
    {
    }

    /// <summary>A command the server initializes for a user choice; its data goes back to the client.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public abstract class UserCommand : CommandInfo
    {
        /// <summary>
        /// Prepares a command the client carries out itself, as the server prepares those it offers.
        /// </summary>
        public static void InitCommand(UserCommand command)
        {
            command.Initialize();
        }
    }

    /// <summary>Arguments that go with a command trigger.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Commands")]
    public class CommandTriggerArgs
    {
    }
}
