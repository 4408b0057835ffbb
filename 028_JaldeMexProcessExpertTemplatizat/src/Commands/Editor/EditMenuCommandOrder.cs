/*
 * Integer order keys for edit-menu commands, in regions named like the categories in
 * EditMenuCommandCategories.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class EditMenuCommandOrder
    {
        #region "Copy / Paste"

        public const int Copy = 50;
        public const int Paste = 55;

        #endregion "Copy / Paste"

        #region "Selection"

        public const int SelectAll = 20;
        /// <summary>
        /// SelectNone and InvertSelection sit at 50 and 51, leaving 21 to 49 unused after SelectAll
        /// at 20.
        /// </summary>
        public const int SelectNone = 50;
        public const int InvertSelection = 51;

        #endregion "Selection"

        #region "Find / Replace"
        
        /// <summary>
        /// Find holds 50, the same value as Copy and SelectNone.
        /// </summary>
        public const  int Find = 50;
        #endregion
    }
}
