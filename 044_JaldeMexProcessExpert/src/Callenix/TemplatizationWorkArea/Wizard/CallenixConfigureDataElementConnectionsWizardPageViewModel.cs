/*
 * Second, hidden page of the supervision data facet wizard, where the user configures the data
 * elements chosen on the previous page. OnLoad builds the configure-element view model from
 * PreviousPageViewModel on the first visit. On later visits it rebuilds that view model only when
 * the data facet page reports a changed selection, and otherwise keeps the current selections and
 * refreshes them. LoadPage relabels the previous page with a "(2 of 2)" suffix, and that page
 * restores its own "(1 of 2)" label when it loads again.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class VjcConfigureDataElementConnectionsWizardPageViewModel : ConfigureElementWizardPageViewModel
    {
        private IViewFrame frame;

        public override string DisplayName
        {
            get
            {
                return "Configure Data Elements";
            }
        }

        public VjcConfigureDataElementConnectionsWizardPageViewModel(IViewFrame frame)
            : base(frame)
        {
            // Set to 55, just after the 50 used by the data facet page that adds this page as its
            // sub-page.
            this.TabNumber = 55;
            // Kept so the configure-element view model can be created later, in OnLoad, with the
            // same frame.
            this.frame = frame;
        }

        /// <summary>
        /// Creates configure element view model
        /// </summary>
        private void CreateConfigureElementViewModel()
        {
            // Built from PreviousPageViewModel, so the previous page must already be set before
            // OnLoad runs; any earlier view model and its selections are replaced.
            this.ConfigureElementViewModel = new VjcDataWizardConfigureElementViewModel(this.frame, this.PreviousPageViewModel);
            (this.ConfigureElementViewModel as VjcDataWizardConfigureElementViewModel).LoadSelectedWizardConfigureElements(false);
        }

        /// <summary>
        /// Invokes each time when the page is loaded
        /// </summary>
        public override void LoadPage()
        {
            base.LoadPage();

            if (this.PreviousPageViewModel != null)
            {
                // Without a previous page the label is left unchanged.
                this.PreviousPageViewModel.DisplayName = VjcTemplatizationTexts.WizardSupervisionDataFacet + " (2 of 2)";
            }
        }

        /// <summary>
        /// Invokes when page is loaded
        /// </summary>
        public override void OnLoad()
        {
            // First visit: nothing exists yet, so the view model is always created here.
            if (this.ConfigureElementViewModel == null)
            {
                this.CreateConfigureElementViewModel();
            }
            else
            {
                // If the previous page is not a DataFacetWizardPageViewModel, the existing view
                // model is kept untouched.
                var parent = this.PreviousPageViewModel as DataFacetWizardPageViewModel;
                if (parent != null)
                {
                    if (parent.IsSelectionChanged)
                    {
                        this.CreateConfigureElementViewModel();
                        // The flag is cleared so the next visit retains selections instead of
                        // rebuilding again.
                        parent.IsSelectionChanged = false;
                    }
                    else
                    {
                        (this.ConfigureElementViewModel as VjcDataWizardConfigureElementViewModel).RetainSelectionsAndRefresh();
                    }
                }
            }

            // Next is enabled on every load, with no validation of the configured elements.
            this.EnableNext = true;
        }

        /// <summary>
        /// Gets the help context
        /// </summary>
        /// <param name="item">The contextual help data</param>
        /// <param name="invokeContext">The contextual help invoke context</param>
        /// <returns>The help context</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.WizardDataFacetConfigurationPage", false, string.Empty);
        }
    }
}
