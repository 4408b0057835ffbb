/*
 * Two static classes hold the fixed branding texts of the two editions. Each class offers the same
 * set of properties, so code chooses a class by edition and then reads the same member on it.
 * Every property is an expression-bodied getter that returns a constant literal or a nameof
 * result. Nothing is stored, read from configuration or computed at run time.
 */
namespace JaldeMex.ProcessExpert.Branding
{
    /// <summary>
    /// Branding texts of the full edition (<see cref="ProductVariant.HybridDCS"/>).
    /// </summary>
    public static class HDCSProductBrandingResource
    {
        public static string ShortProductName => "Process Expert";
        public static string ProductNameForDashboard => "Process Expert System Server";
        public static string ProductNameForRegistry => "ProcessExpert";
        public static string ProductNameForAppData => "ProcessExpert";
        public static string ProductNameForHotfix => "ProcessExpert";
        /// <summary>
        /// Both editions report the same version text; only the names and the cache section differ
        /// between them.
        /// </summary>
        public static string SoftwareVersion => "04.70";
        public static string CacheConfigSection => "Cache";
        /// <summary>
        /// nameof yields the enum member's name, here "HybridDCS", and not its numeric value, so
        /// renaming the enum member also changes the text that migration receives.
        /// </summary>
        public static string ProductVariantNameforMigration => nameof(ProductVariant.HybridDCS);
    }

    /// <summary>
    /// Branding texts of the lite edition (<see cref="ProductVariant.HybridDCSLite"/>).
    /// </summary>
    public static class HDCSLiteProductBrandingResource
    {
        public static string ShortProductName => "Process Expert Lite";
        public static string ProductNameForDashboard => "Process Expert Lite System Server";
        public static string ProductNameForRegistry => "ProcessExpertLite";
        public static string ProductNameForAppData => "ProcessExpertLite";
        public static string ProductNameForHotfix => "ProcessExpertLite";
        public static string SoftwareVersion => "04.70";
        /// <summary>
        /// The lite edition reads its cache settings from a section of its own, so both editions
        /// can keep separate cache configuration side by side.
        /// </summary>
        public static string CacheConfigSection => "CacheLite";
        public static string ProductVariantNameforMigration => nameof(ProductVariant.HybridDCSLite);
    }
}
