/*
 * Main-bar order keys grouped by region, where a value is unique only inside its region and can
 * repeat across the class.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class MainBarCommandOrder
    {
        #region "Undo / Redo"

        public const int UndoCommand = 31;

        public const int RedoCommand = 32;

        #endregion "Undo / Redo"

        #region "Level"

        public const int ChangeModeCommand = 20;

        #endregion "Level"

        #region "Save"

        public const int SaveCommand = 50;

        public const int SaveAsCommand = 51;

        #endregion "Save"

        #region ProductExtension

        /// <summary>
        /// ParameterExplorerCommand holds 20, the same value as ChangeModeCommand.
        /// </summary>
        public const int ParameterExplorerCommand = 20;

        public const int TaxonomyExplorerCommand = 25;

        public const int FindUsagesCommand = 30;

        #endregion ProductExtension

        /// <summary>
        /// This key sits outside any region, and its value 31 equals UndoCommand.
        /// </summary>
        public const int ExternalReferencesCommand = 31;

        public const int LocationExplorerCommand = 80;
        /// <summary>
        /// MenuCommand holds int.MaxValue, the same value as MaiBarCommandCategories.Menu and the
        /// largest possible int.
        /// </summary>
        public const int MenuCommand = int.MaxValue;
    }
}
