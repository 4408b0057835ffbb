namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Constants definition.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The group of Supervision services.
        /// </summary>
        public const string SupervisionServices = "Supervision Services";

        /// <summary>
        /// The message when an include project can't be opened ({0}: its identifier).
        /// </summary>
        public const string OpenProjectFailed = "The include project {0} could not be opened.";

        /// <summary>
        /// The group of Supervision genie.
        /// </summary>
        public const string SupervisionGenie = "Supervision Genie";

        /// <summary>
        /// The group of Supervision data.
        /// </summary>
        public const string SupervisionData = "Supervision Data";

        /// <summary>
        /// The extension of supervision data.
        /// </summary>
        public const string Data = "_CD";

        /// <summary>
        /// The extension of supervision genie.
        /// </summary>
        public const string Genie = "_CG";

        /// <summary>
        /// The extension of supervision data composite.
        /// </summary>
        public const string SupervisionComposite = "_CS";

        /// <summary>
        /// The description of supervision composite.
        /// </summary>
        public const string SupervisionCompositeDesc = " supervision composite";

        /// <summary>
        /// The description of supervision data.
        /// </summary>
        public const string SupervisionDataDesc = " supervision data";

        /// <summary>
        /// The description of supervision genie composite.
        /// </summary>
        public const string SupervisionGenieCompositeDesc = " supervision genie composite";

        /// <summary>
        /// The description of supervision genie facet.
        /// </summary>
        public const string SupervisionGenieFacetDesc = " supervision genie facet";
    }
}
