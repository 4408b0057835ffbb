/*
 * Represents one state choice in the State submenu and displays the state's localized name. Handle
 * writes its state into the group's shared UpdateBaseTemplateState command and then executes that
 * command through the context. Because the command is shared, the state must be set before
 * execution.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    public class ListBaseTemplateUpdateStateCommand : Command
    {
        private readonly ListBaseTemplateUpdateStateCollectionCommand _groupCommand;
        private readonly KeyValuePair<String, StateType> state;

        public ListBaseTemplateUpdateStateCommand(ListBaseTemplateUpdateStateCollectionCommand groupCommand, KeyValuePair<String, StateType> state)
        {
            _groupCommand = groupCommand;
            this.state = state;
        }

        public override void Initialize()
        {
            DisplayName = state.Key;
        }

        protected override void Handle()
        {
            _groupCommand.UpdateBaseTemplateStateCommand.State = state.Value;
            Context.Execute(_groupCommand.UpdateBaseTemplateStateCommand);
        }
    }
}
