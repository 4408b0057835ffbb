/*
 * Main-menu order keys where several commands from different regions share 50: ViewCommand,
 * SaveCommand, OpenContainerCommand and CloseCommand.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class MainMenuCommandOrder
    {
        #region "New"

        public const int NewCommand = 20;

        #endregion "New"

        #region "Edit"

        public const int EditCommand = 40;

        #endregion "Edit"

        public const int ViewCommand = 50;

        #region "Save"

        public const int SaveCommand = 50;

        public const int SaveAsCommand = 51;

        /// <summary>
        /// ExportCommand at 55 and PrintCommand at 56 continue the numbering after SaveAsCommand at
        /// 51.
        /// </summary>
        public const int ExportCommand = 55;

        #endregion "Save"

        #region "Print"

        public const int PrintCommand = 56;

        #endregion "Print"

        #region Participants

        public const int OpenContainerCommand = 50;

        /// <summary>
        /// NavigateToParentCommand at 57 is the largest value in the class.
        /// </summary>
        public const int NavigateToParentCommand = 57;

        #endregion

        public const int CloseCommand = 50;
    }
}
