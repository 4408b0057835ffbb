/*
 * Print-menu category keys, where the single key Pes is 0.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class PrintMenuCommandCategories
    {
        public const int Pes = 0;
    }
}
