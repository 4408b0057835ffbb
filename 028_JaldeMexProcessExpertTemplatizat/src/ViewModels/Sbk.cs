/*
 * Moves .sbk archives between the client file system and the server's temporary area, and reads
 * their zipped contents. For export, Save picks a path, then Download fetches the server file on a
 * background worker and, when a post action is given, deletes the server copy once it completes.
 * For import, Load picks a file and Upload copies it to a random name in the local temporary
 * folder. Upload then replaces that copy's Catalog.xml with the import view model's generated
 * catalog, uploads it, deletes it and hands the result to the caller. GetCatalogFromSbk reads the
 * catalog and optional domain entries, rejecting packages whose description or domain marks them
 * as topology or project content.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Templatization.Contract;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Win32;

    using global::Ionic.Zip;

    using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

    /// <summary>
    /// Provides methods to handle Sbk.
    /// </summary>
    public static class Sbk
    {
        /// <summary>
        /// SBK extension
        /// </summary>
        public const string Extension = "*.sbk";

        /// <summary>
        /// Shows the save dialog.
        /// </summary>
        /// <returns>File selected.</returns>
        public static string Save()
        {
            // The filter label and the "*.sbk" pattern are passed separately to
            // Helper.SaveToFileSystem. Callers treat a null return as a cancelled choice.
            return Helper.SaveToFileSystem("Export Files (*.sbk)", Sbk.Extension);
        }

        /// <summary>
        /// Downloads the specified server file to the file path on client.
        /// </summary>
        /// <param name="serverFile">The server file.</param>
        /// <param name="clientFile">The SBK.</param>
        /// <param name="postAction">The post action.</param>
        public static void Download(string serverFile, string clientFile, Action postAction)
        {
            // The worker is created but not started, so the completion handler below is attached
            // before RunWorkerAsync runs it.
            var work = FilesHelper.GetFileFromServerTemp(serverFile, clientFile);
            if (postAction != null)
            {
                // Both the server temp file deletion and the post action are attached only when
                // postAction is not null.
                work.RunWorkerCompleted += delegate
                    {
                        FilesHelper.DeleteTempFileFromServer(serverFile);
                        postAction.Invoke();
                    };
            }

            work.RunWorkerAsync();
        }

        /// <summary>
        /// Uploads the SBK.
        /// </summary>
        /// <param name="import">The import.</param>
        /// <param name="file">The file.</param>
        /// <param name="postAction">The post action.</param>
        /// <exception cref="System.IO.FileNotFoundException"><paramref name="file"/> doesn't exist.</exception>
        public static void Upload(ImportViewModel import, string file, Action<string> postAction)
        {
            // Checked up front so a missing file throws synchronously, before the lock message
            // changes or any worker starts.
            if (!File.Exists(file))
            {
                throw new FileNotFoundException();
            }

            import.LockMessage = Strings.MsgxImportxUploadingSbk;

            // The copy runs on a background worker. Both handlers capture importFile, so the
            // completion handler sees the path that DoWork assigned.
            var worker = new BackgroundWorker();
            string importFile = string.Empty;
            worker.DoWork += delegate
                {
                    // Path.GetRandomFileName yields a fresh name with a random extension. That
                    // extension is what the private Upload later passes to the server.
                    importFile = Path.Combine(Folders.Temporary, Path.GetRandomFileName());
                    File.Copy(file, importFile);
                };

            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args)
                {
                    // A failed copy only unlocks the import view model; there is no catalog
                    // update, no upload and no post action.
                    if (args.Error != null)
                    {
                        import.IsLock = false;
                        return;
                    }

                    // The copy gets the current generated catalog before it is uploaded. An upload
                    // error unlocks the view model through the error action.
                    UpdateCatalog(importFile, import);
                    Upload(importFile, postAction, () => import.IsLock = false);
                };

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Uploads the SBK.
        /// </summary>
        /// <param name="import">The import.</param>
        /// <param name="file">The file.</param>
        public static void Upload(ImportViewModel import, string file)
        {
            // Same upload with no post action, so the server-side result is discarded.
            Upload(import, file, null);
        }

        /// <summary>
        /// Uploads the SBK.
        /// </summary>
        /// <param name="clientFile">The file.</param>
        /// <param name="postAction">The post action.</param>
        /// <param name="postActionOnError">The post action on error.</param>
        private static void Upload(string clientFile, Action<string> postAction, Action postActionOnError)
        {
            // The worker is started only after both completion handlers are attached.
            var worker = FilesHelper.PutFileOnServerTemp(clientFile, Path.GetExtension(clientFile));
            worker.RunWorkerCompletedSafe(delegate(object sender, RunWorkerCompletedEventArgs args)
            {
                // After a successful upload the local temporary copy is deleted, and args.Result
                // is passed to postAction as a string.
                if (File.Exists(clientFile))
                {
                    File.Delete(clientFile);
                }

                if (postAction != null)
                {
                    postAction(args.Result.ToString());
                }
            },
            delegate(Exception e)
            {
                if (postActionOnError != null)
                {
                    postActionOnError();
                }
            }, true);

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Updates the catalog within the file provided.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="import">The import.</param>
        /// <exception cref="System.IO.IOException"><paramref name="file"/> is not available</exception>
        private static void UpdateCatalog(string file, ImportViewModel import)
        {
            // The generated catalog is serialized into memory and rewound so AddEntry reads it
            // from the start.
            var stream = new MemoryStream();
            import.CatalogGenerated.Save(stream);
            stream.Seek(0, SeekOrigin.Begin);

            try
            {
                using (var zip = ZipFile.Read(file))
                {
                    // The old Catalog.xml entry is removed before the new stream is added under
                    // the same name. Save then writes the archive back to the same file.
                    zip.RemoveEntry("Catalog.xml");
                    zip.AddEntry("Catalog.xml", stream);
                    zip.Save();
                }
            }
            catch (IOException)
            {
                // Any IOException while rewriting becomes one carrying the localized file path
                // message; other exceptions pass through unchanged.
                throw new IOException(Strings.FilePathIssue);
            }
        }

        /// <summary>
        /// Loads the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>File selected.</returns>
        public static string Load(string identifier)
        {
            // The title combines the identifier with the Import label, and the filter offers only
            // .sbk files.
            var open =
                new OpenFileDialog
                {
                    Title =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            Strings.DetailInformation,
                            identifier,
                            CommonResources.Resources.TextResources.Import),
                    Filter =
                        string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Import Files (*.sbk)", Extension),
                    FilterIndex = 1,
                    Multiselect = false
                };
            // ShowDialog returns bool?, so a null or false result, or an empty file name, all mean
            // cancel and return null.
            if (open.ShowDialog() != true || string.IsNullOrEmpty(open.FileName))
            {
                return null;
            }

            return open.FileName;
        }

        /// <summary>
        /// Gets the catalog from the SBK.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="attachDomain">If the domain must be attached to the catalog.</param>
        /// <param name="domain">the domain element.</param>
        /// <returns>The catalog.</returns>
        /// <exception cref="System.IO.FileFormatException">SBK format is not valid.</exception>
        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands", Justification = "Reviewed. Ok to suppress")]
        public static XElement GetCatalogFromSbk(string file, bool attachDomain, out XElement domain)
        {
            // Both streams are filled from zip entries and rewound before parsing.
            var stream = new MemoryStream();
            var streamDomain = new MemoryStream();
            string sbkName = string.Empty;
            domain = null;

            try
            {
                // The first pass opens the file read-only as an OPC package, only to read its
                // Description core property. The package is closed before the zip is opened below.
                using (Package package = Package.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    string description = package.PackageProperties.Description;
                    sbkName = Path.GetFileName(file);
                    var version = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion).ToString().Substring(0, 5);

                    if (description != null)
                    {
                        // The description is expected as "type:id"; a description with no colon
                        // has an empty id.
                        string typeId = description.Split(':')[0];
                        string id = description.IndexOf(':') >= 0 ? description.Split(':')[1] : string.Empty;
                        // For a description "X:42", "X" is compared against both the topology and
                        // project IDs. A match rejects the file, with the file name prefixed to
                        // the message.
                        if (typeId == Strings.TopologyID)
                        {
                            throw new FileFormatException(
                                sbkName + string.Format(CultureInfo.CurrentCulture, Strings.TopologyGlobalSBK));
                        }

                        if (typeId == Strings.ProjectID)
                        {
                            throw new FileFormatException(
                                sbkName + string.Format(CultureInfo.CurrentCulture, Strings.ProjectGlobalSBK));
                        }
                    }
                }

                // The second pass reads the same file as a plain zip.
                using (ZipFile zipfile = ZipFile.Read(file))
                {
                    ZipEntry entry = zipfile[XCatalog.CatalogFileName];
                    if (entry == null)
                    {
                        // A missing catalog entry returns null instead of throwing, and the out
                        // domain stays null.
                        return null;
                    }

                    entry.Extract(stream);
                    if (attachDomain)
                    {
                        // Domain.xml is optional. Without it, domain stays null and the catalog is
                        // still returned.
                        ZipEntry zipEntryDomain = zipfile[XCatalog.DomainFileName];
                        if (zipEntryDomain != null)
                        {
                            zipEntryDomain.Extract(streamDomain);
                            streamDomain.Seek(0, SeekOrigin.Begin);

                            // The first root element of Domain.xml becomes the out domain.
                            // GetValue returns an empty string, never null, when there is no
                            // Identifier child.
                            domain = XDocument.Load(streamDomain).Elements().FirstOrDefault();
                            string identifier = domain.GetValue("Identifier");
                            if (identifier != null)
                            {
                                // A domain identified as Topology or Project is rejected with the
                                // old-version conflict message.
                                if (identifier == "Topology" || identifier == "Project")
                                {
                                    throw new FileFormatException(string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxVersionConflictxOldVersion));
                                }
                            }
                        }
                    }
                }

                // The catalog is parsed after the zip is closed, and its first root element is
                // returned.
                stream.Seek(0, SeekOrigin.Begin);
                return XDocument.Load(stream).Elements().FirstOrDefault();
            }
            catch (FileFormatException ex)
            {
                // Format errors from either check are rethrown with the same message, formatted
                // for the current culture.
                throw new FileFormatException(string.Format(CultureInfo.CurrentCulture, ex.Message));
            }
            catch (IOException)
            {
                // Any other I/O failure is reported as an IOException with the localized file path
                // message.
                throw new IOException(string.Format(CultureInfo.CurrentCulture, Strings.FilePathIssue));
            }
        }

        /// <summary>
        /// Gets the catalog from the SBK.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The catalog.</returns>
        public static XElement GetCatalogFromSbk(string file)
        {
            XElement domain;
            // The domain is never read here, since attachDomain is false.
            return GetCatalogFromSbk(file, false, out domain);
        }

        /// <summary>
        /// Gets the stream.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="content">The content.</param>
        /// <returns>The stream.</returns>
        public static MemoryStream GetStream(string file, string content)
        {
            var stream = new MemoryStream();
            using (ZipFile zipfile = ZipFile.Read(file))
            {
                // content must name an existing entry. The stream is rewound before it is
                // returned, and the caller owns it.
                zipfile[content].Extract(stream);
                stream.Seek(0, SeekOrigin.Begin);
            }

            return stream;
        }
    }
}
