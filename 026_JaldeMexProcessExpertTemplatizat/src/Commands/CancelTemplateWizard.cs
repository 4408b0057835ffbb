using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// A command to removing the active template in the system.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CancelTemplateWizard : Command
    {
        /// <summary>
        /// Removes the active template.
        /// </summary>
        public override void Handle()
        {
            // Clears the active template for the calling session; the false flag marks this as a
            // cancel rather than a save.
            Domain.RemoveActiveTemplateOnCancelOrSave(SvcExecutionContext.Current.Info.Session.SessionId, false);
        }
    }
}
