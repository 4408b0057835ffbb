namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Contains all constants for the TemplateziationWorkarea
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Extension name for the data composite
        /// </summary>
        public const string DataFacetExtension = "_CD";

        /// <summary>
        /// Extension name for the symbol composite
        /// </summary>
        public const string SymbolFacetExtension = "_CG";

        /// <summary>
        /// Extension name for the supervision composite 
        /// </summary>
        public const string SupervisionCompositeExtension = "_CS";

        /// <summary>
        /// Supervision Services/Data
        /// </summary>
        public const string SupervisionDataFolder = "Supervision Services\\Supervision Data";

        /// <summary>
        /// Supervision Services/Genie
        /// </summary>
        public const string SupervisionGenieFolder = "Supervision Services\\Supervision Genie";
        
        /// <summary>
        /// Supervision Services/Service
        /// </summary>
        public const string SupervisionServiceFolder = "Supervision Services\\Supervision Service";
    }
}
