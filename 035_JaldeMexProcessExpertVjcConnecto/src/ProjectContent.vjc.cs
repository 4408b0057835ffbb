namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.Vjc.Tools;
    using ProcessExpert.VmEssentials.Connector;

    /// <summary>
    /// The forms of the include operations that take a command's whole include list.
    /// </summary>
    internal static partial class ProjectContent
    {
        /// <summary>
        /// Checks that no include is named twice and has each one in the local repository,
        /// extracting those not there yet.
        /// </summary>
        /// <param name="connector">Tool connector used</param>
        /// <param name="includes">Includes of the command</param>
        /// <returns>The include projects, in the order of the list</returns>
        internal static IList<VjcProject> CheckGetInclude(this ToolConnectorBase connector, IList<IncludeInfo> includes)
        {
            if (VerfyNoDuplicates(includes))
            {
                throw new InvalidOperationException(string.Format(
                    CultureInfo.InvariantCulture,
                    "Includes named more than once: {0}",
                    string.Join(", ", includes.GroupBy(inc => inc.Name, StringComparer.OrdinalIgnoreCase).Where(g => g.Count() > 1).Select(g => g.Key))));
            }

            return includes.Select(include => connector.CheckGetInclude(include)).ToList();
        }

        /// <summary>
        /// Extracts every include in the local repository and links it to the session.
        /// </summary>
        internal static void ExtractLocally(this ToolConnectorBase connector, IList<IncludeInfo> includes)
        {
            foreach (var include in connector.CheckGetInclude(includes))
            {
                VjcSession.Installed.LinkProject(include);
            }
        }

        /// <summary>
        /// Extracts every include in the local repository and links its content into the user
        /// area.
        /// </summary>
        internal static void ExtractToUser(this ToolConnectorBase connector, IList<IncludeInfo> includes)
        {
            foreach (var include in connector.CheckGetInclude(includes))
            {
                VjcSession.Installed.LinkContentToUser(include.Location, include.Name, false);
            }
        }

        /// <summary>
        /// Synchronizes the local folder with the content, leaving out the compiled RDB files.
        /// </summary>
        internal static int SynchronizeFiles(this AccessContent contentCommand)
        {
            return contentCommand.SynchronizeFiles(false);
        }
    }
}
