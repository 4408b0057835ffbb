/*
 * Context-menu commands that create a folder in the application explorer, one for ordinary items
 * and one for lazily loaded folders, both reusing CreateExplorerItem with CreateFolder.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(BaseItemViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Client, "ApplicationExplorer",
        DisplayCategory = 1, DisplayOrder = 2)]

    public class CreateFolderWrapper : CreateExplorerItem<CreateFolder>
    {
        public override void Initialize()
        {
            // The same resource text serves as label and as extra info.
            DisplayName = TextResources.ActionCreateFolder;
            AdditionalInfo = TextResources.ActionCreateFolder;

            base.Initialize();
        }
    }

    [CommandBinding(typeof(LazyApplicationFolderViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Client, "ApplicationExplorer",
        DisplayCategory = 0, DisplayOrder = 4)]
    public class CreateLazyFolderWrapper : CreateFolderWrapper
    {
        public override void Initialize()
        {
            // Set before base.Initialize so anything the base reads during setup already sees a
            // lazy target.
            IsLazyTargetItem = true;
            base.Initialize();
        }

        protected override void SetBrowserFlag()
        {
            // An explicit cast: a context of another type throws, while a null one only skips
            // flagging the tree browser.
            var context = (ApplicationExplorerContext)((FolderViewModel)Target).Frame.ContextInfo;
            if (context != null)
            {
                context.Editor.TreeViewBrowserViewModel.IsCreateFolderCommandActivated = true;
            }
        }
    }

}
