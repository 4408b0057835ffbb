namespace JaldeMex.ProcessExpert.Vjc.Connector
{
    using System.IO.Pipes;
    using System.ServiceModel;
    using FoundationUtils;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.Vjc.Connector.Utilities;
    using ProcessExpert.Vjc.Connector.VmCommands;
    using ProcessExpert.Vjc.Tools;
    using ProcessExpert.VmEssentials;
    using ProcessExpert.VmEssentials.Connector;

    /// <summary>
    /// Project copy types.
    /// </summary>
    public enum CopyType
    {
        /// <summary>
        /// Copies the default project files.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Copies the project files to an updated version.
        /// </summary>
        Updated = 1
    }

    /// <summary>
    /// Vjc associated applications.
    /// </summary>
    public enum CitectWindowEnum
    {
        /// <summary>
        /// Citect studio application.
        /// </summary>
        CitectStudio = 0,

        /// <summary>
        /// Graphics builder application.
        /// </summary>
        GraphicsBuilder = 1,

        /// <summary>
        /// Setup editor application.
        /// </summary>
        SetupEditor = 2
    }
}
