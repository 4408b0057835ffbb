/*
 * Adds a "create workspace" entry to the canvas right-click menu of workspace view models. The
 * entry is offered only when the target is the root workspace view model. Visibility and
 * enablement both test that type, so the entry is hidden on other workspace nodes. Execute's cast
 * to the root type depends on that check.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    [CommandBinding(typeof(WorkSpaceViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.Canvas, "",
         DisplayOrder = 30)]
    public class CreateWorkSpace : StaticTargetCommand
    {
        public override Result Execute()
        {
            ((AssetWorkSpaceRootViewModel)Target).CreateWorkSpace();
            // Returns a Result with default values; nothing is set on it here.
            return new Result();
        }

        public override void ValidateVisibility()
        {
            // Hidden rather than just disabled for any workspace view model that is not the root.
            IsVisible = Target is AssetWorkSpaceRootViewModel;
        }

        public override bool CanExecute()
        {
            return (Target is AssetWorkSpaceRootViewModel);
        }

        public override void Initialize()
        {
            DisplayName = ApplicationTextResources.CreateWorkspace;
        }
    }
}
