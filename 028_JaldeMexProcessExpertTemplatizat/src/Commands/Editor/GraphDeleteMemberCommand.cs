/*
 * Deletes a member from a port in the graph editor, choosing the model command by the kind of view
 * model selected. Elementary members get a DeleteElementary command and any other bound target,
 * the nested view models, gets DeleteNested. Both commands use the editor's aggregate and the port
 * taken from the target's graph parent. Enablement mirrors the chosen inner command, so it depends
 * on Initialize having set InnerCommand first.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Deletes a member from a given funtion
    /// </summary>
    [CommandBinding(typeof(GraphNestedViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, SharedBehaviorGroup = "DeleteMemberCommand", DisplayCategory = 90, DisplayOrder = 50)]
    [CommandBinding(typeof(GraphElementaryViewModel), CommandTriggers.Toolbar | CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, SharedBehaviorGroup = "DeleteMemberCommand", DisplayCategory = 90, DisplayOrder = 50)]

    [KeyInputGestureBinding(ModifierKeys.None, KeyData.Delete)]
    public class GraphDeleteMemberCommand : DeleteCommand
    {
        public object Aggregate { get; set; }

        protected override bool CanExecuteEditorCommand()
        {
            // Reads InnerCommand, which exists only after Initialize has assigned one of the two
            // delete commands.
            return InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            base.Initialize();
            
            // The target must implement IGraphChild and its graph parent's model must be a Port,
            // or the casts below throw.
            GraphElementaryViewModel graphElementaryViewModel = Target as GraphElementaryViewModel;
            if (graphElementaryViewModel != null)
            {
                Templatization.Commands.DeleteElementary deleteElementary = new DeleteElementary { 
                    Aggregate = Context.Editor.Aggregate,
                    Port = (Templatization.Port) ((IGraphChild) Target).GraphParent.Model,
                    Target = graphElementaryViewModel.Model
                };
                InnerCommand = deleteElementary;
                // Returning here keeps the nested-delete path below from replacing the elementary
                // delete.
                return;
            }

            Templatization.Commands.DeleteNested deleteNested = new Templatization.Commands.DeleteNested { 
                Aggregate = Context.Editor.Aggregate,
                Port = (Templatization.Port) ((IGraphChild) Target).GraphParent.Model,
                Target = Target.Model 
            };
            InnerCommand = deleteNested;
        }
    }
}
