/*
 * Builds a State submenu for a base template list item. Initialize creates one
 * UpdateBaseTemplateState command aimed at the item's base template, and that command's IsEnabled
 * drives both this group's visibility and its CanExecute. PopulateGroup adds one child command for
 * each state other than the current one, and every child shares that same inner command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TemplatizationResources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, 
        DisplayOrder = 0, DisplayCategory = 71)]
    public class ListBaseTemplateUpdateStateCollectionCommand : CommandGroupWithoutFeedback, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }
        /// <summary>
        /// Casts the inner command back to its concrete type so child commands can set its State.
        /// </summary>
        public UpdateBaseTemplateState UpdateBaseTemplateStateCommand { get { return (UpdateBaseTemplateState)InnerCommand; } }

        public override void Initialize()
        {
            base.Initialize();
            DisplayName = TemplatizationResources.Strings.State;
            IsEnabled = true;
            InnerCommand = new UpdateBaseTemplateState { Target = ((ListBaseTemplate)Target).BaseTemplate };
        }

        public override Boolean CanExecute()
        {
            return InnerCommand.IsEnabled;
        }

        public override void ValidateVisibility()
        {
            IsVisible = InnerCommand.IsEnabled;
        }

        public override void PopulateGroup()
        {
            foreach (var state in GetStates(((ListBaseTemplate)Target).BaseTemplate.State))
            {
                InnerCommands.Add(new ListBaseTemplateUpdateStateCommand(this, state));
            }
        }

        /// <summary>
        /// Maps each localized state name to its StateType, sorts by the display text and drops the
        /// current state, so the menu order follows the language of the resources. For example,
        /// when the current state is Deprecated, the Approved and Obsolete entries remain. The
        /// three strings must differ, or the dictionary initializer throws ArgumentException.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, StateType>> GetStates(StateType state)
        {
            var _states = new Dictionary<String, StateType>{
                {TemplatizationResources.Strings.Approved, StateType.Approved},
                {TemplatizationResources.Strings.Deprecated, StateType.Deprecated},
                {TemplatizationResources.Strings.Obsolete, StateType.Obsolete}
            };
            var ascStates = from item in _states
                            orderby item.Key ascending
                            select item;
            return (from item in ascStates
                    where (item.Value != state)
                    select item).ToList();
        }
    }
}
