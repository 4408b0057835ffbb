/*
 * Holds the outcome of one export: the path of the written file, an error message, a log message
 * and a success flag.
 */
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Export File object
    ///</summary>
    public class ExportFileDetails
    {
        public string ExportedFilePath { get; set; }
        public string ExportErrorMessage { get; set; }
        public string ExportLogMessage { get; set; }
        public bool ExportSuccess { get; set; }
    }
}
