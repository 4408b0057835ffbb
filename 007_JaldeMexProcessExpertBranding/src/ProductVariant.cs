/*
 * Names the product variants; BrandingResourceMapper matches only the first two member names.
 */
namespace JaldeMex.ProcessExpert.Branding
{
    public enum ProductVariant
    {
        HybridDCS,
        HybridDCSLite,
        Bas,
        PcDavCa,
        ProcessExpert,
        ProcessExpertLite,
        Ecoreal,
        PAS_5,
        OperatingSystem
    }
}
