namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal partial class DropHandler
    {
        /// <summary>
        /// A drop on the workspace itself, outside any work area group: a new work area goes to
        /// the end of the last group.
        /// </summary>
        public DropHandler(Workspace workspace)
            : this(workspace, null)
        {
        }
    }
}
