using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Project.Notifications
{
    /// <summary>
    /// Class to store mapping data required when project is in Running State and created variable is Mapped later
    /// </summary>
    
    public class MappingData : JaldeMex.ProcessExpert.FoundationEssentials.Messaging.IMessage
    {

    }
}
