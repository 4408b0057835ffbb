/*
 * Pastes clipboard data into several selected paste targets at once. Initialize must run first,
 * because it builds the MultitargetPaste inner command that CanExecute, Execute and
 * ValidateVisibility all read. The paste itself and its acceptance check are handed to the
 * IMultitargetPasteHandler that is the frame content of the first selected view model.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Declared for the context menu with no target type, and for the Ctrl+V gesture.
    /// </summary>
    [CommandBinding(null, CommandTriggers.ContextMenu, CommandInvokingEnvironments.All, "", DisplayCategory = 100, DisplayOrder = 2)]
    [KeyInputGestureBinding(ModifierKeys.Control, (KeyData)System.Windows.Input.Key.V)]
    public class MultitargetPasteCommand : DynamicTargetCommand, IWellKnownCommandHolder
    {
        #region Properties

        public UserCommand InnerCommand { get; set; }

        #endregion

        #region Public methods

        public override Result Execute()
        {
            // Every selected object must be an IViewModel; the whole list goes to the handler of
            // the first one's frame.
            var multitargetPasteHandler = this.SelectedObjects.Cast<IViewModel>().ToList();
            ((IMultitargetPasteHandler)multitargetPasteHandler.First().Frame.Content).DoPaste(multitargetPasteHandler, this.InnerCommand);
            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {           
            if (!ContextMenuHelper.EnableContextMenuOption(this.Target))
            { 
                return false;
            }
            // The checks run in order. The inner command must be enabled. The selection must not
            // be a single item and must hold only IPasteTarget objects. The handler must accept
            // the paste. The clipboard must hold at least one item in the internal format.
            if (this.InnerCommand.IsEnabled)
            {
                //The behavior of Multicellpaste is not changed.
                //for Multicellpaste command  we cant check if object selected is PasteTarget.
                if (SelectedObjects.Count == 1 || !SelectedObjects.All(item => item is IPasteTarget))
                {
                    return false;
                }
                var multitargetPasteHandler = this.SelectedObjects.Cast<IViewModel>().ToList();
                if (!((IMultitargetPasteHandler)multitargetPasteHandler.First().Frame.Content).CanPaste(multitargetPasteHandler, this.InnerCommand))
                {
                    // Only the handler refusal sets a reason; the selection and clipboard checks
                    // return false without one.
                    ReasonIfDisabled = TextResources.PasteDisableMessage;
                    return false;
                }
                var items = CopyPasteHelper.RetrieveDataInternalFormat();
                return items != null && items.Count > 0;
            }
            else
            {
                // A disabled inner command passes its own reason through.
                ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
                return false;
            }
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ActionPaste;
            IconResourceKey = "IxPaste";

            // The paste arguments are built from the selection as it stands when Initialize runs.
            var pasteArguments = CopyPasteHelper.CreateMultitargetPasteArgs(this.SelectedObjects.Cast<IViewModel>());

            this.InnerCommand = new MultitargetPaste { Arguments = pasteArguments,
                Target = ((object) this.Target)
            };
        }
        
         public override bool IsCommandAvailableForSelection(List<object> selectedObjects)
        {
            // Exactly one selected object never qualifies; any other count needs every object to
            // be an IPasteTarget.
            if (selectedObjects.Count != 1)
            {
                //The behavior of Multicellpaste is not changed.
                //for Multicellpaste command  we cant check if object selected is PasteTarget.
                return selectedObjects.All(item => item is IPasteTarget);
            }
            return false;
        }

        public override object GetBindingTarget(List<object> selectedObjects)
        {
            var viewModel = selectedObjects.ElementAt(0) as IViewModel;

            // Returns null unless the first item is a view model whose frame content is an
            // IMultitargetPasteHandler; otherwise returns that handler's Handler.
            if (viewModel == null || !(viewModel.Frame.Content is IMultitargetPasteHandler))
            {
                return null;
            }

            return ((IMultitargetPasteHandler)viewModel.Frame.Content).Handler;
        }

        public override void ValidateVisibility()
        {
            // ANDs the second CanPaste value over the IPasteTarget items and skips all other
            // items; with no such items the result stays true.
            bool pasteEnabled = this.SelectedObjects.Where(item => item is IPasteTarget).Cast<IPasteTarget>().Aggregate(
                true, (current, selectedObject) => current && selectedObject.CanPaste().Item2);

            this.IsVisible = pasteEnabled && this.InnerCommand.IsVisible;
        }

        #endregion
    }
}
