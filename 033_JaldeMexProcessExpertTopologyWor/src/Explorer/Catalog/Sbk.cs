namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    using ClientEssentials.Extensions;
    using ClientEssentials.UIFramework.Helpers;

    using CommonResources.Resources;
    using TextResources = CommonResources.Resources.TextResources;

    using Ionic.Zip;

    using Microsoft.Win32;

    using Resources;

    using Utilities;

    /// <summary>
    /// Defines support class to handle sbk file access.
    /// </summary>
    public static class Sbk
    {
        #region PUBLIC Constants

        /// <summary>
        /// This field represents the extension in the save dialog window
        /// </summary>
        public const string Extension = "*.sbk";
        #endregion

        #region Public methods

        /// <summary>
        /// Opens a save file dialog to save file with default extension as sbk.
        /// </summary>
        /// <returns>file path</returns>
        public static string Save()
        {
            return SaveToFileSystem(
               "Export Files (*.sbk)",
               Extension);
        }

        /// <summary>
        /// Cover method for save file dialog.
        /// </summary>
        /// <param name="filter">Filter for dialog.</param>
        /// <param name="filterExtension">Filter extension.</param>
        /// <returns>file path </returns>
        public static string SaveToFileSystem(string filter, string filterExtension)
        {
            var saveFileDialog = new SaveFileDialog
            {
                Title = TextResources.ActionSave,
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", filter, filterExtension),
                FilterIndex = 1
            };

            var result = saveFileDialog.ShowDialog();

            const bool DialogReturn = true;
            // A cancelled dialog (false or null) and an empty file name both give null, which
            // callers treat as cancel.
            if (result != DialogReturn
                || string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                return null;
            }

            return saveFileDialog.FileName;
        }

        /// <summary>
        /// Defines Download method of sbk file
        /// </summary>
        /// <param name="serverFile">Server Side File</param>
        /// <param name="clientFile">Client side file</param>
        /// <param name="postAction">PostAction Type</param>
        public static void Download(string serverFile, string clientFile, Action postAction)
        {
            var worker = FilesHelper.GetFileFromServerTemp(serverFile, clientFile);
            if (postAction != null)
            {
                // The server temp file is deleted only when a postAction is given; without one it
                // is left on the server.
                worker.RunWorkerCompleted += (sender, args) =>
                {
                    FilesHelper.DeleteTempFileFromServer(serverFile);
                    postAction();
                };
            }

            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Opens an open file dialog to open sbk file .
        /// </summary>
        /// <param name="identifier">MessageBoxOption param</param>
        /// <returns>file path</returns>
        public static string Load(string identifier)
        {
            var openFileDialog = new OpenFileDialog
            {
                Title = string.Format(CultureInfo.InvariantCulture, TopologyTextResources.DetailInformation, identifier, TextResources.Import),
                Filter = string.Format(CultureInfo.InvariantCulture, "{0}|{1}", "Import Files (*.sbk)", Extension),
                FilterIndex = 1,
                Multiselect = false
            };

            var result = openFileDialog.ShowDialog();

            const bool DialogReturn = true;
            if (result != DialogReturn)
            {
                return null;
            }

            if (string.IsNullOrEmpty(openFileDialog.FileName))
            {
                return null;
            }

            return openFileDialog.FileName;
        }

        /// <summary>
        /// Gets the Catalog From the Extracted File.
        /// </summary>
        /// <param name="file">File Name</param>
        /// <returns>Catalog from the sbk file.</returns>
        public static List<XElement> GetCatalogsFromSbk(string file)
        {
            var localCatalogStream = new MemoryStream();
            var localDomainStream = new MemoryStream();
            try
            {
                // The package is opened with System.IO.Packaging only to read its Description and
                // validate it; the entries are then read separately with DotNetZip.
                using (var package = Package.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    // Create a reader so that we can verify the sbk and if the target exist
                    var description = package.PackageProperties.Description;
                    var name = Path.GetFileName(file);
                    var id = TopologyTextResources.TopologyID;
                    ValidateSbkHelper.ValidateSbk(file, description, name, id);
                }

                // Every rejection path here returns null rather than throwing, so callers must
                // check for null.
                using (var sbkFile = ZipFile.Read(file))
                {
                    var domainEntry = sbkFile["Domain.xml"];
                    if (domainEntry == null)
                    {
                        // Not a valid sbk
                        return null;
                    }

                    // Test if domain is topology, if is not will be a Operations sbk
                    domainEntry.Extract(localDomainStream);
                    localDomainStream.Seek(0, SeekOrigin.Begin);
                    // Domain.xml must have a root element whose first child element has the value
                    // "Topology", compared case-insensitively; any other domain is rejected.
                    var domainRoot = LoadDocument(localDomainStream).Elements().FirstOrDefault();
                    if (domainRoot == null)
                    {
                        return null;
                    }

                    var rootDomain = domainRoot.Elements().FirstOrDefault();
                    if (rootDomain == null || string.Compare(rootDomain.Value, "Topology", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        return null;
                    }

                    var catalogEntry = sbkFile["Catalog.xml"];
                    if (catalogEntry == null)
                    {
                        // Not a valid sbk
                        return null;
                    }

                    // The catalog is copied into memory so it can still be parsed after the zip
                    // file is disposed.
                    catalogEntry.Extract(localCatalogStream);
                }

                localCatalogStream.Seek(0, SeekOrigin.Begin);
                var localCatalog = LoadDocument(localCatalogStream).Elements().FirstOrDefault();

                // The domain stream was already read once for the check, so it is rewound before
                // being parsed again as the second list element.
                localDomainStream.Seek(0, SeekOrigin.Begin);
                var localBrowseByList = LoadDocument(localDomainStream).Elements().FirstOrDefault();
                // The order is fixed: index 0 is the catalog root, index 1 is the domain root.
                return new List<XElement>
                {
                    localCatalog,
                    localBrowseByList
                };
            }
            catch (FileFormatException exception)
            {
                // IOException handling replaces the original message with a file-path resource
                // text; both handlers drop the inner exception.
                throw new FileFormatException(string.Format(CultureInfo.CurrentCulture, exception.Message));
            }
            catch (IOException)
            {
                throw new IOException(string.Format(CultureInfo.CurrentCulture, TopologyTextResources.FilePathIssue));
            }
        }

        /// <summary>
        /// Update the Sbk catalog.
        /// </summary>
        /// <param name="file">Sbk file.</param>
        /// <param name="catalog">Catalog Element.</param>
        /// <returns>file Path</returns>
        public static string Update(string file, XElement catalog)
        {
            var catalogStream = new MemoryStream();
            catalog.Save(catalogStream);
            catalogStream.Seek(0, SeekOrigin.Begin);

            // The name is taken after the last backslash, so a path with only forward slashes
            // keeps its directories and makes an invalid temp path.
            var fileName = file.Split('\\').LastOrDefault();
            var tempFileName = Path.GetTempPath() + fileName;

            // An older copy with the same name in the temp folder is overwritten, so the source
            // file on disk is never modified.
            if (File.Exists(tempFileName))
            {
                File.Delete(tempFileName);
            }

            File.Copy(file, tempFileName);

            using (var zip = ZipFile.Read(tempFileName))
            {
                // The old entry is removed first, because DotNetZip rejects AddEntry for a name
                // that already exists.
                zip.RemoveEntry("Catalog.xml");
                zip.AddEntry("Catalog.xml", catalogStream);
                zip.Save();
            }

            // Callers receive the temp copy; Upload deletes the file it sends once the upload
            // completes.
            return tempFileName;
        }

        /// <summary>
        /// Uploads a file to the server.
        /// </summary>
        /// <param name="file">File</param>
        /// <param name="postAction">Post action.</param>
        public static void Upload(string file, Action<string> postAction)
        {
            var worker = FilesHelper.PutFileOnServerTemp(file, Path.GetExtension(file));
            worker.RunWorkerCompletedSafe(
                (sender, args) =>
                {
                    // The uploaded local file is deleted after the worker completes, before
                    // postAction gets the server-side name from args.Result.
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }

                    if (postAction != null)
                    {
                        postAction(args.Result.ToString());
                    }
                });

            worker.RunWorkerAsync();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads an xml document from a stream without resolving external entities.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <returns>Loaded document.</returns>
        private static XDocument LoadDocument(Stream stream)
        {
            // DTDs are ignored and no resolver is set, so external entities in package XML are
            // never fetched or expanded.
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Ignore,
                XmlResolver = null,
                IgnoreWhitespace = true
            };

            using (var reader = XmlReader.Create(stream, settings))
            {
                return XDocument.Load(reader);
            }
        }

        #endregion
    }
}
