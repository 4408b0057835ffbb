using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Templatization;
using System.Globalization;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement
{
	/// <summary>
	/// Template View Model
	/// </summary>
	public class TemplateViewModel
	{
        /// <summary>
        /// Display name of the template
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// Identifier of the template
        /// </summary>
        public string TemplateIdentifier { get; set; }

        /// <summary>
        /// Version of the template
        /// </summary>
        public string TemplateVersion { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateViewModel" /> class.
        /// </summary>
        public TemplateViewModel(Template template)
        {
            this.TemplateIdentifier = template.Identifier;
            this.TemplateVersion = template.Version.ToString();
            // Combines the identifier and the version for display, e.g. identifier "Pump" with
            // version 2 gives "Pump [2]".
            TemplateName = string.Format(CultureInfo.InvariantCulture, "{0} {1}", this.TemplateIdentifier, "[" + this.TemplateVersion + "]");
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateViewModel" /> class.
        /// </summary>
        public TemplateViewModel()
        {
            // The placeholder entry has only a name, and ValidateInstanceIdentifier uses that name
            // to recognise it and skip validation.
            TemplateName = ProjectTextResources.SelectTemplateMessage;
        }
    }
}
