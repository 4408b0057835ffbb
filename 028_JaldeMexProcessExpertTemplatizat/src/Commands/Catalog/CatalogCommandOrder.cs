/*
 * Integer order keys for catalog commands, declared as two separately numbered sets.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Catalog
{
    public static class CatalogCommandOrder
    {
        public const int LocationsCommand = 10;
        public const int ShowDetailsCommand = 20;

        /// <summary>
        /// This set starts again at 10, so TreeDocumentViewCommand equals LocationsCommand and
        /// TreeViewCommand equals ShowDetailsCommand.
        /// </summary>
        public const int TreeDocumentViewCommand = 10;
        public const int TreeViewCommand = 20;
        public const int ListViewCommand = 30;
     }
}
