/*
 * Integer category keys for edit-menu commands, spaced ten apart: CopyPaste 10, Selection 20 and
 * FindReplace 30.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class EditMenuCommandCategories
    {
        public const int CopyPaste = 10;
        public const int Selection = 20;
        public const int FindReplace = 30;
    }
}
