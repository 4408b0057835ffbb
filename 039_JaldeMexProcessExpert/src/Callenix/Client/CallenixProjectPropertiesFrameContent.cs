/*
 * Supplies the properties panel for a project view model and keeps its headings in step with the
 * project's Identifier. The constructor subscribes to the model's PropertyChanged event and
 * CleanUpmanagedResources unsubscribes, so the project refers to the panel only between those two
 * calls. It also answers contextual help with one fixed topic.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.Project;


namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class VjcProjectPropertiesFrameContent : PropertiesFrameContent, IContextualHelpProvider
    {
        private VjcProjectViewModel projectViewModel;
        /// <summary>
        /// viewModel.Model must be a VjcProject, because each as-cast result is dereferenced
        /// directly.
        /// </summary>
        public VjcProjectPropertiesFrameContent(VjcProjectViewModel viewModel) : base(viewModel)
        {
            projectViewModel = viewModel;
            PropertiesTitle = string.Format(CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam,
                               (viewModel.Model as VjcProject).Identifier);
            (viewModel.Model as VjcProject).PropertyChanged += OnProjectPropertiesChanged;
        }

        void OnProjectPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Identifier changes act. The name is reread from the model, not the sender, and
            // updates the properties title, the frame title and, when an owner exists, its
            // tooltip; Identifier Pump gives 'Pump' Properties.
            if (e.PropertyName == "Identifier")
            {
                string projectName = (projectViewModel.Model as VjcProject).Identifier;

                PropertiesTitle = string.Format(CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam,
                               projectName);
                Title = projectName;
                if (Owner != null)
                {
                    Owner.TitleToolTip = String.Format(CultureInfo.CurrentCulture, "'{0}' {1}", projectName, "Properties");
                }
            }
        }

        /// <summary>
        /// Removing the handler before base cleanup stops the project from calling into this panel
        /// after disposal.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            (projectViewModel.Model as VjcProject).PropertyChanged -= OnProjectPropertiesChanged;
            base.CleanUpmanagedResources();
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Claims every help request, so any query routed here reaches GetHelpContext.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.SupervisionEntityProperties", false, "");
        }

        #endregion
    }
}
