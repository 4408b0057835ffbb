/*
 * Opens an application folder in its own closable work frame when a FolderViewModel is
 * double-clicked in the application explorer. The base OpenExplorerItem drives the flow, and this
 * class supplies the root id, the frame content and the frame settings.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    [CommandBinding(typeof(FolderViewModel), CommandTriggers.DoubleClick, CommandInvokingEnvironments.SelectedItem, "ApplicationExplorer")]
    public class OpenApplicationItem : OpenExplorerItem<FrameViewModel, FolderViewModel>
    {
        protected override object RootId()
        {
            // The model key, formatted with the current culture, serves as the root id.
            return Model.Key.ToString(CultureInfo.CurrentCulture);
        }

        protected override FrameViewModel FrameContent()
        {
            var applicationFolderViewModel = (FolderViewModel)Target;
            // Assumes the target's frame shows a SystemsDomainExplorerViewModel. The new frame
            // combines the folder model, cast to ApplicationFolder, with that explorer's model and
            // the folder's hierarchy level.
            var domainExplorerViewModel = (SystemsDomainExplorerViewModel)((IViewModel)Target).Frame.Content;
            return new FrameViewModel((ApplicationFolder)applicationFolderViewModel.Model, domainExplorerViewModel.Model, applicationFolderViewModel.HierarchyLevel);
        }

        protected override void InitializeFrame(IViewFrame workFrame)
        {
            // The frame title is the model's Identifier.
            workFrame.Content.Title = Model.Identifier;
            workFrame.IconResourceKey = "Application";
            workFrame.IsClosable = true;
        }
    }
}
