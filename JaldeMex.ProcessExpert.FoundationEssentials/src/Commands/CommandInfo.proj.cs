using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    public abstract partial class CommandInfo
    {
        /// <summary>
        /// What the client tells the user when the command is aborted.
        /// </summary>
        [DataMember]
        public string AbortMessage { get; set; }
    }
}
