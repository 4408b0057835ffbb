/*
 * Resolves product branding strings once, in the static constructor, from the product name that
 * ProductInfoProvider reports. It picks the HDCS or HDCS Lite resource set by comparing that name
 * with ProductVariant member names. Callers then read the static fields or the helper members,
 * which build version text, check whether a backup can be restored and report whether Lite is
 * installed. When no name is registered, only some fields become empty strings. Any unrecognised
 * name shows an error dialog and ends the process.
 */
using ProductManagement;
using System;
using System.Windows;

namespace JaldeMex.ProcessExpert.Branding
{
    public static class BrandingResourceMapper
    {
        private const string DefaultNameForProduct = "EcoStruxure Hybrid DCS";
        private const string DefaultRegistryForCertificate = "ECOSTRUXURE HybridDCS";

        public static readonly string ProductName;
        public static readonly string ProductNameForDashBoard;
        public static readonly string ProductNameForRegistry;
        public static readonly string RegistryForSecurity;
        public static readonly string SoftwareVersion;
        public static readonly string ProductVariantNameforMigration;
        public static readonly string RegisteredProduct;
        private static ProductVariant ProductVariantEnum { get; set; }
        public static readonly string DefaultProductName;
        public static readonly string ProductNameForAppData ;
        public static readonly string ProductNameForHotfix;
        public static readonly string CacheConfigSection;

        /// <summary>
        /// Runs once, before the first use of any static member, so every field below is fixed for
        /// the life of the process.
        /// </summary>
        static BrandingResourceMapper()
        {
            string registeredVariant = ProductInfoProvider.GetProductName();

            // On a null or empty name, RegisteredProduct, RegistryForSecurity,
            // ProductNameForHotfix, DefaultProductName and ProductVariantNameforMigration stay
            // null, and only the fields listed here become empty.
            if (string.IsNullOrEmpty(registeredVariant))
            {
                ProductName = string.Empty;
                ProductNameForDashBoard = string.Empty;
                ProductNameForRegistry = string.Empty;
                ProductNameForAppData = string.Empty;
                SoftwareVersion = string.Empty;
                CacheConfigSection = string.Empty;
                return;
            }

            RegisteredProduct = registeredVariant;
            RegistryForSecurity = DefaultRegistryForCertificate;

            // string.Equals here is an exact, case-sensitive ordinal comparison with the enum
            // member name, so "HybridDCS" selects this branch while "hybriddcs" falls through to
            // the error path.
            if (registeredVariant.Equals(ProductVariant.HybridDCS.ToString()))
            {
                ProductVariantEnum = ProductVariant.HybridDCS;
                ProductName = HDCSProductBrandingResource.ShortProductName;
                ProductNameForDashBoard = HDCSProductBrandingResource.ProductNameForDashboard;
                ProductNameForRegistry = HDCSProductBrandingResource.ProductNameForRegistry;
                ProductNameForAppData = HDCSProductBrandingResource.ProductNameForAppData;
                // The version is appended directly with no separator, whereas the Lite branch
                // inserts an underscore between name and version.
                ProductNameForHotfix = HDCSProductBrandingResource.ProductNameForHotfix + HDCSProductBrandingResource.SoftwareVersion;
                SoftwareVersion = HDCSProductBrandingResource.SoftwareVersion;
                DefaultProductName = DefaultNameForProduct;
                CacheConfigSection = HDCSProductBrandingResource.CacheConfigSection;
                ProductVariantNameforMigration=HDCSProductBrandingResource.ProductVariantNameforMigration;
                return;
            }

            if (registeredVariant.Equals(ProductVariant.HybridDCSLite.ToString()))
            {
                ProductVariantEnum = ProductVariant.HybridDCSLite;
                ProductName = HDCSLiteProductBrandingResource.ShortProductName;
                ProductNameForDashBoard = HDCSLiteProductBrandingResource.ProductNameForDashboard;
                ProductNameForRegistry = HDCSLiteProductBrandingResource.ProductNameForRegistry;
                ProductNameForAppData = HDCSLiteProductBrandingResource.ProductNameForAppData;
                ProductNameForHotfix = HDCSLiteProductBrandingResource.ProductNameForHotfix + "_" + HDCSLiteProductBrandingResource.SoftwareVersion;
                SoftwareVersion = HDCSLiteProductBrandingResource.SoftwareVersion; 
                DefaultProductName = DefaultNameForProduct;
                CacheConfigSection = HDCSLiteProductBrandingResource.CacheConfigSection;
                ProductVariantNameforMigration = HDCSLiteProductBrandingResource.ProductVariantNameforMigration;
                return;
            }
               
            // Any other name ends here, including other ProductVariant members such as Bas or
            // ProcessExpert.
            InvalidProductName();
        }

        private static void InvalidProductName()
        {
            MessageBox.Show(HDCSResources.ProductNameNotFoundError, HDCSResources.ProductNameNotFoundCaption, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
            // Exit code 1 terminates the process, so callers never observe half-initialised
            // branding for an unrecognised product.
            Environment.Exit(1);
        }

        public static string GetProductVariantNameforMigration()
        {
            return ProductVariantNameforMigration;
        }

        public static string GetProductNameWithVersion()
        {
            // Uses invariant culture and a single space; for example, ProductName "X" with
            // SoftwareVersion "2.1" gives "X 2.1", and in the empty-name case the result is a lone
            // space.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", ProductName, SoftwareVersion);
        }
        
        // verifies whether the product is supported/localized to use current product variant
        public static bool IsProductVersionSupported(string backupdataProductName)
        {
            //From HybridDCSLite cannot restore HybridDCS backup            
            if (ProductVariantNameforMigration.Equals(HDCSLiteProductBrandingResource.ProductVariantNameforMigration) && backupdataProductName.Equals(HDCSProductBrandingResource.ProductVariantNameforMigration))
                { return false; }
            // Every other pairing is accepted, including Lite restoring a Lite backup and the full
            // variant restoring any backup.
            return true;
        }
        
        //Check the currently Registered product variant
        public static bool IsInstalledProductLite
        {
            get 
            {
                // Compares with the enum name the same way as the constructor's Lite branch, but
                // reads RegisteredProduct rather than ProductVariantEnum.
                return RegisteredProduct.Equals(ProductVariant.HybridDCSLite.ToString());   
            }
        }
    }
}
