/*
 * Binds the CreateExplorerItem behaviour for CreateGroup to a button on group nodes of the systems
 * explorer. It appears first in its category under the create-folder label.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Systems.Commands;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(GroupViewModel),
                    CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction,
                    "SystemsExplorer", DisplayCategory = 2, DisplayOrder = 1)]
    public class CreateGroupWrapper : CreateExplorerItem<CreateGroup>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Set after base.Initialize so that this label replaces any name the base call
            // assigns.
            this.DisplayName = TextResources.ActionCreateFolder;
        }
    }
}
