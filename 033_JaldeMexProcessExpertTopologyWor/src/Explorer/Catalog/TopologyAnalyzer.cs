using System;
using JaldeMex.ProcessExpert.FoundationEssentials.TemplateTypes;
using JaldeMex.ProcessExpert.Topology;
using TopologyEntity = JaldeMex.ProcessExpert.Topology.Transient.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    /// <summary>
    /// Represents a set of conflicts for a single catalog item.
    /// </summary>
    public enum CatalogItemConflict
    {
        /// <summary>
        /// Indicates the catalog item will be skipped during catalog import.
        /// </summary>
        /// <remarks>Not applicable if the catalog item has no conflict.</remarks>
        Skip = 0,

        /// <summary>
        /// Indicates an existing catalog item will be overridden with the catalog item being imported.
        /// </summary>
        /// <remarks>Not applicable if the catalog item has no conflict.</remarks>
        Override = 1,

        /// <summary>
        /// Indicates an existing catalog item will be renamed and the catalog item being imported will have its name match the existing catalog item.
        /// </summary>
        Rename = 2,

        /// <summary>
        /// Indicates that no choice was made for the catalog item.
        /// </summary>
        None = 3,
    }

    /// <summary>
    /// Represents the status of a catalog item, whether it has a conflict or not and
    /// the nature of the conflict.
    /// </summary>
    public enum CatalogItemStatus
    {
        /// <summary>
        /// Indicates that no catalog conflict was detected.
        /// </summary>
        Ok = 0,

        /// <summary>
        /// Indicates that there is an existing catalog item with
        /// the same identifier.
        /// </summary>
        Exist = 1,

        /// <summary>
        /// Indicates that there is an existing catalog item with
        /// the same ordering code but a different designation.
        /// </summary>
        Resolve = 2,

        /// <summary>
        /// Indicates that there is an existing catalog type item with
        /// the same instance identifier.
        /// </summary>
        Type = 3,

        /// <summary>
        /// Indicates that the file name is invalid.
        /// </summary>
        Error = 4,

        /// <summary>
        /// Indicates that there is an existing catalog item with the same identifier.
        /// </summary>
        Exists = Exist,

        /// <summary>
        /// Indicates that the catalog item matches the existing one.
        /// </summary>
        Matching = 5
    }
}
