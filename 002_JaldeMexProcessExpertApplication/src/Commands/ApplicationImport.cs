/*
 * Imports a file into the command's target folder or workspace root. When the file chosen by the
 * user has a .csv extension, its schema is validated first, and a failed validation is returned
 * without importing anything. Otherwise the file at Filepath is opened for reading through
 * SerializationProvider. The resulting formatter and an ImportInfo carrying ActualFilepath go to
 * ApplicationFolder.Import or AssetWorkspaceRoot.Import, depending on the runtime type of Target.
 * ConcurrentUsageException is rethrown, and any other exception becomes an InvalidXmlFileException
 * carrying only the original message.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Application.Transient;
using System.IO;
using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Import command for Application
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands") ]
    public class ApplicationImport : Import
    {
        
        #region Properties


        /// <summary>
        /// Filename as selected in the file selection control (that may be different than
        ///  the name of the file that will be used).
        /// </summary>
        [DataMember]
        public  string ActualFilepath { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Imports the XML
        /// </summary>
        /// <returns>Result</returns>
        public override Result Execute()
        {
            // Only the extension of ActualFilepath (the user's chosen name) decides the CSV check;
            // Path.GetExtension gives "" when there is no extension, which skips the check.
            String extensionOfExportFile = Path.GetExtension(ActualFilepath);
            // The comparison ignores case, so ".CSV" also gets the schema check.
            if (!string.IsNullOrEmpty(extensionOfExportFile) && extensionOfExportFile.Equals(".csv", StringComparison.OrdinalIgnoreCase))
            {
                // The helper is built on Filepath but validates against ActualFilepath, so both
                // paths take part in the schema check.
                ImportCsvValidationHelper importCsvValidationHelper = new ImportCsvValidationHelper(Filepath);

                ResultObject<Instantiation.Transient.ImportResult> importResult = importCsvValidationHelper.ValidateCsvSchema(ActualFilepath);

                if (importResult.IsSuccess==false)
                {
                    // Returning here means no formatter is opened and the target is left
                    // untouched.
                    return importResult;
                }
            }
            IFormatter formatter = null;
            // Failures raised while opening the file or importing are translated by the catch
            // blocks below.
            try
            {
                formatter = new SerializationProvider().OpenRead(Filepath, null);
                var importInfo= new ImportInfo {ActualFilepath = ActualFilepath};
                // Stays null, and is returned as null, when Target is neither an ApplicationFolder
                // nor an AssetWorkspaceRoot.
                Result packageResult = null;
                var applicationFolder = Target as ApplicationFolder;
                if (applicationFolder != null)
                {
                    packageResult = applicationFolder.Import(formatter,importInfo);
                }
                else
                {
                    var assetWorkspace = Target as AssetWorkspaceRoot;
                    if (assetWorkspace != null)
                    {
                        packageResult = assetWorkspace.Import(formatter, importInfo);
                    }
                }
                (formatter as IDisposable)?.Dispose();
                return packageResult;
            }
            catch (FoundationEssentials.Exceptions.ConcurrentUsageException ex)
            { throw ex; }
            catch (Exception ex)
            {
                // Only the message survives; the exception type and stack trace of the original
                // failure are not carried over.
                throw new InvalidXmlFileException(ex.Message);
            }
        }

        #endregion
    }
}
