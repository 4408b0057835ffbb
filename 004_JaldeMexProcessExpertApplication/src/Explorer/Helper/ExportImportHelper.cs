/*
 * Helpers for export and import files. One finds the directory used for exported files, saving a
 * default path in the registry the first time. The other checks whether an existing file can be
 * opened for exclusive writing.
 */
using System.IO;
using JaldeMex.ProcessExpert.CommonResources;
using System;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Helper
{
    public class ExportImportHelper
    {

        public static string GetExportFileDirectory()

        {
            // Default location under the common application data folder, used when no path is
            // stored and when the stored directory does not exist.
            string targetLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + CommonResources.Constants.HWMappingDefaultFilePath;

            if (RegistryHelper.GetRegistryKeyValue(Constants.HWMappingFilePathKeyName,"ExportImportFilePath", true) == null)
            {
                RegistryHelper.SetRegistryKeyValue(Constants.HWMappingFilePathKeyName, "ExportImportFilePath", targetLocation, true);
            }
            var exportDir = RegistryHelper.GetRegistryKeyValue(Constants.HWMappingFilePathKeyName,"ExportImportFilePath", true);
            // The stored registry value is left unchanged even when the default directory is
            // returned instead.
            if (!Directory.Exists(exportDir))
            {
                exportDir = targetLocation;
            }

            return exportDir;
        }


        /// <summary>
        /// Returns the IOException message when the file is locked, otherwise null. A missing file
        /// also returns null.
        /// </summary>
        public static string CheckForFileInUse(FileInfo appExportfile)
        {
            FileStream stream = null;

            try
            {
                if (File.Exists(appExportfile.ToString()))
                {
                    // Opening with FileShare.None fails if any other handle is open on the file.
                    stream = appExportfile.Open(FileMode.Open, FileAccess.Write, FileShare.None);
                }
            }
            catch (IOException e)
            {
                return e.Message;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return null;
        }
    }
}
