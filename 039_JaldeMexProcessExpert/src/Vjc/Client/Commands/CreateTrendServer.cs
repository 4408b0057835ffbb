/*
 * Defines two context-menu commands on the explorer's services node. Both build on
 * CreateExplorerItem and take their captions from resources. The trend server command runs the
 * base creation first and then opens the services frame. The IO server command expands the node
 * first and then runs the base creation.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using V = JaldeMex.ProcessExpert.Vjc.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client.Commands
{
    /// <summary>
    /// Creates a new trend server in this project
    /// </summary>
    [CommandBinding(typeof(ServicesViewModel),
        CommandTriggers.Click,
        CommandInvokingEnvironments.ContextMenu,
        "ProjectExplorer",
        false,
        DisplayCategory = 2,
        DisplayOrder = 3)]
    public class CreateTrendServerWrapper : CreateExplorerItem<V.CreateTrendServer>
    {
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = VjcTextResources.ActionCreateTrendServer;
        }

        public override Result Execute()
        {
            // The base creation runs first. The service frame is opened whatever its result, and
            // that result is returned unchanged.
            Result result = base.Execute();

            ((ServicesViewModel)Target).openServiceFrame();

            return result;
        }
    }

    /// <summary>
    /// Shares display category 2 with the trend server command but sorts after it (order 5 against
    /// 3).
    /// </summary>
    [CommandBinding(typeof(ServicesViewModel),
    CommandTriggers.Click,
    CommandInvokingEnvironments.ContextMenu,
    "ProjectExplorer",
    false,
    DisplayCategory = 2,
    DisplayOrder = 5)]
    public class CreateIoServerWrapper : CreateExplorerItem<V.CreateIoServer>
    {
        public override void Initialize()
        {
            base.Initialize();
            DisplayName = VjcTextResources.ActionCreateIoServer;
        }

        public override Result Execute()
        {
            // expanding tree node. otherwise, the new tree node is not added to treeview as it's not expanded
            ((ProjectTreeItemViewModel)Target).IsExpanded = true;

            // Runs the base creation only after the node has been expanded, so the new child
            // appears in the tree.
            return base.Execute();
        }
    }
}
