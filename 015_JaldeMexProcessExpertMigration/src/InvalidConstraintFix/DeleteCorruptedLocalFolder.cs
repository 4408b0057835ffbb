/*
 * Removes each LocalFolder whose Parent is set but whose parent's Children list does not contain
 * it. Before the parent deletes such a folder, DeleteContent empties it and walks its child
 * folders recursively.
 */
namespace JaldeMex.ProcessExpert.Migration.InvalidConstraintFix
{
    using FoundationEssentials.Services;
    using Repository;
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Delete corrupted local folder entity
    /// </summary>
    public static class DeleteCorruptedLocalFolder
    {
        /// <summary>
        /// Delete corrupted local folder entity
        /// </summary>
        public static void DeleteCorruptLocalFolder()
        {
            foreach (var localFolder in SvcExecutionContext.Current.DataProvider.All<LocalFolder>())
            {
                // Folders with a null Parent are skipped. Only a folder that names a parent which
                // does not list it back is treated as corrupted.
                if (localFolder.Parent != null && !localFolder.Parent.Children.Contains(localFolder))
                {

                    // The folder's contents are removed before the parent deletes the folder
                    // itself.
                    DeleteContent(localFolder);
                    localFolder.Parent.Delete(localFolder);
                }
            }
        }

        /// <summary>
        /// Deletes the content of local folder recursively
        /// </summary>
        /// <param name="localFolder">local folder</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required")]
        private static void DeleteContent(Folder localFolder)
        {
            // Walking backwards keeps the remaining indices valid when an item leaves the list.
            // For example, with Count 3 the loop visits 2, 1 and then 0.
            for (var i = localFolder.Contents.Count - 1; i >= 0; --i)
            {
                try
                {
                    localFolder.Delete(localFolder.Contents[i]);
                }
                catch (Exception)
                {
                    // If Delete throws any exception, the item is simply dropped from Contents so
                    // the loop can go on.
                    localFolder.Contents.RemoveAt(i);
                }
            }

            // Child folders are not deleted here; only their contents are emptied, at every depth.
            foreach (var entity in localFolder.Children)
            {
                DeleteContent(entity);
            }
        }

    }
}
