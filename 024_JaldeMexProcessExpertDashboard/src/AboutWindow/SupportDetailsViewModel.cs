/*
 * Backs the support tab of the About window with commands that open a mail client, a web page or
 * the log folder, or build a technical-info archive. It also exposes fixed contact strings for
 * binding. Each command is a RelayCommand property whose handler is a private method here. The
 * handlers read the log path from ExecutionHelper and report problems through message boxes
 * instead of throwing. The archive handler zips the log folder and the config files beside it into
 * the common application data folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Ionic.Zip;
using Microsoft.Win32;
using System.Windows;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.Dashboard.AboutWindow
{
    public class SupportDetailsViewModel : BaseViewModel
    {
        private RelayCommand openMailCommand;
        private RelayCommand<string> openProductWebsiteCommand;
        private RelayCommand openLogFolderCommand;
        private RelayCommand downloadTechnicalInfoCommand;

        public SupportDetailsViewModel()
            : base()
        {
        }

        public RelayCommand OpenMailCommand
        {
            get
            {
                // The null-coalescing assignment creates the command only on the first get, so
                // later reads return the same cached instance to every binding.
                openMailCommand = openMailCommand ?? new RelayCommand(this.OpenMail);
                return openMailCommand;
            }
        }

        /// <summary>
        /// The URL to open arrives as the command parameter rather than being fixed in the view
        /// model.
        /// </summary>
        public RelayCommand<string> OpenProductWebsiteCommand
        {
            get
            {
                openProductWebsiteCommand = new RelayCommand<string>(this.OpenProductWebsite);
                return openProductWebsiteCommand;
            }
        }

        public RelayCommand OpenLogFolderCommand
        {
            get
            {
                openLogFolderCommand = openLogFolderCommand ?? new RelayCommand(this.OpenLogFolder);
                return openLogFolderCommand;
            }
        }

        public RelayCommand DownloadTechnicalInfoCommand
        {
            get
            {
                downloadTechnicalInfoCommand = downloadTechnicalInfoCommand ?? new RelayCommand(this.DownloadTechnicalInfo);
                return downloadTechnicalInfoCommand;
            }
        }

        /// <summary>
        /// Support information
        /// </summary>
        /// Link to product website
        public static string WebsiteLink
        {
            get { return @"https://support.vendor.example/hybrid-dcs"; }
        }

        /// <summary>
        ///  Email
        /// </summary>
        public static string Email
        {
            get { return @"hybrid-dcs.support@vendor.example"; }
        }

        /// <summary>
        /// Email Subject
        /// </summary>
        public static string EmailSubject
        {
            // Carries the mailto scheme and a subject, so starting this string as a process asks
            // the shell to open a new message with the subject already filled in.
            get { return @"mailto:hybrid-dcs.support@vendor.example?subject=Ecostruxure Hybrid DCS Support"; }
        }

        /// <summary>
        /// Support Phone
        /// </summary>
        /// Customer Service Website
        public static string SupportPhoneLink
        {
            get { return @"https://support.vendor.example/hybrid-dcs/phone-support"; }
        }

        /// <summary>
        /// Live Chat
        /// </summary>      
        public static string LiveChatLink
        {
            get { return @"https://support.vendor.example/hybrid-dcs/live-chat"; }
        }

        /// <summary>
        /// Open Product Website
        /// </summary>
        private void OpenProductWebsite(string url)
        {
            // Wrapping the URL in ProcessStartInfo hands it to the shell, which opens it with
            // whatever handler is registered for its scheme.
            Process.Start(new ProcessStartInfo(url));
        }

        /// <summary>
        /// Opens mail support
        /// </summary>
        private void OpenMail()
        {
            // A non-null default value under the machine's Clients\Mail registry key means a mail
            // client is registered. Only then is the mailto string started; otherwise the user is
            // told that no email is configured.
            if (Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", string.Empty, null) != null)
            {
                Process.Start(new ProcessStartInfo(EmailSubject));
            }
            else
            {
                MessageBox.Show(TextResources.NoEmailConfiguration,
                    TextResources.Email, MessageBoxButton.OK, MessageBoxImage.Asterisk,
                    MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Opens log folder from given log path
        /// </summary>
        private void OpenLogFolder()
        {
            string logPath = ExecutionHelper.GetLogPath();

            // IsNullOrEmpty is checked first, so an unset path goes straight to the message box.
            // Starting a folder path opens it in the shell's file browser.
            if (!string.IsNullOrEmpty(logPath) && Directory.Exists(logPath))
            {
                Process.Start(logPath);
            }
            else
            {
                MessageBox.Show(TextResources.NoLogDirectory,
                    TextResources.PESLogFile, MessageBoxButton.OK, MessageBoxImage.Asterisk,
                    MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// Downloads the log files to shared folder
        /// </summary>
        private void DownloadTechnicalInfo()
        {
            List<string> extractedFileList = new List<string>();
            
            try
            {
                // The using block disposes the ZipFile after Save, and also when an exception
                // jumps to the catch below.
                using (ZipFile zf = new ZipFile())
                {
                    // we're going to create a new zip file
                    string logPath = ExecutionHelper.GetLogPath();

                    // If the log folder is missing, nothing is added, but the empty archive is
                    // still saved and the success message still shown.
                    if (Directory.Exists(logPath))
                    {
                        // add all log files
                        zf.AddFiles(Directory.GetFiles(logPath), "EPE Logs");

                        // add any config files from EPE folder to zip file
                        string EPE_ProductPath = Directory.GetParent(logPath).FullName;
                        // Config files are taken only from the top level of the log folder's
                        // parent. For logs in ...\Product\Logs, the search runs in ...\Product.
                        var configFiles = Directory.GetFiles(EPE_ProductPath, "*.config");

                        zf.AddFiles(configFiles, "EPE Override Config Files");
                    }                

                    // The name joins the machine name with a local timestamp to the second, so
                    // downloads made in different seconds get distinct names. Dashes and
                    // underscores in the timestamp keep it valid as a file name.
                    string downloadedFileName = "EPE Server_" + Environment.MachineName + "_TechnicalInfo_" + 
                        string.Format("{0:yyyy-MM-dd_HH-mm-ss}", DateTime.Now) + ".7z";

                    // The archive is written to the common application data folder, and the same
                    // combined path is repeated in the success message.
                    zf.Save(Path.Combine(Folders.CommonApplicationData, downloadedFileName));

                    string successfulMessage = "Technical Info downloaded at:" + Environment.NewLine + Path.Combine(Folders.CommonApplicationData, downloadedFileName);
                    string successfulMessageTitle = "Technical info";
                    MessageBox.Show(successfulMessage, successfulMessageTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
            catch (Exception)
            {
                // Any failure while collecting, adding or saving files ends here and is shown as
                // one generic error, with no detail from the exception.
                string errorMessage = "Failed to download technical info logs";
                string errorMessageTitle = "Technical info";
                MessageBox.Show(errorMessage, errorMessageTitle, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.DefaultDesktopOnly);
            }

            // delete extracted files
            foreach (string extractedFile in extractedFileList)
            {
                if (File.Exists(extractedFile))
                {
                    File.Delete(extractedFile);
                }
            }
        }
    }
}
