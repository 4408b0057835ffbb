namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers
{
    /// <summary>
    /// Page information data.
    /// </summary>
    public class PageInformation
    {
        /// <summary>
        /// page name
        /// </summary>
        public string PageName { get; private set; }

        /// <summary>
        /// Page description
        /// </summary>
        public string PageDescription { get; private set; }

        /// <summary>
        /// create new pageInformation
        /// </summary>
        public PageInformation(string pageName, string pageDescription)
        {
            // The name may be null or empty here. MultiplePageCreator skips such rows and reports
            // them.
            PageName = pageName;
            PageDescription = pageDescription;
        }
    }
}
