/*
 * Registers a context-menu command that shows the last action summary in Vjc project views. It
 * adds nothing of its own: all behavior comes from the base LastActionSummary, and the constructor
 * is empty. The class attributes alone decide which tree nodes and editor items offer the command,
 * and in which menu group and position.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    // Ten bindings, all triggered from the context menu: four for AssignmentEditor view models and
    // six for ProjectExplorer ones. The two TagContainerViewModel entries are distinct types, one
    // qualified with the AssignmentEditor namespace and one not, so each environment gets its own
    // entry. Each binding pairs an environment enum value with the matching name string; keep the
    // two in step when adding one. Most use the Modifiers category with Modifiers_Specific order.
    // VjcContainersViewModel and ServicesViewModel use Creators, the AssignmentEditor
    // ProjectContainerViewModel uses its own display order, and the ServicesViewModel binding
    // leaves out the boolean argument, so it takes the attribute's default.
    [CommandBinding(typeof(JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor.PageContainerViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(VjcProjectViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(TagsViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(VjcContainersViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Creators, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(ClusterViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(PageViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor.TagContainerViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(TagContainerViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_Specific)]
    [CommandBinding(typeof(JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor.ProjectContainerViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.AssignmentEditor, "AssignmentEditor", false, DisplayCategory = (int)CommandDisplayCategories.Modifiers, DisplayOrder = (int)CommandDisplayOrder.Modifiers_SpecificPageStyle)]
    [CommandBinding(typeof(ServicesViewModel), CommandTriggers.OnContextMenu, CommandInvokingEnvironments.ProjectExplorer, "ProjectExplorer", DisplayCategory = (int)CommandDisplayCategories.Creators, DisplayOrder = (int)CommandDisplayOrder.Modifiers_PageStyleDeleteOfPagetype)]

    public class VjcLastActionSummary : JaldeMex.ProcessExpert.ClientEssentials.Commands.LastActionSummary
    {
        ///<summary>
        ///constructor
        ///</summary>
        public VjcLastActionSummary()
        {

        }
    }
}
