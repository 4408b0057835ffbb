namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;

    /// <summary>
    ///  Update an instance data to new template data.
    /// </summary>
    public interface ITemplateUpdateable
    {
        /// <summary>
        /// Update an instance data to new template data.
        /// </summary>
        /// <param name="templateIdentifier">template idetifier</param>
        /// <param name="templateVersion">template version</param>
        /// <param name="deletedInterfaceLinks">Deleted InterfaceLinks</param>
        void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks);

        /// <summary>
        /// checks if a given instance can be updated to a given new template.
        /// </summary>
        /// <returns>true/false</returns>
        bool CanUpdate();
    }
}
