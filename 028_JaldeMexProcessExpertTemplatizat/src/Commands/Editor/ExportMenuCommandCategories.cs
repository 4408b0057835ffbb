/*
 * Export-menu category keys: Pes is 0 and Pictures is 1.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ExportMenuCommandCategories
    {
        public const int Pes = 0;
        public const int Pictures = 1;
    }
}
