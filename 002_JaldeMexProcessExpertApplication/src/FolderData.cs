using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// This class represents the message to make a folder Dirty
    /// </summary>
    public class FolderData : IMessage
    {
        /// <summary>
        /// To check if the identifier of the folder is modified or not
        /// </summary>
        public bool IsIdentifierModified { get; internal set; }

        /// <summary>
        /// To check if the parent is changed or not, for folders while moving
        /// </summary>
        public bool IsParentChanged { get; internal set; }
    }
}
