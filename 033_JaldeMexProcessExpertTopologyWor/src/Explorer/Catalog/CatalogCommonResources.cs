namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    /// <summary>
    /// Names shared by the catalog dialog's commands.
    /// </summary>
    public static class CatalogCommonResources
    {
        /// <summary>
        /// Category of the topology's commands.
        /// </summary>
        public const string TopologyCategory = "TopologyExplorer";
    }
}
