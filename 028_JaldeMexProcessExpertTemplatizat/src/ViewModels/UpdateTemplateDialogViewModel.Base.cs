namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;

    /// <summary>
    /// Base Update Template Dialog View Model Class
    /// </summary>
    public class BaseUpdateTemplateDialogViewModel : DialogViewModel
    {
        /// <summary>
        /// Buffer value indicating update state.
        /// </summary>
        private bool updateInProcess = false;

        /// <summary>
        /// Buffer value containing the new template version strategy.
        /// </summary>
        private UpdateVersionStrategy versionStrategy;

        /// <summary>
        /// Buffer value containing the current template state strategy.
        /// </summary>
        private UpdateStateStrategy stateStrategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseUpdateTemplateDialogViewModel" /> class.
        /// </summary>
        public BaseUpdateTemplateDialogViewModel(object model, IViewFrame frame, IModalDialogFeedback dialog)
            : base(model, frame, dialog)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is update in process.
        /// </summary>
        /// <value><c>true</c> if this instance is update in process; otherwise, <c>false</c>.</value>
        public bool UpdateInProcess
        {
            get
            {
                return this.updateInProcess;
            }

            set
            {
                // These setters raise no change notification, so a binding will not see changes
                // made to them in code.
                this.updateInProcess = value;
            }
        }

        /// <summary>
        /// Gets or sets the new template version strategy.
        /// </summary>
        /// <value>The new template version strategy.</value>
        public virtual UpdateVersionStrategy NewTemplateVersionStrategy
        {
            get
            {
                return this.versionStrategy;
            }

            set
            {
                this.versionStrategy = value;
            }
        }

        /// <summary>
        /// Gets or sets the current template state strategy.
        /// </summary>
        /// <value>The current template state strategy.</value>
        public virtual UpdateStateStrategy CurrentTemplateStateStrategy
        {
            get
            {
                return this.stateStrategy;
            }

            set
            {
                // A subclass may override this property. The base version only stores the value.
                this.stateStrategy = value;
            }
        }

        /// <summary>
        /// Called when [action executed].
        /// </summary>
        /// <param name="args">Arguments</param>
        protected override void ActionExecuted(object args)
        {
        }
    }
}
