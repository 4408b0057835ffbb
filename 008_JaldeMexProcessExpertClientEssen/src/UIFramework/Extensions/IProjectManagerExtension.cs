namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the project work area's client extension offers the other work areas: opening a
    /// container's facet, and keeping its open editors in step with changed or deleted instances.
    /// </summary>
    public interface IProjectManagerExtension
    {
        void NavigateToContainer(long containerKey, long projectKey, long facetKey, IViewFrame viewFrame, IWorkspace workspace);

        void HandleInstanceChanges(List<long> closedInstances, List<long> openInstances, IViewFrame viewFrame, List<long> linkedInstances = null, bool hasInvalidInstances = false);

        void HandleInstanceDeletionOrUpdate(IViewFrame viewFrame, List<long> deletedInstances, List<long> linkedInstances = null, List<long> modifiedInstances = null);

        IEnumerable<IViewFrame> GetOpenEditorFramesFromProject(IEnumerable<IViewFrame> allOpenFrames);
    }

    /// <summary>
    /// The contract under which the project manager extension's provider is registered.
    /// </summary>
    public interface IProjectManagerSupport
    {
    }

    /// <summary>
    /// Whether other parts may extend the marked extension.
    /// </summary>
    public enum Extendability
    {
        Open
    }

    /// <summary>
    /// Names the metadata type of an extension and whether it may be extended.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MetadataInformationAttribute : Attribute
    {
        public Type Type { get; set; }

        public Extendability Extendability { get; set; }
    }
}
