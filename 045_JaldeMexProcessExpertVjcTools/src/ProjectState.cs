using System.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// The different modes used internally by the Project class to determine the state of the VJC Project.
    /// </summary>
    public enum ProjectState
    {
        /// <summary>
        /// The project is in an invalid state.
        /// </summary>
        NotCreated = 0,

        /// <summary>
        /// The project is a directory file.
        /// </summary>
        Directory = 1,

        /// <summary>
        /// The project is a .ctz file.
        /// </summary>
        Ctz   = 2,

        /// <summary>
        /// A folder the project's files are written into (its PROJECT.CIT opened or created), used as a directory.
        /// </summary>
        Creatable = Directory,

        Unknown = NotCreated,

        Opened = Ctz,

        // The names the supervision project gives a project it opens as a folder.
        Built = Directory,
        Configuration = Directory,
        Project = Directory,
        Input = Directory,
        Generated = Directory,
        ReadOnly = Directory,
        Export = Directory,
        Workspace = Directory,
        ModifiedLocal = Directory,

        // The names it gives a project it opens as a .ctz file.
        Released = Ctz,
        ReadWrite = Ctz,
        ImportedOrExported = Ctz,
        ImportInProgress = Ctz,
        Live = Ctz,
        Closed = Ctz
    }
}
