using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
    public static class ApplicationDetailsExtensions
    {
        /// <summary>
        /// The systems with the number of instances each holds, as the about box lists them.
        /// </summary>
        public static List<SystemInstanceCountDetails> FetchSystemDetails(this IApplicationDetails details)
        {
            return details.FetchInstanceCountDetails();
        }
    }
}
