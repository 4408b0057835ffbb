using Microsoft.Win32;

namespace JaldeMex.ProcessExpert.Utilities.Directory
{
    public static class DirectoryHelper
    {
        /// <summary>
        /// Lets the user pick one file, the dialog opening in the given folder; null when cancelled.
        /// </summary>
        public static string ShowSingleSelectBrowseDialog(string title, string initialDirectory)
        {
            var dialog = new OpenFileDialog { Title = title, InitialDirectory = initialDirectory, Multiselect = false };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
