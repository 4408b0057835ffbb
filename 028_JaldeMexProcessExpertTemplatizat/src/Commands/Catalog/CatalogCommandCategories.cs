/*
 * Integer category keys for catalog commands: Navigation 5, Details 10 and CatalogViews 30.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Catalog
{
    public static class CatalogCommandCategories
    {
        public const int Navigation = 5;
        public const int Details = 10;
        public const int CatalogViews = 30;
    }
}
