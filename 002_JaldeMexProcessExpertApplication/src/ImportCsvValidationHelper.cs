#pragma warning disable 1587

using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Helper class for validating CSV file.
    /// </summary>
    public class ImportCsvValidationHelper
    {
        /// <summary>
        /// Flag wethear instance has been provided in the csv file or not
        /// </summary>
        private bool csvHasInstance;

        /// <summary>
        /// Flag wethear folder has been provided in the csv file or not
        /// </summary>
        private bool csvHasFolder;

        /// <summary>
        /// Flag wethear interface links representation has been provided in the csv file or not
        /// </summary>
        private bool csvHasInterfaceLinkHeader;

        /// <summary>
        /// Flag wethear workspace has  been provided in the csv file or not
        /// </summary>
        private bool csvHasWorkspaces;

        /// <summary>
        /// Used for storing instance template identifier.
        /// </summary>
        private string templateIdentifier;

        /// <summary>
        /// for tracking the line no of the file.
        /// </summary>
        private int lineCount;

        /// <summary>
        ///  Holds instances Identifier by template identifier
        /// </summary>
        private Dictionary<string, List<string>> instanceNames;

        /// <summary>
        /// Used for checking whether the header has reached or not
        /// </summary>
        private bool isHeaderReached;

        /// <summary>
        /// Intializes a new instance of the ImportCsvValidationHelper class.
        /// </summary>
        /// <param name="fileName">input csv file path</param>
        public ImportCsvValidationHelper(string fileName)
        {
            // The file is not opened here; it is opened and read only when ValidateCsvSchema runs.
            FileName = fileName;
            // Keys are lower-cased template identifiers and each list keeps instance names in the
            // order they were added, duplicates included.
            instanceNames = new Dictionary<string, List<string>>();
        }

        /// <summary>
        /// Gets or sets File path
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the instance regular expression string with including colon
        /// </summary>
        public string InstanceRegex
        {
            get
            {
                // Applied to rows that are already lower-cased with their commas removed, so the
                // literal "templateidentifier" matches any casing in the file. The value part
                // takes letters, digits, '$', '.', '_' and whitespace but never '=', so a row such
                // as ":templateidentifier=$pump version=1.0" matches, with the text after the last
                // '=' holding only digits, dots and whitespace.
                return "^:templateidentifier=[$.A-Za-z0-9\\s_]*=([\\s0-9.\\s])+$";
            }
        }

        /// <summary>
        /// Gets the instance regular expression string without  including colon
        /// </summary>
        public string InstanceRegexWithoutColon
        {
            get
            {
                // Catches the same instance row written without its leading colon, so it can be
                // reported as a header that must start with a colon instead of as an unknown row.
                return "^templateidentifier=[$][A-Za-z0-9\\s_]*=([\\s0-9.\\s])+$";
            }
        }

        /// <summary>
        /// Gets the WorkspaceIdentifier regular expression string with colon
        /// </summary>
        public string WorkspaceRegex
        {
            get
            {
                // Letters, digits and underscores only, with at least one character after the '='.
                return "^:WorkspaceIdentifier=[0-9a-zA-Z_]+$";
            }
        }

        /// <summary>
        /// Gets the WorkspaceIdentifier regular expression string without colon
        /// </summary>
        public string WorkspaceRegexWithoutColon
        {
            get
            {
                return "^WorkspaceIdentifier=[0-9a-zA-Z_]+$";
            }
        }

        /// <summary>
        /// Validate and imports CSV file Schema.
        /// </summary>
        /// <returns>Import Result object.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        internal ResultObject<ImportResult> ValidateCsvSchema(string actualFileName)
        {
            // Each helper keeps its line counter, section flags and instance map in fields that
            // nothing here resets, so one instance should validate one file once.
            var validationResult = new ResultObject<ImportResult>
            {
                Result = new ImportResult()
            };

            // The reader is disposed when validation ends, whether it succeeds or fails.
            using (var reader = new StreamReader(this.FileName))
            {
                // First validation phase - validate schema
                if (!this.ProcessAndValidateCsvSchema(reader, validationResult))
                {
                    /* for covering below scenario
                     * 1.  csv contains headers and it is valid
                     * 2.  csv doesn't contain the instance data
                     */
                    if (validationResult.Result.Message == null && !this.csvHasInstance && !this.csvHasFolder && !this.csvHasWorkspaces)
                    {
                        // Reached only when the scan hit end of file without a failure message and
                        // without any instance, folder or workspace section, meaning the headers
                        // were valid but no data sections were present.
                        validationResult.IsSuccess = false;
                        validationResult.Result.Message = "Import not successful: Instance data is missing.";
                    }
                }

                // Runs after the scan whatever its outcome, so a file with no valid
                // ":interfacelinks" section always fails, and this message replaces any message
                // set earlier.
                if (!this.csvHasInterfaceLinkHeader)
                {
                    validationResult.IsSuccess = false;
                    // Names the file by the caller's display name rather than by FileName, which
                    // may point to a different path.
                    string reason = String.Format(CultureInfo.InvariantCulture, "Unable to import {0} because of missing or incorrect {1}.", actualFileName, "Interface links header");
                    validationResult.Result.Message = reason;
                }
            }

            return validationResult;
        }

        /// <summary>
        /// Processes and validates the CSV schema specific to import.
        /// </summary>
        /// <param name="reader">Stream reader.</param>
        /// <param name="result">Import Result.</param>
        /// <returns> Returns the validation result.</returns>
        private bool ProcessAndValidateCsvSchema(StreamReader reader, ResultObject<ImportResult> result)
        {
            // The result is true when a failure stopped the scan and false when end of file was
            // reached without one; the caller reads false as "schema accepted so far".
            bool breakKey = false;

            // Skips blank, comment and data rows and returns the next section row in its original
            // casing, or null at end of file or when a row has already failed.
            string columnName = this.ReadAndValidateAll(reader, result);
            while (columnName != null)
            {
                breakKey = false;
                // The counter moves here as well as for each row read in ReadAndValidateAll; the
                // row numbers in failure messages come from this counter.
                this.lineCount++;

                // Removing every comma lets a section row padded to the column count, such as
                // ":folders,,,", compare equal to ":folders".
                string lineToRead = columnName.Replace(",", string.Empty).ToLower();

                if ((lineToRead.StartsWith(":folders", StringComparison.OrdinalIgnoreCase)) && lineToRead.Equals(":folders"))
                {
                    this.csvHasFolder = true;
                    string headerLine = this.GetHeaderRow(reader);
                    if (!this.ValidateFolderHeaders(headerLine, result))
                    {
                        breakKey = true;
                    }
                }
                else if (lineToRead.StartsWith(":interfacelinks", StringComparison.OrdinalIgnoreCase) && lineToRead.Equals(":interfacelinks"))
                {
                    string headerLine = this.GetHeaderRow(reader);
                    if (!this.ValidateInterfaceLinksHeaders(headerLine, result))
                    {
                        breakKey = true;
                    }
                    else
                    {
                        this.csvHasInterfaceLinkHeader = true;
                    }
                }
                else if (Regex.IsMatch(lineToRead, this.InstanceRegex, RegexOptions.IgnorePatternWhitespace))
                {
                    // Also sets csvHasInstance, so an instance row counts as instance data even
                    // when its template cannot be resolved.
                    Template templateQuery = this.GetTemplateAndHeaders(lineToRead);
                    if (templateQuery != null)
                    {
                        // Lower-cased so that the keys of instanceNames match regardless of how
                        // the template was spelled in the file.
                        this.templateIdentifier = templateQuery.Identifier.ToLower();
                        string headerLine = this.GetHeaderRow(reader);
                        if (!this.ValidateInstanceHeaders(headerLine, result, templateQuery))
                        {
                            breakKey = true;
                        }
                    }
                    else
                    {
                        // The header row of an unresolved template is still consumed; otherwise
                        // the next loop pass would read it as a section row and report it as a
                        // missing or invalid header.
                        this.GetHeaderRow(reader);
                    }
                }
                else if (lineToRead.StartsWith(":workspaces", StringComparison.OrdinalIgnoreCase))
                {
                    this.csvHasWorkspaces = true;
                    string headerLine = this.GetHeaderRow(reader);
                    if (!this.ValidateWorkSpacesHeaders(headerLine, result))
                    {
                        breakKey = true;
                    }
                }
                else if (lineToRead.StartsWith(":workspaceidentifier", StringComparison.OrdinalIgnoreCase))
                {
                    this.csvHasWorkspaces = true;
                    string workspaceHeaderLine = this.GetHeaderRow(reader);
                    if (!this.ValidateAssetWorkspaceHeaders(workspaceHeaderLine, result))
                    {
                        breakKey = true;
                    }
                }
                else
                {
                    // A row that ValidateRow returned but that matches no section here ends the
                    // scan as a failure.
                    result.IsSuccess = false;
                    result.ReasonForFailure = string.Format("Row {0}: Required headers are missing or invalid.", this.lineCount);
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    breakKey = true;
                }

                if (breakKey)
                {
                    break;
                }

                // Reads on from the line after the section's header row, so the section's data
                // rows are passed over inside ReadAndValidateAll.
                columnName = this.ReadAndValidateAll(reader, result);
            }

            return breakKey;
        }

        /// <summary>
        /// Checks if the line can be considered for import.
        /// </summary>
        /// <param name="importLine">Line to validate</param>
        /// <returns>True if it can be, False otherwise.</returns>
        private bool CanConsiderForImport(string importLine)
        {
            // Stripping '\r' first lets a line with stray carriage returns count as blank.
            importLine = importLine.Replace("\r", string.Empty);
            string[] importLineArray = importLine.Split(',');

            // A row is skipped when it is empty, starts with ';' as a comment, or holds only
            // separators, for example ",,,".
            return !string.IsNullOrEmpty(importLine) && !importLine.StartsWith(";") && !importLineArray.All(string.IsNullOrEmpty);
        }

        /// <summary>
        /// Gets the header line from reader.
        /// </summary>
        /// <param name="reader">Stream reader.</param>
        /// <returns> Header row.</returns>
        private string GetHeaderRow(StreamReader reader)
        {
            // Blank and comment rows between a section row and its header row are skipped; an empty
            // string is returned if the file ends first.
            string columnName = reader.ReadLine();
            while (columnName != null)
            {
                if (this.CanConsiderForImport(columnName))
                {
                    break;
                }

                columnName = reader.ReadLine();
            }

            return columnName ?? string.Empty;
        }

        /// <summary>
        /// Reads and validates the file content.
        /// </summary>
        /// <param name="reader">Stream reader.</param>
        /// <param name="result">Import Result.</param>
        /// <returns>Header row.</returns>
        private string ReadAndValidateAll(StreamReader reader, ResultObject<ImportResult> result)
        {
            string returnValue = null;
            // Reset to true on every call, so the success flag reflects only the row that ends
            // this read.
            result.IsSuccess = true;
            string rowLine = reader.ReadLine();

            while (rowLine != null)
            {
                bool isValidationStatus = false;
                this.lineCount++;

                // returnValue is carried across rows so that a skipped row leaves the last value
                // unchanged; the loop stops as soon as ValidateRow sets the flag.
                returnValue = this.ValidateRow(result, rowLine, returnValue, ref isValidationStatus);
                if (isValidationStatus)
                {
                    break;
                }

                rowLine = reader.ReadLine();
            }

            return returnValue;
        }

        /// <summary>
        /// Validate the csv schema row.
        /// </summary>
        /// <param name="result">Object of result</param>
        /// <param name="row">CSV row which is to validate</param>
        /// <param name="returnValue">Return value from the validate method</param>
        /// <param name="isValidationComplete">Whether validation is completed or not</param>
        /// <returns>Header line from the csv file.</returns>
        private string ValidateRow(ResultObject<ImportResult> result, string row, string returnValue, ref bool isValidationComplete)
        {
            if (this.CanConsiderForImport(row))
            {
                // Empty fields are dropped before the header tests, so ":folders,,," is compared
                // as ":folders"; the original row is still what gets returned.
                string[] rowTrim = row.ToLower().Split(',').Where(p => !string.IsNullOrEmpty(p)).ToArray();
                string rowLine = string.Join(",", rowTrim);
                // Tested before the section checks because a row starting ":$" begins with a colon
                // and would otherwise be judged by the section rules.
                if (rowLine.StartsWith(":$"))
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure = string.Format("Row {0}: Group header is missing or invalid.", this.lineCount);
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnValue = null;
                    isValidationComplete = true;
                }
                else if (this.IsFolderHeader(rowLine))
                {
                    this.isHeaderReached = true;
                    result.IsSuccess = true;
                    // The row is returned in its original casing; the caller does its own
                    // lower-casing and comma removal.
                    returnValue = row;
                    isValidationComplete = true;
                }
                else if (this.IsNotFolderHeader(rowLine))
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure = string.Format("Row {0}: Group header is missing or invalid.", this.lineCount);
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnValue = null;
                    isValidationComplete = true;
                }
                else if (this.IsNotHeader(rowLine))
                {
                    result.IsSuccess = false;
                    result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnValue = null;
                    isValidationComplete = true;
                }
                else if (this.IsInterfaceheaderB(rowLine))
                {
                    if (!this.isHeaderReached)
                    {
                        result.IsSuccess = false;
                        result.ReasonForFailure = string.Format("Row {0}: Invalid format.", this.lineCount);
                        result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                        returnValue = null;
                        isValidationComplete = true;
                    }
                }
                else
                {
                    // Reached only for colon rows that none of the tests above matched; the row is
                    // skipped.
                    isValidationComplete = false;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validate and store the instance details to dictionary.
        /// </summary>
        /// <param name="workspaceLineToRead">WorkSpace whose status is to be verify.</param>
        /// <returns>true or false.</returns>
        private bool VerifyWorkspace(string workspaceLineToRead)
        {
            bool result = true;

            // Expects at least four comma-separated fields: index 2 is taken as the instance name
            // and index 3 as the template identifier, and fewer fields throw
            // IndexOutOfRangeException.
            string[] instanceLineToRead = workspaceLineToRead.Split(',');
            List<string> instNames;

            // The lookup is case-sensitive, while keys are stored lower-cased, so index 3 must
            // already be lower-case to find a match.
            if (this.instanceNames.TryGetValue(instanceLineToRead[3], out instNames))
            {
                // Returns false only when that name is already recorded under that template; an
                // unknown template counts as true.
                if (instNames.Contains(instanceLineToRead[2]))
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Validate and store the instance details to dictionary.
        /// </summary>
        /// <param name="instanceLineToRead">Instance whose status is to be verify.</param>
        private void CreateInstanceList(string instanceLineToRead)
        {
            // Needs at least two fields, because index 1 is taken as the instance name.
            string[] instanceLineToReadParts = instanceLineToRead.Split(',');
            List<string> instNames;

            // Relies on templateIdentifier having been set by the last instance section row; a
            // null identifier makes Dictionary throw ArgumentNullException.
            if (!this.instanceNames.TryGetValue(this.templateIdentifier, out instNames))
            {
                instNames = new List<string>();
                this.instanceNames.Add(this.templateIdentifier, instNames);
            }

            instNames.Add(instanceLineToReadParts[1]);
        }

        /// <summary>
        /// Method to check header is available or not
        /// </summary>
        /// <param name="lineToCheck">Validates the line</param>
        /// <returns>True or False.</returns>
        private bool IsInterfaceheaderB(string lineToCheck)
        {
            // True for any row without a leading colon; the three remaining tests can only hold
            // for such a row, so they never change the result.
            return !lineToCheck.StartsWith(":")
                && !lineToCheck.Equals(":folders")
                && !lineToCheck.Equals(":interfacelinks")
                && !Regex.IsMatch(lineToCheck, this.InstanceRegex, RegexOptions.IgnorePatternWhitespace);
        }

        /// <summary>
        /// Checks wheather the header starts with a colon.
        /// </summary>
        /// <param name="lineToCheck">Validates the line</param>
        /// <returns>True or False</returns>
        private bool IsNotHeader(string lineToCheck)
        {
            // True only for "folders", "interfacelinks" or an instance row written without its
            // colon.
            return !lineToCheck.StartsWith(":")
                && (lineToCheck.Equals("folders")
                || lineToCheck.Equals("interfacelinks")
                || Regex.IsMatch(lineToCheck, this.InstanceRegexWithoutColon, RegexOptions.IgnorePatternWhitespace));
        }

        /// <summary>
        /// Check whether header is specific type
        /// </summary>
        /// <param name="lineToCheck">validates the line</param>
        /// <returns>True or False</returns>
        private bool IsNotFolderHeader(string lineToCheck)
        {
            // Must stay the exact complement of IsFolderHeader among colon rows, so that every
            // colon row is either accepted as a section or reported as an invalid group header.
            return lineToCheck.StartsWith(":")
                && !lineToCheck.Equals(":folders")
                && !lineToCheck.Equals(":interfacelinks")
                && !lineToCheck.StartsWith(":workspaceidentifier")
                && !lineToCheck.StartsWith(":workspaces")
                && !Regex.IsMatch(lineToCheck, this.InstanceRegex, RegexOptions.IgnorePatternWhitespace);
        }

        /// <summary>
        /// Checks if the isFolderHeader is specified one.
        /// </summary>
        /// <param name="lineToCheck">Validates the line</param>
        /// <returns>True or False.</returns>
        private bool IsFolderHeader(string lineToCheck)
        {
            // Workspace rows are matched by prefix because their identifier follows on the same
            // row.
            return lineToCheck.StartsWith(":") &&
                (lineToCheck.Equals(":folders")
                || lineToCheck.Equals(":interfacelinks")
                || lineToCheck.StartsWith(":workspaceidentifier")
                || lineToCheck.StartsWith(":workspaces")
                || Regex.IsMatch(lineToCheck, this.InstanceRegex, RegexOptions.IgnorePatternWhitespace));
        }

        /// <summary>
        /// Gets the template information based on template identifier.
        /// </summary>
        /// <param name="lineToImport">Line to Import</param>
        /// <returns>Template information.</returns>
        private Template GetTemplateAndHeaders(string lineToImport)
        {
            // Set before parsing, so a row with a bad or missing version still counts as instance
            // data.
            this.csvHasInstance = true;
            // Spaces are removed first. For ":templateidentifier=$pump version=1.0" the text
            // becomes ":templateidentifier=$pumpversion=1.0"; the identifier is what lies between
            // the last '=' before "version=" and "version=", here "$pump", and the version is
            // "1.0".
            var headerLineCheck = lineToImport.Replace(" ", string.Empty);
            string searchValueForVersion = "version=";

            // Get the index of searchValueForVersion text in headerLine
            int startIndexForVersion = headerLineCheck.IndexOf(searchValueForVersion, StringComparison.OrdinalIgnoreCase);

            // if indexOf will be -1 if text is not found
            if (startIndexForVersion == -1)
            {
                // Without "version=" the template cannot be resolved, and the caller skips the
                // section's header row.
                return null;
            }

            // Gets the  templateIdentifier text from = to version= in headerLine
            string lineBeforeVersion = headerLineCheck.Substring(0, startIndexForVersion);
            // If no '=' came before "version=", LastIndexOf returns -1 and the whole text before
            // "version=" is taken as the identifier.
            string templateIdentifier = lineBeforeVersion.Substring(lineBeforeVersion.LastIndexOf('=') + 1);

            // Gets the index of value after version in headerLine
            startIndexForVersion = headerLineCheck.LastIndexOf(searchValueForVersion, StringComparison.OrdinalIgnoreCase) + searchValueForVersion.Length;

            System.Version version;
            if (!System.Version.TryParse(headerLineCheck.Substring(startIndexForVersion), out version))
            {
                return null;
            }

            // May also return null when no template matches; the caller handles null the same way
            // as a parse failure.
            return Templatization.Domain.GetTemplate(templateIdentifier, version);
        }

        /// <summary>
        /// Validate all the folder headers from the csv
        /// </summary>
        /// <param name="folderHeader"> header value</param>
        /// <param name="result">result out param</param>
        /// <returns> true or false</returns>
        private bool ValidateFolderHeaders(string folderHeader, ResultObject<ImportResult> result)
        {
            /// All mandatory columns of folder
            var mandatoryColumnsOfFolder = new List<string>()
            {
                "$Location",
                "$Identifier",
            };

            // Standard optional columns of folder
            var optionalFolderParameters = new List<string>()
            {
                "$action",
                "$alias",
                "$description",
                "$area",
            };

            // Standard parameter format
            var unspecifiedFolderParams = new List<string>()
            {
                "$identifier",
                "$description",
                "$value"
            };

            // The loop below does not stop at the first bad column, so the message reports the
            // last invalid column it met.
            bool isValid = true;

            // Parameter columns are "parameter" followed by digits and then a sub-field, for
            // example "Parameter1.$Value", checked after lower-casing.
            var parameterRegex = new Regex(@"^parameter\d+$");

            // Every ':' in the row is removed before splitting, not only the leading one.
            if (!folderHeader.StartsWith(":"))
            {
                result.IsSuccess = false;
                result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                isValid = false;
            }
            else
            {
                // Get the folder heaers from the template
                string[] folderHeaders = folderHeader.Replace(":", string.Empty).Split(',').Where(p => !string.IsNullOrEmpty(p)).ToArray();

                // Mandatory names are matched ignoring case, and any column order is allowed.
                if (mandatoryColumnsOfFolder.All(p => folderHeaders.Any(x => x.Equals(p, StringComparison.OrdinalIgnoreCase))))
                {
                    // get the folder headers by removing the mandatory folder headers from the csv that is to check the invalid header
                    var optionalColumnsOfFolderHeaders = folderHeaders.Except(mandatoryColumnsOfFolder, StringComparer.OrdinalIgnoreCase);

                    // Check whether the headers in csv is less than the standard or snot
                    foreach (var currentFolderHeader in optionalColumnsOfFolderHeaders)
                    {
                        //  Remove the unwanted folder headers from the csv
                        if (!optionalFolderParameters.Contains(currentFolderHeader.ToLower()))
                        {
                            // Check the exposed port identifier
                            if (currentFolderHeader.Contains("."))
                            {
                                // Only the first two dot-separated parts are checked, so
                                // "parameter1.$value" passes and anything after a second dot is
                                // not inspected.
                                string[] tokens = currentFolderHeader.ToLower().Split('.');
                                if (!parameterRegex.IsMatch(tokens[0]) || !unspecifiedFolderParams.Contains(tokens[1]))
                                {
                                    result.IsSuccess = false;
                                    result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, currentFolderHeader);
                                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                                    isValid = false;
                                }
                            }
                            else
                            {
                                result.IsSuccess = false;
                                result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, currentFolderHeader);
                                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                                isValid = false;
                            }
                        }
                    }
                }
                else
                {
                    // remove the default header from the folder headers to check  folder parameters
                    unspecifiedFolderParams.Remove("$identifier");

                    // Get the invlaid headers from the:
                    //  1. remove all the possible default columns from the folder header
                    //  2. if any one of the left after removing then it is invalid
                    var invalidColumns = folderHeaders.Except(unspecifiedFolderParams.Concat(optionalFolderParameters), StringComparer.OrdinalIgnoreCase);

                    // to find the missing mandatoty column check whether the invalid column count is less than the default columns
                    string reason;
                    // Picks the message: "$Location,$Action" leaves one column, "$Location", that
                    // is not optional or a parameter field, so 1 < 2 and the missing mandatory
                    // "$Identifier" is reported; with two or more such columns the first one that
                    // is not mandatory is reported as invalid, which can be null.
                    if (invalidColumns.Count() < 2)
                    {
                        // Get the missing mandatory coloms
                        reason = mandatoryColumnsOfFolder.FirstOrDefault(p => !folderHeaders.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Required header is missing '{1}'.", this.lineCount, reason);
                    }
                    else
                    {
                        // Tp get the invalid column
                        reason = invalidColumns.FirstOrDefault(p => !mandatoryColumnsOfFolder.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, reason);
                    }

                    // Final all the required information has prepared, so return false
                    result.IsSuccess = false;
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validate all the ValidateInterfaceLinksHeaders headers from the csv
        /// </summary>
        /// <param name="interfaceLinksHeadersLine"> header value</param>
        /// <param name="result">result out param</param>
        /// <returns> true or false</returns>
        private bool ValidateInterfaceLinksHeaders(string interfaceLinksHeadersLine, ResultObject<ImportResult> result)
        {
            bool returnFlag = true;

            // All mandatory columns of folder
            var mandatoryColumnsOfInterfaceLink = new List<string>()
            {
                "$SourceLocation",
                "$SourceInstanceName",
                "$SourceInstanceTemplateIdentifier",
                "$SourceInterfacePath",
                "$SourceInterfaceIdentifier",
                "$DestinationLocation",
                "$DestinationInstanceName",
                "$DestinationInstanceTemplateIdentifier",
                "$DestinationInterfacePath",
                "$DestinationInterfaceIdentifier",
                "$NewDestinationLocation",
                "$NewDestinationInstanceName",
                "$NewDestinationInstanceTemplateIdentifier",
                "$NewDestinationInterfacePath",
                "$NewDestinationInterfaceIdentifier"
            };

            // Standard optional columns of folder
            var optionalInterfaceLinkParameters = new List<string>()
            {
                "$Action",
                "$BindingType"
            };

            if (!interfaceLinksHeadersLine.StartsWith(":"))
            {
                result.IsSuccess = false;
                result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                returnFlag = false;
            }
            else
            {
                // Get the folder headers from the csv
                var interfaceLinksHeaders = interfaceLinksHeadersLine.Replace(":", string.Empty).Split(',').Where(p => !string.IsNullOrEmpty(p));

                // All fifteen mandatory columns must be present, matched ignoring case.
                if (mandatoryColumnsOfInterfaceLink.All(p => interfaceLinksHeaders.Contains(p, StringComparer.OrdinalIgnoreCase)))
                {
                    // get the interface links headers by removing the mandatory interface links headers from the csv that is to check the invalid header
                    var optionalColumnInterfaceLinks = interfaceLinksHeaders.Except(mandatoryColumnsOfInterfaceLink, StringComparer.OrdinalIgnoreCase);

                    // Check whether the headers in csv is less than the standard or snot
                    foreach (var currentInterfaceLinkHeader in optionalColumnInterfaceLinks)
                    {
                        //  Remove the unwanted folder headers from the csv
                        if (!optionalInterfaceLinkParameters.Contains(currentInterfaceLinkHeader, StringComparer.OrdinalIgnoreCase))
                        {
                            result.IsSuccess = false;
                            result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, currentInterfaceLinkHeader);
                            result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                            returnFlag = false;
                            // Stops at the first column that is neither mandatory nor optional.
                            break;
                        }
                    }
                }
                else
                {
                    // Get the invlaid headers from the:
                    //  1. remove all the possible default columns from the interface links header
                    //  2. if any one of the left after removing then it is invalid
                    var invalidColumns = interfaceLinksHeaders.Except(optionalInterfaceLinkParameters);

                    // to find the missing mandatory column check whether the invalid column count is less than the default columns
                    string reason = string.Empty;
                    // Fewer than ten remaining columns reports the first missing mandatory column;
                    // ten or more reports the first column that is not mandatory, which can be
                    // null when every remaining column is mandatory.
                    if (invalidColumns.Count() < 10)
                    {
                        // Get the missing mandatory coloms
                        reason = mandatoryColumnsOfInterfaceLink.FirstOrDefault(p => !interfaceLinksHeaders.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Required header is missing '{1}'.", this.lineCount, reason);
                    }
                    else
                    {
                        // Tp get the invalid column
                        reason = invalidColumns.FirstOrDefault(p => !mandatoryColumnsOfInterfaceLink.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, reason);
                    }

                    // Final all the required information has prepared, so return false
                    result.IsSuccess = false;
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnFlag = false;
                }
            }

            return returnFlag;
        }

        /// <summary>
        /// Validate all the ValidateworkSpacesHeaders headers from the csv
        /// </summary>
        /// <param name="assetWorkspaceHeadersLine"> header value</param>
        /// <param name="result">result out param</param>
        /// <returns> true or false</returns>
        private bool ValidateAssetWorkspaceHeaders(string assetWorkspaceHeadersLine, ResultObject<ImportResult> result)
        {
            bool returnFlag = true;

            // "$Position(X,Y)" is listed with its surrounding quotes because the header splitter
            // keeps the quotes on quoted column names.
            var mandatoryColumnsOfWorkspace = new List<string>()
            {
                "$InstanceLocation",
                "$InstanceName",
                "$InstanceIdentifier",
                "$TemplateIdentifier",
                "\"$Position(X,Y)\"",
                "$IsDisabledFiltered",
                "$IsUnlinkedFiltered"
            };

            // Standard optional columns of Asset Workspace
            var optionalWorkspaceParameters = new List<string>()
            {
                "$Action",
            };

            // Match a new line unless its within quotes
            // (?=...) defines an "lookahead", a zero-width match
            // (?: ...)* is similar but allows multiple "words" i.e. an even number of quotes
            // [^"]* is a greedy wildcard to allow any sequence of characters that are not "
            Regex assetWorkspaceHeaderSeparator = new Regex(@",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))");

            // The colon test runs on the raw row, before "(Non_Editable)" and the colons are
            // removed.
            if (!assetWorkspaceHeadersLine.StartsWith(":"))
            {
                result.IsSuccess = false;
                result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                returnFlag = false;
            }
            else
            {
                // Remove (Readonly) qualifier from Position column name for CSV validation purpose
                assetWorkspaceHeadersLine = assetWorkspaceHeadersLine.Replace("(Non_Editable)", string.Empty);

                // Get the asset workspace headers from the csv
                // Separate column names that contain comma in them with quotes such as Position(X,Y) out for correctly splitting the line on the commas that separate column names
                string[] workspaceHeaders = assetWorkspaceHeaderSeparator.Split(assetWorkspaceHeadersLine.Replace(":", string.Empty));

                if (mandatoryColumnsOfWorkspace.All(p => workspaceHeaders.Contains(p, StringComparer.OrdinalIgnoreCase)))
                {
                    // get the workspace headers by removing the mandatory workspace headers from the csv that is to check the invalid header
                    var optionalColumnworkspace = workspaceHeaders.Except(mandatoryColumnsOfWorkspace, StringComparer.OrdinalIgnoreCase);

                    // Check whether the headers in csv is less than the standard or snot
                    foreach (var currentWorkspaceHeader in optionalColumnworkspace)
                    {
                        //  Remove the unwanted folder headers from the csv
                        if (!optionalWorkspaceParameters.Contains(currentWorkspaceHeader, StringComparer.OrdinalIgnoreCase) && currentWorkspaceHeader != string.Empty)
                        {
                            result.IsSuccess = false;
                            result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, currentWorkspaceHeader);
                            result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                            returnFlag = false;
                            break;
                        }
                    }
                }
                else
                {
                    // Get the invlaid headers from the:
                    //  1. remove all the possible default columns from the finished Good headers
                    //  2. if any one of the left after removing then it is invalid
                    var invalidColumns = workspaceHeaders.Except(optionalWorkspaceParameters);

                    // to find the missing mandatory column check whether the invalid column count is less than the default columns
                    string reason = string.Empty;
                    // Same threshold and case-sensitive Except as the interface link check; the
                    // empty columns kept by the split count toward the ten.
                    if (invalidColumns.Count() < 10)
                    {
                        // Get the missing mandatory coloms
                        reason = mandatoryColumnsOfWorkspace.FirstOrDefault(p => !workspaceHeaders.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Required header is missing '{1}'.", this.lineCount, reason);
                    }
                    else
                    {
                        // Tp get the invalid column
                        reason = invalidColumns.FirstOrDefault(p => !mandatoryColumnsOfWorkspace.Contains(p, StringComparer.OrdinalIgnoreCase));
                        result.ReasonForFailure = string.Format("Row {0}: Invalid header '{1}'.", this.lineCount, reason);
                    }

                    // Final all the required information has prepared, so return false
                    result.IsSuccess = false;
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnFlag = false;
                }
            }

            return returnFlag;
        }

        /// <summary>
        /// Validate all the ValidateworkSpacesHeaders headers from the csv
        /// </summary>
        /// <param name="workSpacesHeader"> header value</param>
        /// <param name="result">result out param</param>
        /// <returns> true or false</returns>
        private bool ValidateWorkSpacesHeaders(string workSpacesHeader, ResultObject<ImportResult> result)
        {
            // All mandatory columns of workspace header
            var mandatoryColumnsOfWorkspace = new List<string>()
            {
                "$Location",
                "$Identifier",
            };

            bool isValid = true;
            // Only the presence of "$Location" and "$Identifier" is checked; any other column is
            // accepted.
            if (!workSpacesHeader.StartsWith(":"))
            {
                result.IsSuccess = false;
                result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                isValid = false;
            }
            else
            {
                string[] workspaceHeadersFromCsv = workSpacesHeader.Replace(":", string.Empty).Split(',').Where(p => !string.IsNullOrEmpty(p)).ToArray();
                if (!mandatoryColumnsOfWorkspace.All(p => workspaceHeadersFromCsv.Any(x => x.Equals(p, StringComparison.OrdinalIgnoreCase))))
                {
                    // Get the missing columns from the workspace csv
                    string missingHeader = mandatoryColumnsOfWorkspace.FirstOrDefault(p => !workspaceHeadersFromCsv.Contains(p, StringComparer.OrdinalIgnoreCase));
                    result.ReasonForFailure = string.Format("Row {0}: Required header is missing '{1}'.", this.lineCount, missingHeader);
                    result.IsSuccess = false;
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    isValid = false;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Validate all the instance headers from the csv
        /// </summary>
        /// <param name="instanceHeadersLine"> header value</param>
        /// <param name="result">result out param</param>
        /// <param name="template">template object</param>
        /// <returns> true or false</returns>
        private bool ValidateInstanceHeaders(string instanceHeadersLine, ResultObject<ImportResult> result, Template template)
        {
            //// Get the all header of the instance lines from the csv
            //// Remove the (Non_Editable) suffix from the header since this type of headers are not mandatory
            bool returnResult = true;

            // All mandatory columns of the instance
            var mandatoryColumnsOfInstance = new List<string>()
            {
                "$Location",
                "$InstanceName",
            };

            // Check whether the csv has header is started with colon or not
            if (!instanceHeadersLine.StartsWith(":"))
            {
                result.IsSuccess = false;
                result.ReasonForFailure = string.Format("Row {0}: Header row must start with a colon (:).", this.lineCount);
                result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                returnResult = false;
            }
            else
            {
                // "(Non_Editable)" is stripped first so that read-only forms of the mandatory
                // names still match; columns other than the mandatory ones are not checked.
                var instanceHeadersFromCsv = instanceHeadersLine.Replace("(Non_Editable)", string.Empty).Replace(":", string.Empty).Split(',').Where(p => !string.IsNullOrEmpty(p));

                if (!mandatoryColumnsOfInstance.All(p => instanceHeadersFromCsv.Contains(p, StringComparer.OrdinalIgnoreCase)))
                {
                    // Get the missing header from the csv
                    string missingHeader = string.Empty;

                    // Get the missing mandatory coloms
                    missingHeader = mandatoryColumnsOfInstance.FirstOrDefault(p => !instanceHeadersFromCsv.Contains(p, StringComparer.OrdinalIgnoreCase));
                    result.ReasonForFailure = string.Format("Row {0}: Required header is missing '{1}'.", this.lineCount, missingHeader);

                    // Final all the required information has prepared, so return false
                    result.IsSuccess = false;
                    result.Result.Message = "Import not successful." + "\n" + result.ReasonForFailure;
                    returnResult = false;
                }
            }

            return returnResult;
        }

        /// <summary>
        /// Gets the all included compositions for the selected template
        /// </summary>
        /// <param name="include">gets the include composition inside the template</param>
        /// <param name="instanceHeadersFromTemplate">Out param that holds the instance headers</param>
        private void GetIncludes(Include include, List<string> instanceHeadersFromTemplate)
        {
            // Target must be a BaseTemplate, otherwise the cast throws InvalidCastException. For
            // an include "Pump" holding "Valve" this adds "Pump.Valve.Enabled".
            foreach (var currentInclude in ((BaseTemplate)include.Target).Elements.OfType<Include>())
            {
                instanceHeadersFromTemplate.Add((include).Identifier + "." + currentInclude.Identifier + ".Enabled");
                this.GetExposedIncludes(currentInclude, instanceHeadersFromTemplate, (include).Identifier + "." + currentInclude.Identifier);
            }
        }

        /// <summary>
        /// Gets the  all compositions from the includes for the selected template
        /// </summary>
        /// <param name="include">gets the include composition inside the template</param>
        /// <param name="instanceHeadersFromTemplate">Out param that holds the instance headers</param>
        /// <param name="includeString">String that holds the current include string</param>
        private void GetExposedIncludes(Include include, List<string> instanceHeadersFromTemplate, string includeString)
        {
            foreach (var currentInclude in ((BaseTemplate)include.Target).Elements.OfType<Include>())
            {
                // Adds one entry per nested include at every depth, each path built from the
                // parent's dotted path, for example "Pump.Valve.Seal.Enabled"; recursion is as
                // deep as the includes nest.
                instanceHeadersFromTemplate.Add(includeString + "." + currentInclude.Identifier + ".Enabled");
                if (((BaseTemplate)currentInclude.Target).Elements.OfType<Include>().Any())
                {
                    this.GetExposedIncludes(currentInclude, instanceHeadersFromTemplate, includeString + "." + currentInclude.Identifier);
                }
            }
        }
    }
}
