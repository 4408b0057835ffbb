using System.IO;
using System.Windows;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source.Helper
{
    /// <summary>
    /// Helper for checking export files before they are written.
    /// </summary>
    public class ExportImportHelper
    {
        /// <summary>
        /// Checks whether the given file is locked by another process.
        /// </summary>
        /// <param name="appExportfile">The export file.</param>
        /// <returns>The error message when the file is in use; otherwise null.</returns>
        public static string CheckForFileInUse(FileInfo appExportfile)
        {
            FileStream stream = null;
            try
            {
                // A missing file counts as not in use, so it returns null.
                if (File.Exists(appExportfile.ToString()))
                {
                    // Opening for write with no sharing fails while another process holds the
                    // file, and that failure is the in-use signal.
                    stream = appExportfile.Open(FileMode.Open, FileAccess.Write, FileShare.None);
                }
            }
            catch (IOException ex)
            {
                return ex.Message;
            }
            finally
            {
                if (stream != null)
                {
                    // The probe stream is always closed, so the check itself never leaves the file
                    // locked.
                    stream.Close();
                }
            }

            return null;
        }

        /// <summary>
        /// Determines whether the file is in use and, if so, informs the user.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <returns>True when the file is in use; otherwise false.</returns>
        public static bool IsFileInUse(string fileName)
        {
            // A null or empty name is treated as not in use, with no dialog shown.
            if (!string.IsNullOrEmpty(fileName))
            {
                string message = CheckForFileInUse(new FileInfo(fileName));
                if (message != null)
                {
                    ShowFileInUseDialog(message);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the dialog telling the user that the file is in use.
        /// </summary>
        /// <param name="fileInUse">The detail message.</param>
        public static void ShowFileInUseDialog(string fileInUse)
        {
            // The last argument and the branding product name are passed through to the host
            // message service unchanged.
            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                null,
                TextResources.UnableToCompleteError,
                fileInUse,
                BrandingResourceMapper.ProductName,
                "StruxureWareGreenLogo16",
                MessageBoxButton.OK,
                MessageBoxImage.Error,
                MessageBoxResult.OK,
                true);
        }
    }
}
