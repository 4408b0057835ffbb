/*
 * Unlike most commands here, it derives from StaticTargetCommand and declares its own serialized
 * Arguments member of type CommandTriggerArgs.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Name = "PasteInstances", Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class PasteInstances : StaticTargetCommand
    {
        /// <summary>
        /// Null until assigned; serialized under the name Arguments, which both sides must share.
        /// </summary>
        private CommandTriggerArgs _arguments;
        [DataMember(Name = "Arguments")]
        public CommandTriggerArgs Arguments
        {
            get { return _arguments; }
            set { _arguments = value; }
        }

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Empty, with no base call, so Initialize leaves Arguments untouched.
        /// </summary>
        public override void Initialize()
        {
            
        }
    }
}
