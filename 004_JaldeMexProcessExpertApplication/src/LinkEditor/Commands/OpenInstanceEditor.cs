using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Linq;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// Command that call EditInstanceViewModel with instance passed as parameter.
    /// </summary>
    [CommandBinding(
        typeof(InstanceViewModel),
        CommandTriggers.ContextMenu | CommandTriggers.DoubleClick,
        CommandInvokingEnvironments.Explorer,
        "LinkEditor",
        false,
        DisplayOrder = 4,
        DisplayCategory = 3)]
    public class OpenInstanceEditor : OpenInstanceEditorFromSearchResult
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>The result.</returns>
        public override Result Execute()
        {
            var instanceViewModel = Target as InstanceViewModel;
            // A target that is not an instance is ignored but still reported as success.
            if (instanceViewModel == null) return new Result { IsSuccess = true };
            // Finds the application explorer frame for the same system as the instance, because
            // editing goes through that explorer's context. If no such frame exists, the command
            // reports failure.
            var applicationExplorerFrame = instanceViewModel.Frame.RootWorkspace.AllFrames.ToList().FirstOrDefault(x => x.InternalName.Equals("ApplicationExplorer") && x.System == ((InstanceViewModel)Target).Frame.System);
            if (applicationExplorerFrame == null) return new Result { IsSuccess = false };
            ((ApplicationExplorerContext)((IContextProvider)applicationExplorerFrame).ContextInfo).EditExplorerItem(instanceViewModel.ApplicationInstanceModel);
            return new Result { IsSuccess = true };
        }
    }
}
