/*
 * Wraps the client-side file steps of moving catalog data between the user's disk and the server.
 * It provides dialogs that pick a CSV path to save or load, a background download from the server
 * temp area, writing a catalog XElement to a local temporary XML file, and a background upload to
 * the server temp folder. Download and Upload return at once, and their follow-up work runs when
 * the worker completes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Catalog
{
    public static class Csv
    {
        public const string Extension = "*.csv";

        public static string Save(string deviceName)
        {
            SaveFileDialog dialog = new SaveFileDialog()
            {
                Title = TextResources.ActionSave,
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Export Files (*.csv)", Extension),
                FilterIndex = 1
            };

            var result = dialog.ShowDialog();
            // A cancelled or closed dialog gives false or null, and GetValueOrDefault treats null
            // as false, so both return null.
            if (!result.GetValueOrDefault() || string.IsNullOrEmpty(dialog.FileName))
            {
                return null;
            }
            // Once a path is picked, a blocking OK/Cancel warning follows; Cancel also yields
            // null, so callers see the same result as a cancelled dialog.
            var zipExportResponse = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, TextResources.ExportUserWarning, deviceName + ": " + "Export", "IxExport", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.OK);
            return zipExportResponse == System.Windows.MessageBoxResult.OK ? dialog.FileName : null;
        }

        public static void Download(string serverFile, string clientFile)
        {
            var getFileInTempWorker = FilesHelper.GetFileFromServerTemp(serverFile, clientFile);
            // The handler is attached before RunWorkerAsync, so completion cannot be missed, and
            // it removes the server temp copy afterwards.
            getFileInTempWorker.RunWorkerCompleted += (sender, args) =>
            {
                FilesHelper.DeleteTempFileFromServer(serverFile);
            };
            getFileInTempWorker.RunWorkerAsync();
        }

        public static string Load(string identifier)
        {
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Title = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.DetailInformation, identifier, TextResources.ImportDevices),
                Filter = string.Format(CultureInfo.CurrentCulture, "{0}|{1}", "Import Files (*.csv)", Extension),
                FilterIndex = 1,
                Multiselect = false                
            };

            var result = dialog.ShowDialog();
            if (!result.GetValueOrDefault() || string.IsNullOrEmpty(dialog.FileName))
            {
                return null;
            }
            return dialog.FileName;
        }

        public static string Update(string file, XElement catalog)
        {
            // Takes the text after the last backslash, so for example C:\data\devices.csv becomes
            // the temp path plus devices.xml.
            var name   = file.Split('\\').LastOrDefault();
            var temp   = Path.GetTempPath() + name;
            temp   = temp.Replace(".csv", ".xml");
            // A leftover file with the same name is removed before the catalog is written.
            if (File.Exists(temp))
            {
                File.Delete(temp);
            }
            catalog.Save(temp);
            return temp;
        }

        public static void Upload(string file, bool doDelete, Action<string> postAction, Action<Exception> postActionOnException = null)
        {
            var fileInServerTempFolder = FilesHelper.PutFileOnServerTemp(file, Path.GetExtension(file));
            fileInServerTempFolder.RunWorkerCompletedSafe(
                (sender, args) =>
                {
                    // The local file is removed only after the upload finishes and only when
                    // doDelete is set, such as for the temporary XML made by Update.
                    if (doDelete && File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    if (postAction != null)
                    {
                        // The worker's result is converted to a string and handed to postAction.
                        postAction(args.Result.ToString());
                    }
                }, postActionOnException);
            fileInServerTempFolder.RunWorkerAsync();
        }
    }
}
