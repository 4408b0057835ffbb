/*
 * Copies the selected bookmark/page settings to the clipboard so that PasteBookmarkPageSettings
 * can add them to a bookmark page list. Execute reaches the settings dialog's list view model
 * through the first target and reads its selection. It reduces each entry to a
 * BookmarkPageSettingsTransient holding the file type, bookmark command and page command. The list
 * is stored under the TextResources key that the paste command reads back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// CopyBookmarkPageSettings COMMAND
    /// </summary>
    [CommandBinding(typeof(BookMarkPageViewModel),
                    CommandTriggers.ListItemSelected,
                    CommandInvokingEnvironments.ContextMenuItemInstance,
                    "",
                    DisplayCategory = 99, DisplayOrder = 1, SharedBehaviorGroup = "Copy")]
    public class CopyBookmarkPageSettings : CopyCommand
    {
        public override bool CanExecute()
        {
            // All returns true for an empty target set, so this only rejects a selection that
            // mixes in other view model types.
            return this.AllTargets.All(x => x is BookMarkPageViewModel);
        }

        public override Result Execute()
        {
            Clipboard.Clear();
            // The copied items come from SelectedPageBookmarkItems, not from AllTargets; Target is
            // used only to reach that list.
            var bookmarkPageList =
                                ((BookMarkPageViewModel)Target).ParentViewModel.SettingsDialogViewModel.
                                    BookmarkPageListViewModel
                                    .SelectedPageBookmarkItems;
            List<BookmarkPageSettingsTransient> bookmarkPageSettings = new List<BookmarkPageSettingsTransient>();

            foreach (BookMarkPageViewModel bookmarkPage in bookmarkPageList)
            {
                bookmarkPageSettings.Add(new BookmarkPageSettingsTransient
                         {
                             FileType = bookmarkPage.FileType,
                             BookmarkCommand = bookmarkPage.BookMarkCommand,
                             PageCommand = bookmarkPage.PageCommand
                         });
            }

            DataObject dataObject = new DataObject();
            // This format name must match the one PasteBookmarkPageSettings checks with
            // GetDataPresent, or the pasted data is not found.
            dataObject.SetData(TextResources.StruxureWare,bookmarkPageSettings);
            Clipboard.SetDataObject(dataObject);
            return new Result { IsSuccess = true }; 
        }
    }
}
