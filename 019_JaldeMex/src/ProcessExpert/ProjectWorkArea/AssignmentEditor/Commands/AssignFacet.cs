using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;



namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands
{
    /// <summary>
    /// Command used to Assign Facets
    /// </summary>
    [CommandBinding(typeof(ProjectViewModel), CommandTriggers.Click, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", DisplayOrder = 2, DisplayCategory = 1)]
    public class AssignFacet : StaticTargetCommand
    {
        /// <summary>
        /// Execute 
        /// </summary>
        /// <returns>
        /// The result of command execution
        /// </returns>
        public override Result Execute()
        {
            // The target is cast directly, so this command assumes the binding only offers it on a
            // ProjectViewModel.
            ProjectViewModel prjvm = (ProjectViewModel)this.Target;
            // The second argument is passed as null; LoadData is called on the editor the helper
            // returns, so that editor must be non-null.
            OpenFrameHelper.OpenAssignmentEditor(prjvm,null).LoadData();
            // Success is reported whatever the editor load does.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Whether command can be executed
        /// </summary>
        /// <returns>
        /// Returns true if can execute command
        /// </returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initial method
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = ProjectTextResources.AssignFacets;
        }
    }
}
