namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// Texts of the supervision project written into the files it creates.
    /// </summary>
    public static class HdcsLocalizedResources
    {
        /// <summary>
        /// The description of an include project made for the pages that no longer fit in the project.
        /// </summary>
        public const string InitalDescriOption979 = "Include project of pages";
    }
}
