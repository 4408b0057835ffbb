namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    /// <summary>
    /// Icon resource keys of the catalog dialog's commands.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Icon of the command that shows the items as a list.
        /// </summary>
        public const string ListViewResource = "IxEditList";

        /// <summary>
        /// Icon of the command that shows the items as a tree.
        /// </summary>
        public const string TreeViewResource = "IxEditTree";
    }
}
