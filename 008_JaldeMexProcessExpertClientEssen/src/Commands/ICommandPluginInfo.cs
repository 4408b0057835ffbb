namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// Metadata of an exported menu or start page command: where it is listed.
    /// </summary>
    public interface ICommandPluginInfo
    {
        int DisplayOrder { get; }
    }
}
