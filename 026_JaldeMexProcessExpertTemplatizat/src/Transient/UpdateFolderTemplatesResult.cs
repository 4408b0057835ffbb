/*
 * Serializable result that collects error, warning and information messages in separate lists,
 * with one add method per list and two status flags.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transient")]
    public class UpdateFolderTemplatesResult : Result 
    {
        /// <summary>
        /// All three lists start empty, so the add methods work on a new result.
        /// </summary>
        public UpdateFolderTemplatesResult()
        {
            ErrorMessages = new List<string>();
            WarningMessages = new List<string>();
            InformationMessage = new List<string>();
        }

        [DataMember]
        public IList<string> ErrorMessages { get; private set; }

        [DataMember]
        public IList<string> WarningMessages { get; private set; }

        /// <summary>
        /// InformationMessage keeps a public setter, so a caller can replace the list; setting it
        /// to null makes AddInformationMessage throw.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> InformationMessage { get; set; }

        public void AddErrorMessage(string message)
        {
            ErrorMessages.Add(message);
        }

        public void AddWarningMessage(string message)
        {
            WarningMessages.Add(message);
        }

        public void AddInformationMessage(string message)
        {
            InformationMessage.Add(message);
        }

        /// <summary>
        /// isWarning and isError are independent of the lists: adding a warning or error message
        /// leaves them false until a caller sets them.
        /// </summary>
        [DataMember]
        public bool isWarning { get; set; }

        [DataMember]
        public bool isError { get; set; }
    }
}
