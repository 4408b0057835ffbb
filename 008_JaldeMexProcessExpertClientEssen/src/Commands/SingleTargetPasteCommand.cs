/*
 * Pastes clipboard data into one target. Initialize reads the clipboard in the internal format and
 * wraps the items and the target's model in a SingleTargetPaste inner command. CanExecute and
 * ValidateVisibility then check the inner command and the target's CanPaste result. Execute passes
 * the inner command and its arguments to the target's DoPaste. The target is cast to IViewModel,
 * IPasteTarget and ISingleTargetPasteHandler, so it must implement all three.
 */
using System;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Declared for targets implementing ISingleTargetPasteHandler, from the context menu or the
    /// Ctrl+V gesture.
    /// </summary>
    [CommandBinding(typeof (ISingleTargetPasteHandler), CommandTriggers.ContextMenu | CommandTriggers.KeyInput, 
        CommandInvokingEnvironments.All, "", DisplayCategory = 99, DisplayOrder = 2)]
    [KeyInputGestureBinding(ModifierKeys.Control, (KeyData)System.Windows.Input.Key.V)]
    public class SingleTargetPasteCommand : StaticTargetCommand, IWellKnownCommandHolder
    {
        #region Properties

        public UserCommand InnerCommand { get; set; }

        #endregion

        #region Public methods

        public override Result Execute()
        {
            var target = (ISingleTargetPasteHandler)this.Target;
            var args = (SingleTargetPasteArgs) ((SingleTargetPaste) this.InnerCommand).Arguments;
            target.DoPaste(this.InnerCommand, args);

            return new Result { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            if (this.InnerCommand.IsEnabled)
            {
                var pasteItems = ((SingleTargetPasteArgs) ((SingleTargetPaste) this.InnerCommand).Arguments).PasteDataItems;
                // A null or empty item list disables the command with no reason set.
                if (pasteItems == null || pasteItems.Count <= 0)
                {
                    return false;
                }
                var singleTargetPaste = (IPasteTarget) this.Target;
                // At least one pasted item must resolve to an object in the target through its
                // System and Key; if none does, the paste-disabled message is set.
                if (!pasteItems.Any(item => singleTargetPaste.GetTargetObject(item.System, item.Key) != null))
                {
                    ReasonIfDisabled = TextResources.PasteDisableMessage;
                    return false;
                }
                // The first CanPaste value decides whether the command is enabled, while
                // ValidateVisibility uses the second.
                return singleTargetPaste.CanPaste().Item1;
            }
            else
            {
                ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
                return false;
            }
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ActionPaste;
            // The clipboard is read once, here, and the item list is copied into the paste
            // arguments.
            var items = CopyPasteHelper.RetrieveDataInternalFormat();
            AdditionalInfo = DisplayName;
            this.InnerCommand = new SingleTargetPaste
            {
                Target = ((IViewModel)Target).Model,
                Arguments = new SingleTargetPasteArgs { PasteDataItems =items.ToList() }
            };
            IconResourceKey = "IxPaste";
        }

        public override void ValidateVisibility()
        {
            var pasteTarget = (IPasteTarget)Target;
            this.IsVisible = this.InnerCommand.IsVisible && pasteTarget.CanPaste().Item2;
        }
        #endregion
    }
}
