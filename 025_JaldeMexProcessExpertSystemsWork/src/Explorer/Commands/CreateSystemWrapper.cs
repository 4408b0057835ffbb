/*
 * Binds the CreateExplorerItem behaviour for CreateSystem to a button on group nodes of the
 * systems explorer. DisplayOrder 2 places it after the create-folder command in the same category.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(GroupViewModel),
                    CommandTriggers.Button, CommandInvokingEnvironments.ProgramAction,
                    "SystemsExplorer", DisplayCategory = 2, DisplayOrder = 2)]
    public class CreateSystemWrapper : CreateExplorerItem<CreateSystem>
    {
        public override void Initialize()
        {
            base.Initialize();
            // Assigned after base.Initialize so this label takes precedence; the text comes from
            // SystemsTextResources rather than TextResources.
            this.DisplayName = SystemsTextResources.ActionCreateSystem;
        }
    }
}
