namespace JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// An explorer item whose selected items can have their template updated.
    /// </summary>
    public interface IUpdateTemplateTarget
    {
        /// <summary>
        /// Gets the handler on which the update template command runs.
        /// </summary>
        IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; }

        /// <summary>
        /// Updates the template of all the items in the list.
        /// </summary>
        /// <param name="allTarget">The selected items.</param>
        void UpdateTemplate(List<object> allTarget);
    }
}
