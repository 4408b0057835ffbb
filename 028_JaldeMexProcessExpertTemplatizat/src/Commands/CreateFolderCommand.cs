/*
 * Context-menu command that creates a folder under a graph group, offered on right-click for both
 * a group and the template explorer. Initialize builds the inner CreateFolder command from the
 * resolved group's model and sets the caption, and Handle later passes that same group and inner
 * command to the context.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using CreateFolder = JaldeMex.ProcessExpert.Templatization.Commands.CreateFolder;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.CreateFolderCommand
    /// </summary>
    [CommandBinding(typeof(GraphGroup), Triggers = CommandTriggers.RightClick, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.New, DisplayOrder = 0)]
    [CommandBinding(typeof(TemplateExplorer), Triggers = CommandTriggers.RightClick, InvokingEnvironment = CommandInvokingEnvironments.Text, DisplayCategory = CommandOrderCatalog.New, DisplayOrder = 0)]
    public class CreateFolderCommand : ExplorerServerCommand
    {
        /// <summary>
        /// Resolves the group from whichever bound target invoked the command: the target itself
        /// when it is a GraphGroup, otherwise the explorer's AggregateViewModel, and any other
        /// target type throws on the cast.
        /// </summary>
        private GraphGroup GraphGroup
        {
            get
            {
                return Target is GraphGroup ? (GraphGroup)Target : ((TemplateExplorer)Target).AggregateViewModel;
            }
        }

        /// <summary>
        /// Initialize method for CreateFolder function
        /// </summary>
        public override void Initialize()
        {
            InnerCommand = new Templatization.Commands.CreateFolder { Aggregate = GraphGroup.Model };
            DisplayName = TextResources.ActionCreateFolder;
        }

        protected override void Handle()
        {
            // Relies on Initialize having stored a CreateFolder in InnerCommand, since the cast
            // reads it back as that type.
            Context.CreateFolder(GraphGroup, (CreateFolder)InnerCommand);
        }

        /// <summary>
        /// Always executable, because no state of the inner command is checked here.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }
    }
}
