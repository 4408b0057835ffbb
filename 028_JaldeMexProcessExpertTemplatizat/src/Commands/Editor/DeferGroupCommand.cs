using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Iterators;
using JaldeMex.ProcessExpert.FoundationEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
  /// <summary>
    /// Available commands for <see cref="GraphIncludeViewModel"/>
    /// </summary>
  [CommandBinding(typeof(GraphIncludeViewModel), CommandTriggers.PrimaryLeftClick, CommandInvokingEnvironments.EditorWindow, "", DisplayCategory = (int)CommandCategory.Edit, DisplayOrder = 100)]
  public class DeferGroupCommand : GroupCommandEditorCommand
  {
    /// <summary>
    /// Initialize the command properties.
    /// </summary>
    public override void Initialize()
    {
      // The base initialization has to run first because it resets IsEnabled to true.
      base.Initialize();
      IsEditCommand = true;
      DisplayName = Resources.Base.Strings.DeferGroupCommands;
      IsEnabled = true;
    }

        /// <summary>
        /// Populates the group.
        /// </summary>
        public override void PopulateGroup()
        {
          //Create child commands
           InnerCommands.Add(new IncludeDeferUnboundParameters { Target = Target });
           // The three child commands share the group's target and appear in this order:
           // parameters, interfaces, then all unbound items.
           InnerCommands.Add(new IncludeDeferUnboundInterfaces { Target = Target });
           InnerCommands.Add(new IncludeDeferAllUnbound { Target = Target });
        }

        /// <summary>
        /// For Validate visibility of the command inherited class
        /// </summary>
        /// <returns></returns>
        protected override bool IsVisibleEditorCommand()
        {
            var isVisibleEditorCommand = false;

            // Assumes the graph binder is a YDefaultGraphBinder; any other binder makes this cast
            // throw.
            if (((YDefaultGraphBinder)this.Context.Graph.Binder).BaseGraph.ContentManager.IsViewSimplified)
            {
                //When the view is simplified, the defer commands should not appear.
                isVisibleEditorCommand = false;
            }
            else
            {
                // When the view is not simplified, the base rule decides, and that rule always
                // returns true.
                isVisibleEditorCommand = base.IsVisibleEditorCommand();
            }

            return isVisibleEditorCommand;
        }
    }
}
