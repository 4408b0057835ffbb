using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Published by the command factory when the extensions may override the metadata of its commands.
    /// </summary>
    public class ApplyCommandMetadataOverrides : IMessage
    {
    }
}
