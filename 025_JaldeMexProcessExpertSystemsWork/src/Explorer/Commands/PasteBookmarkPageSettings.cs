/*
 * Pastes bookmark/page settings copied by CopyBookmarkPageSettings into a bookmark page list,
 * through Ctrl+V or the list's context menu. CanExecute reloads the copiedSettings field from the
 * clipboard on every call. Execute reads only that field, never the clipboard, so it depends on an
 * earlier CanExecute call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls.PasswordBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using Key = System.Windows.Input.Key;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// PasteBookmarkPageSettings COMMAND
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, (KeyData)Key.V)]
    [CommandBinding(typeof(BookMarkPageListViewModel),
                   CommandTriggers.ListItemSelected,
                   CommandInvokingEnvironments.ContextMenuItemInstance,
                   "",
                   DisplayCategory = 99, DisplayOrder = 2)]
    public class PasteBookmarkPageSettings : StaticTargetCommand
    {
        /// <summary>
        /// Refilled by CanExecute and read by Execute; it holds whatever the last availability
        /// check found.
        /// </summary>
        private List<BookmarkPageSettingsTransient> copiedSettings = new List<BookmarkPageSettingsTransient>();

        public override bool CanExecute()
        {
            // Every CanExecute call replaces the list with the current clipboard content.
            copiedSettings.Clear();
            // GetClipboardContent appends, so the Clear above keeps repeated checks from piling up
            // duplicates.
            GetClipboardContent();
            return copiedSettings.Any();
        }

        private void GetClipboardContent()
        {
            IDataObject iData = Clipboard.GetDataObject();
            if (iData != null && iData.GetDataPresent(TextResources.StruxureWare))
            {
                // This is an explicit cast, so data under this key that is not this list type
                // throws InvalidCastException; a null value is ignored below.
                var bookmarkPageSettingsData = (List<BookmarkPageSettingsTransient>)iData.GetData(TextResources.StruxureWare);
                if (bookmarkPageSettingsData != null)
                {
                    copiedSettings.AddRange(bookmarkPageSettingsData); 
                }
            }
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ActionPaste;
            AdditionalInfo = DisplayName;
            IconResourceKey = "IxPaste";
        }

        public override Result Execute()
        {
            foreach (BookmarkPageSettingsTransient bookmarkPage in copiedSettings)
            {
                // When Target is not the list view model, nothing is added but success is still
                // returned.
                if (Target is BookMarkPageListViewModel)
                {
                    var model = Target as BookMarkPageListViewModel;
                    var viewmodel = new BookMarkPageViewModel(null, model.Frame,
                                               model.ParentViewModel)
                    {
                        FileType = bookmarkPage.FileType,
                        BookMarkCommand = bookmarkPage.BookmarkCommand,
                        PageCommand = bookmarkPage.PageCommand
                    };
                    // Each pasted item starts unmodified and goes into both BookmarkPagesList and
                    // NewBookmarkPageSettings. Example: two copied entries add two view models to
                    // each list.
                    viewmodel.IsModified = false;
                    model.BookmarkPagesList.Add(viewmodel);
                    model.NewBookmarkPageSettings.Add(viewmodel);

                }
            }

            return new Result { IsSuccess = true };
        }

        public override void ValidateVisibility()
        {
            IsVisible = true;
        }
    }
}
