/*
 * Extends the Export command with a file extension, which the data contract serializer reads and
 * writes as FileExtension.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "ApplicationExport", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class ApplicationExport : Export
    {
        [DataMember(Name = "FileExtension", EmitDefaultValue = true)]
        public string FileExtension
        {
            get { return _fileextension; }
            // Stores any value as given, null included, with no checks and no change notification.
            set { _fileextension = value; }
        }
        private string _fileextension;
     }
}
