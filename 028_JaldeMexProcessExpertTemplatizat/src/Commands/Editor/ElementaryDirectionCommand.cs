/*
 * Offers a command on an elementary graph node that switches its direction between producer and
 * consumer. Initialize reads the current direction from the target's model, names the command
 * after the opposite direction, and wraps an UpdatePortElementaryDirection server command that
 * carries that new direction, the element, its owning port and the context's base template.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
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
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.D)]
    [CommandBinding(typeof(GraphElementaryViewModel), CommandTriggers.PrimaryLeftClick | CommandTriggers.SecondaryLeftClick, CommandInvokingEnvironments.EditorWindow, null, false, DisplayCategory = (int)CommandCategory.Edit, DisplayOrder = 60)]
    public class ElementaryDirectionCommand : EditorServerCommand
    {
        /// <summary>
        /// Gets the direction.
        /// </summary>
        /// <returns>Indicates if direction is producer or consumer.</returns>
        private bool IsProducer()
        {
            // Every value other than Consumer counts as producer, so such an element is offered,
            // and switched to, Consumer.
            return ((Elementary)((ViewModelBase)Target).Model).Direction != DirectionType.Consumer;
        }

        /// <summary>
        /// Initialize command.
        /// </summary>
        public override void Initialize()
        {
            var element = (Elementary)((ViewModelBase)Target).Model;
            this.IconResourceKey = "TwsMenuSwitch";
            IsEditCommand = true;

            // The label names the direction the element will get: a producer shows the Consumer
            // text, a consumer the Producer text, inserted into the UseAs format with the current
            // culture.
            this.DisplayName =
                this.AdditionalInfo =
                string.Format(CultureInfo.CurrentCulture, Strings.UseAs, this.IsProducer() ? Strings.Consumer : Strings.Producer);

            // NewDirection is chosen by the same test as the label, so the text and the change
            // always agree; the element's Owner is cast to Port, which throws InvalidCastException
            // if the owner is not a port.
            InnerCommand = new UpdatePortElementaryDirection
            {
                Aggregate = this.Context.BaseTemplate,
                NewDirection = IsProducer() ? DirectionType.Consumer : DirectionType.Producer,
                Port = (Port)element.Owner,
                Target = element                
            };
        }
    }
}
