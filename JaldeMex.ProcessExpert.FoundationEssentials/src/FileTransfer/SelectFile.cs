using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.FileTransfer
{
    /// <summary>
    /// The server asks the user for a file of the client's machine; the client uploads it to the
    /// known folder and relative path given and answers with a <see cref="SelectFileReply"/>.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FileTransfer")]
    public class SelectFile : FeedbackRequest
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string DefaultExtension { get; set; }

        [DataMember]
        public string Filter { get; set; }

        [DataMember]
        public string KnownFolder { get; set; }

        [DataMember]
        public string RelativePath { get; set; }
    }

    /// <summary>
    /// Where the selected file was put on the server, and its name; both empty when the user
    /// cancelled.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FileTransfer")]
    public class SelectFileReply : FeedbackReply
    {
        [DataMember]
        public string ServerFilepath { get; set; }

        [DataMember]
        public string Identifier { get; set; }
    }
}
