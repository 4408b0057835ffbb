namespace JaldeMex.ProcessExpert.Callenix.TemplatizationWorkArea.Resources.Base
{
    using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// The texts of the controller extension's templatization views: the same texts as the
    /// supervision extension's, read from its resources.
    /// </summary>
    public static class CallenixTemplatizationTexts
    {
        public static string AddTagTitle
        {
            get { return Get("AddTagTitle"); }
        }

        public static string AdvancedAlarm
        {
            get { return Get("AdvancedAlarm"); }
        }

        public static string DigitalAlarm
        {
            get { return Get("DigitalAlarm"); }
        }

        public static string DisabledButton
        {
            get { return Get("DisabledButton"); }
        }

        public static string DropTargetExists
        {
            get { return Get("DropTargetExists"); }
        }

        public static string DropToCreateGenieFacet
        {
            get { return Get("DropToCreateGenieFacet"); }
        }

        public static string DropToUpdateGenieFacet
        {
            get { return Get("DropToUpdateGenieFacet"); }
        }

        public static string Equipment
        {
            get { return Get("Equipment"); }
        }

        public static string ErrorOnSaveRefinement
        {
            get { return Get("ErrorOnSaveRefinement"); }
        }

        public static string Genie
        {
            get { return Get("Genie"); }
        }

        public static string GenieFound
        {
            get { return Get("GenieFound"); }
        }

        public static string GlobalTemplate
        {
            get { return Get("GlobalTemplate"); }
        }

        public static string LoadingCatalog
        {
            get { return Get("LoadingCatalog"); }
        }

        public static string ReplaceGenieTitle
        {
            get { return Get("ReplaceGenieTitle"); }
        }

        public static string SelectElementsTitle
        {
            get { return Get("SelectElementsTitle"); }
        }

        public static string TrendTag
        {
            get { return Get("TrendTag"); }
        }

        public static string UpdateAssociatedSymbolConfirmation
        {
            get { return Get("UpdateAssociatedSymbolConfirmation"); }
        }

        public static string VariableTag
        {
            get { return Get("VariableTag"); }
        }

        public static string WizardSupervisionDataFacet
        {
            get { return Get("WizardSupervisionDataFacet"); }
        }

        private static string Get(string name)
        {
            return VjcTemplatizationTexts.ResourceManager.GetString(name, VjcTemplatizationTexts.Culture);
        }
    }
}
