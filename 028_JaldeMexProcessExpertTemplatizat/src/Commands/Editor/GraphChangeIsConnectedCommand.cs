/*
 * Toggles whether the "is connected" marker is shown on a graph element by wrapping a
 * SwitchIsConnected model command aimed at the element's model. The menu label reflects the state
 * read when the command is initialized, and output-direction exposed elements cannot run it.
 */
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Core.Resources;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Sets/Unsets isConnected flag for GraphElementaryViewModels
    /// </summary>
    [CommandBinding(typeof(IConnected), CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 60, DisplayOrder = 50)]
    public class GraphChangeIsConnectedCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            // The label is fixed at Initialize time: an element that currently has it connected
            // offers "hide", otherwise "show".
            bool hasConnected = ((IConnected)Target).HasConnected();

            DisplayName = hasConnected ? Strings.HideIsConnected : Strings.ShowIsConnected;
            IsEditCommand = true;

            SwitchIsConnected command = new SwitchIsConnected { Aggregate = Context.BaseTemplate};
            command.Target = Target.Model;

            InnerCommand = command;
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Exposed elementary view models in the Output direction are disabled; every other
            // target uses the base enablement.
            if ((Target is GraphExposedElementaryViewModel) && ((GraphExposedElementaryViewModel)Target).Direction == DirectionType.Output)
            {
                return false;
            }

            return base.CanExecuteEditorCommand();
        }
    }
}
