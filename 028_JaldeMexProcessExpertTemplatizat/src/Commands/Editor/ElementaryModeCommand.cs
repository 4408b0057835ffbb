/*
 * Offers a command that switches an elementary between direct mode and the other mode. The current
 * mode is asked of the editor's aggregate view model, and Initialize uses it to pick the icon and
 * to build an UpdatePortElementaryMode server command that requests the opposite mode for the
 * element and its owning port.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
	/// Available commands for <see cref="GraphElementaryViewModel"/>
	/// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.M)]
    [CommandBinding(typeof(GraphElementaryViewModel), CommandTriggers.PrimaryLeftClick | CommandTriggers.SecondaryLeftClick, CommandInvokingEnvironments.EditorWindow, null, false, DisplayCategory = (int)CommandCategory.Edit, DisplayOrder = 61)]
    public class ElementaryModeCommand : EditorServerCommand
    {
        /// <summary>
        /// Gets the mode.
        /// </summary>
        /// <returns>Indicates if it is direct or not.</returns>
        private bool IsDirect()
        {
            // The cast requires the editor's aggregate view model to be an InterfaceViewModel; any
            // other type throws InvalidCastException.
            return ((InterfaceViewModel)this.Context.Editor.AggregateViewModel).IsDirectMode((Elementary)((ViewModelBase)Target).Model);
        }

        /// <summary>
        /// Initialize the command.
        /// </summary>
        public override void Initialize()
        {
            var element = (Elementary)((ViewModelBase)Target).Model;                        
            // The icon depends on the mode at Initialize time: a direct element shows
            // TwsMultiDestination, any other TwsUniqueDestination.
            this.IconResourceKey = IsDirect() ? "TwsMultiDestination" : "TwsUniqueDestination";            
            this.IsEditCommand = true;
            this.DisplayName = this.AdditionalInfo = Strings.SwitchMode;
            // ToDirectMode negates the current mode, so a direct element is asked to leave direct
            // mode and any other element to enter it.
            this.InnerCommand = new UpdatePortElementaryMode
            {
                Aggregate = this.Context.BaseTemplate,
                ToDirectMode = !this.IsDirect(),
                Port = (Port)element.Owner,
                Target = element
            };
        }
    }
}
