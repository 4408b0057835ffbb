using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Base command for opening the editor command.
    /// </summary>
    public abstract class BaseTemplateOpenCommand : OpenEditorCommand
    {
        /// <summary>
        /// Gets or sets the base template property.
        /// </summary>
        protected BaseTemplate BaseTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Obtain the current instance of the base template.
        /// </summary>
        /// <returns>The base template to show in the editor.</returns>
        protected override BaseTemplate GetBaseTemplate()
        {
            return this.BaseTemplate;
        }

        /// <summary>
        /// Command always execute.
        /// </summary>
        /// <returns></returns>
        public override bool CanExecute()
        {
            // Always true, so opening never depends on the editor mode or on the target.
            return true;
        }

        /// <summary>
        /// Initialize command.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The template is read once here and cached, so later calls to GetBaseTemplate return
            // this instance even if the target's template changes.
            this.BaseTemplate = this.GetBaseTemplateInstance();
        }

        /// <summary>
        /// Gets the <see cref="BaseTemplate"/>
        /// </summary>
        /// <returns></returns>
        protected virtual BaseTemplate GetBaseTemplateInstance()
        {
            // The target has to implement IBaseTemplateProvider; any other target makes this cast
            // throw.
            var targetProvider = (IBaseTemplateProvider)this.Target;
            return targetProvider.GetTargetBaseTemplate();
        }
    }
}
