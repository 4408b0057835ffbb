namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Support
{
    /// <summary>
    /// Icon keys of the toolset's icon sheets: a sheet and an entry on it name one icon resource.
    /// </summary>
    public static class ToolsetIcons
    {
        public const string Tws2 = "Tws2";

        public enum Entry
        {
            Item22
        }

        /// <summary>
        /// The resource key of the entry's icon on the sheet ("Ix" sheet "x" entry).
        /// </summary>
        public static string IconString(string sheet, Entry entry)
        {
            return "Ix" + sheet + "x" + entry;
        }
    }
}
