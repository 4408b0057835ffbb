/*
 * Lists the page styles of the target VjcProject for display. Each stored setting is copied into a
 * PageStyleSettingTransient, and the two built-in style names are marked as not deletable. A
 * target that is not a VjcProject still gives a successful result with an empty list.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Queries
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

    /// <summary>
    /// Class for Get Page Styles query
    /// </summary>
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Vjc.Project.Queries")]
    public class GetPageStyles : QueryInfo
    {
        /// <summary>
        /// Execute the query
        /// </summary>
        /// <returns>Result</returns>
        public override Result Execute()
        {
            var result = new ResultObjectList<PageStyleSettingTransient>() { IsSuccess = true };
            result.Result = new List<PageStyleSettingTransient>();
            // The as cast yields null for any other target type, and that case skips the loop.
            VjcProject project = this.Target as VjcProject;
            if (project != null)
            {
                foreach (var settings in project.PageStyleSettings)
                {
                    PageStyleSettingTransient transientStyle = new PageStyleSettingTransient()
                    {
                        PageStyleIdentifier = settings.PageStyleIdentifier,
                        IsDefault = settings.IsDefault,
                        PageStyleKey = settings.Key,
                        Description = settings.Description
                    };

                    // string.Equals here is ordinal and case-sensitive, so "classic template"
                    // would be marked deletable.
                    if (settings.PageStyleIdentifier.Equals("Classic Template") || settings.PageStyleIdentifier.Equals("Situational Awareness"))
                    {
                        transientStyle.CanDelete = false;
                    }
                    else
                    {
                        transientStyle.CanDelete = true;
                    }

                    result.Result.Add(transientStyle);
                }
            }

            return result;
        }
    }
}
