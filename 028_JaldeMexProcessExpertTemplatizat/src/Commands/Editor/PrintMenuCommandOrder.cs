/*
 * Print-menu order keys, running consecutively from PrintVisible at 50 to PrintMultiplePage at 52.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class PrintMenuCommandOrder
    {
        public const int PrintVisible = 50;

        public const int PrintSinglePage = 51;

        public const int PrintMultiplePage = 52;
    }
}
