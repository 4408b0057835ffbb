namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Provides a collection of the UI command execution control groups.
    /// </summary>
    public static class CommandExecutionContexts
    {
        /// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the Main Menu
        /// </summary>
        public const string MainMenu = "Tws.$MainMenu";

        /// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the Main Menu items
        /// </summary>
        public const string MainMenuItem = "Tws.MainMenuItem";

        /// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the Edit Menu
        /// </summary>
        public const string EditMenu = "Tws.$EditMenu";

		/// <summary>
		/// Context used to aggregate the BasicList of Templatization Work Area
		/// for the Edit Menu items
		/// </summary>
		public const string EditMenuItem = "Tws.$EditMenuItem";

		/// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the View Menu
        /// </summary>
        public const string ViewMenu = "Tws.$ViewMenu";
		
		/// <summary>
		/// Context used to aggregate the BasicList of Templatization Work Area
		/// for the View Menu items
		/// </summary>
		public const string ViewMenuItem = "Tws.$ViewMenuItem";

		/// <summary>
		/// Context used to aggregate the BasicList of Templatization Work Area
		/// for the Export Menu items
		/// </summary>
		public const string ExportMenuItem = "Tws.$ExportMenuItem";

        /// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the Print Menu items
        /// </summary>
        public const string PrintMenuItem = "Tws.$PrintMenuItem";

        /// <summary>
        /// Context used to aggregate the BasicList of Templatization Work Area
        /// for the Navigation Toolbar
        /// </summary>
        public const string NavigationTool = "Tws.$NavigationTool";
        /// <summary>
        /// Keeps the same "Tws.$" prefix as the other menu contexts.
        /// </summary>
        public const string InspectMenu = "Tws.$InspectMenu";
    }

    /// <summary>
    /// Provides standard command groups.
    /// </summary>
    public static class ExplorerObjectCommandCategories
    {
        /// <summary>
        /// Equals int.MinValue, so default commands sort ahead of every other group.
        /// </summary>
        public const int Default = -2147483648;
        /// <summary>
        /// Values order the groups; the gaps leave room to insert new groups between them.
        /// </summary>
        public const int Essential = 40;
        public const int New = 50;
        public const int View = 70;
        public const int Edit = 71;
        public const int Navigation = 75;
        public const int Inspect = 76;
        public const int Interaction = 80;
        public const int CopyPaste = 85;
        public const int ImportExport = 88;
        public const int Delete = 101;
        /// <summary>
        /// Equals int.MaxValue, so Properties always sorts last.
        /// </summary>
        public const int Properties = 2147483647;
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public enum DefaultGraphicCategory
    {
        None,
        Functions,
        Transformations
    }
}
