/*
 * Defines a feedback request whose only added payload is a server file path, serialized as
 * ServerFilePath.
 */
namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.PeSystems.Commons;
    using JaldeMex.ProcessExpert.PeSystems.Contract.Commands.PresentApplication.FeedbackCommands;

    [DataContract(Name = "ImportSbkAccessFail", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks")]
    public class ImportSbkAccessFail : FeedbackRequest
    {
        /// <summary>
        /// Starts as null; the property applies no checks, so null, empty or relative paths all
        /// pass through as given.
        /// </summary>
        private string _serverfilepath;

        [DataMember(Name = "ServerFilePath")]
        public string ServerFilePath
        {
            get { return _serverfilepath; }
            set { _serverfilepath = value; }
        }
    }
}
