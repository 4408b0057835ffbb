namespace JaldeMex.ProcessExpert.Instantiation
{
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.Templatization;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Contracts to update and replace instance template.
    /// </summary>
    [ServiceContract]
    public interface IUpdateReplaceTemplateHandler
    {
        /// <summary>
        /// Update selected instance with latest template.
        /// </summary>
        /// <param name="targetList">List of instance elements.</param>
        /// <param name="result">Stored result of the operation.</param>
        void UpdateInstance(IEnumerable<object> targetList, Result result = null);

        /// <summary>
        /// Replace Instance Template.
        /// </summary>
        /// <param name="targetList">List of Instance Elements.</param>
        /// <param name="result">Stored result of the operation.</param>
        /// <returns>List of summary of Replaced Template.</returns>
        List<ReplaceTemplateSummary> ReplaceInstanceTemplate(List<UpdateReplaceTemplateItem> targetList, Result result = null);

        /// <summary>
        /// Fetch all the templates not replaced.
        /// </summary>
        /// <returns>List of templates.</returns>
        List<Template> FetchAllTemplates();

        /// <summary>
        /// Get updatable instance templates.
        /// </summary>
        /// <param name="targetList">List of instance elements.</param>
        /// <returns>List of Updatable Instance Elements.</returns>
        List<UpdateReplaceTemplateItem> GetUpdatableInstance(IEnumerable<object> targetList);
    }
}
