namespace JaldeMex.ProcessExpert.BaseLib
{
    /// <summary>
    /// Names shared by the work areas' commands: a submenu command sets its ExecutionContext to one of
    /// the menu names, and the commands bound with that name as their category fill the submenu.
    /// </summary>
    public static class PeConstants
    {
        public const string EditMenuItem = "EditMenuItem";
        public const string ExportMenuItem = "ExportMenuItem";
        public const string PrintMenuItem = "Tws.$PrintMenuItem";
        public const string InspectMenu = "InspectMenu";

        /// <summary>
        /// Icon resource keys of the commands.
        /// </summary>
        public static class Symbol
        {
            public const string IxCopy = "IxCopy";
            public const string IxPaste = "IxPaste";
            public const string IxExport = "IxExport";
            public const string IxGoToSource = "IxGoToSource";
            public const string IxToolbox = "IxToolbox";
            public const string IxTwsxExternalReferences = "IxTwsxExternalReferences";
        }
    }
}
