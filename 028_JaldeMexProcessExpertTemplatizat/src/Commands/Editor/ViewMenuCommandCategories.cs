/*
 * View-menu category keys that rise from Viewer at 0 to Properties at 15, with Editable and
 * Interaction adjacent at 5 and 6.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ViewMenuCommandCategories
    {
        public const int Viewer = 0;

        public const int Explorer = 1;

        public const int Editable = 5;

        public const int Interaction = 6; 

        public const int Navigation = 10;

        public const int Properties = 15;
    }
}
