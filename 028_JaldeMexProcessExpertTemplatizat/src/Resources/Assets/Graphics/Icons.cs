namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics
{
    /// <summary>
    /// Resource keys of the work area's command icons (the keys the icon dictionaries hold).
    /// </summary>
    public static class Icons
    {
        public const string IxPrint = "IxPrint";
        public const string IxRedo = "IxRedo";
        public const string IxUndo = "IxUndo";
        public const string IxTwsxEdit = "IxTwsxEdit";
        public const string IxTwsxSelectAll = "IxTwsxSelectAll";
        public const string IxTwsxSelectInvert = "IxTwsxSelectInvert";
        public const string IxTwsxSelectNone = "IxTwsxSelectNone";
    }
}
