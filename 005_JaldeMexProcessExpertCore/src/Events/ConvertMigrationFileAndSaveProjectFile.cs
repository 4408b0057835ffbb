/*
 * Message whose only payload is an application password string.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Core.Events
{
    public class ConvertMigrationFileAndSaveProjectFile : IMessage
    {
        public string ApplicationPassword
        {
            get;
            set;
        }
    }
}
