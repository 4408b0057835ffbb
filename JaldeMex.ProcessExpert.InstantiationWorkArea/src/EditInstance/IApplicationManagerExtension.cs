namespace JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// What the application work area's client extension offers the other work areas: creating,
    /// naming, copying and pasting application instances and the default folder.
    /// </summary>
    public interface IApplicationManagerExtension
    {
        Instance CreateInstance(string templateIdentifier, string templateVersion, IViewFrame viewFrame, string givenName, Folder targetFolder);

        string GetUniqueInstanceIdentifier(string templateIdentifier, IViewFrame viewFrame);

        Result ValidateInstanceName(string instanceIdentifier, string templateIdentifier, IViewFrame viewFrame, Folder targetFolder);

        Folder CreateDefaultFolder(IViewFrame frame, object root);

        void CopyInstances(List<object> allTargets, IViewFrame frame);

        IList<long> PasteInstances(IViewFrame frame, IList<CopyPasteDataItem> items);
    }

    /// <summary>
    /// The contract under which the application manager extension's provider is registered.
    /// </summary>
    public interface IApplicationManagerSupport
    {
    }

    /// <summary>
    /// The editor an instance is opened in.
    /// </summary>
    public enum InstanceEditorModeEnum
    {
        PROPERTIES
    }
}
