using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// <see cref="ViewModelBase" /> representing the Owner templates of a template
    /// </summary>
    public class UpdateFolderTemplatesOwnerTemplates: ViewModelBase
    {
        #region Public and internal properties

        /// <summary>
        /// Gets the template view models, keyed by template id.
        /// </summary>
        /// <value>
        /// The template view models.
        /// </value>
        public Dictionary<string, UpdateBaseTemplateViewModel> UpdateBaseTemplateViewModels { get; private set; }

        /// <summary>
        /// Gets or sets the owner template reference id.
        /// </summary>
        /// <value> The owner template reference id.</value>
        public string OwnerTemplateReferenceId { get; set; }

        #endregion
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateFolderTemplatesOwnerTemplates"/> class.
        /// </summary>
        /// <param name="frame">
        /// The frame which own this View model.
        /// </param>
        public UpdateFolderTemplatesOwnerTemplates(IViewFrame frame)
            : base(frame)
        {
            // One dictionary per Templates group, keyed by template id, holding the owner template
            // and its dependencies; ids may repeat across groups.
            this.UpdateBaseTemplateViewModels = new Dictionary<string, UpdateBaseTemplateViewModel>();
        }
    }
}
