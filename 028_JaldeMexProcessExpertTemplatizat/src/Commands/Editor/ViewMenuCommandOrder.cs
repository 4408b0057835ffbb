/*
 * View-menu order keys, not declared in ascending order, where four entries share the value 50.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ViewMenuCommandOrder
    {
        public const int OpenLogCommand = 45;

        public const int NavigateToDocumentOutlineExplorer = 50;

        public const int NavigateToTaxonomyExplorer = 55;

        public const int NavigateToFindUsages = 60;

        public const int NavigateToExternalReferences = 61;

        public const int NavigateToLocation = 80;

        /// <summary>
        /// NavigateToParameters at 20 is lower than every other key here, although it is declared
        /// after them.
        /// </summary>
        public const int NavigateToParameters = 20;

        /// <summary>
        /// NavigateToInterfaceRuleTable at 50 and NavigateToElementRuleTable at 51 form a
        /// consecutive pair.
        /// </summary>
        public const int NavigateToInterfaceRuleTable = 50;

        public const int NavigateToElementRuleTable = 51;

        public const int NavigateToToolbox = 50;

        public const int NavigateToBrowser = 55;

        public const int NavigateToProperties = 50;
    }
}
