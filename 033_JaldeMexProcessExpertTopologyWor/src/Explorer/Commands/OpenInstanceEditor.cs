using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	/// <summary>
	/// Command which opens an instance editor.
	/// Shipped command.  Do not rename or remove this command.
	/// Start Command that Shows a PropertiesEditor.
	/// </summary>
	[CommandBindingAttribute(typeof(GridEntityViewModel), CommandTriggers.Default | CommandTriggers.KeyBoard | CommandTriggers.DoubleClick, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", DisplayCategory = 201, DisplayOrder = 1)]
	[KeyInputGestureBindingAttribute(KeyData.Enter)]
	public class OpenInstanceEditor : ShowProperties
	{
	}

    #region Anti commands

    /// <summary>
    /// Bound to GridEntityViewModel with an empty explorer name, where it voids ShowProperties.
    /// OpenInstanceEditor derives from ShowProperties and is bound to "TopologyExplorer", so there
    /// the editor opens through the Default, Enter and double-click triggers.
    /// </summary>
    [CommandBinding(typeof(GridEntityViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "")]
    public class ShowPropertiesAntiCommand : AntiCommand
    {
        public override void Initialize()
        {
            
        }
        /// <summary>
        /// Gets the command list that shouldn't execute.
        /// </summary>
        /// <value>The command to be voided list.</value>
        public override System.Collections.ObjectModel.ReadOnlyCollection<System.Type> CommandsToBeVoided
        {
            get
            {
                // A new list is built on every read. Only ShowProperties is voided.
                return new System.Collections.ObjectModel.ReadOnlyCollection<System.Type>(new System.Collections.Generic.List<System.Type>
                    {
                        typeof(ShowProperties)
                    });
            }
        }

        /// <summary>
        /// Gets the command list that should only execute. If [CommandsToBeVoided] is not empty, it will be set to "Does Not Apply"
        /// </summary>
        /// <value>The command allowed list.</value>
        public override System.Collections.ObjectModel.ReadOnlyCollection<System.Type> CommandsAllowed
        {
            get
            {
                // Empty allowed list; per the summary above it does not apply while
                // CommandsToBeVoided has entries.
                return new System.Collections.ObjectModel.ReadOnlyCollection<System.Type>(new System.Collections.Generic.List<System.Type>
                {
                });
            }
        }
        /// <summary>
        /// Determines whether this instance can execute this instance.
        /// </summary>
        /// <returns>
        /// true if this instance can execute this instance; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }
    }

    #endregion
}
