/*
 * Drives a wizard page for configuring genie element connections, built on the facet selection
 * made on the previous wizard page. The page keeps its view frame so it can build a genie
 * configure-element view model from the frame and the previous page on demand. Each time the page
 * loads, that view model is built on first use, rebuilt when the genie selection on the previous
 * page has changed, or otherwise refreshed with its selections kept.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    /// <summary>
    /// Configure extended genie element page view model which helps to configure complex facets.
    /// </summary>
    public class VjcConfigureGenieElementConnectionsWizardPageViewModel : ConfigureElementWizardPageViewModel
    {
        /// <summary>
        /// Held so the configure-element view model can be rebuilt on later loads.
        /// </summary>
        private IViewFrame frame;

        public override string DisplayName
        {
            get
            {
                return "Configure Genie Elements";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcConfigureGenieElementConnectionsWizardPageViewModel"/> class.
        /// </summary>
        /// <param name="frame">The Viewframe to initialize the class with.</param>
        public VjcConfigureGenieElementConnectionsWizardPageViewModel(IViewFrame frame)
            : base(frame)
        {
            TabNumber = 61;
            this.frame = frame;
        }

        private void CreateConfigureElementViewModel()
        {
            ConfigureElementViewModel = new VjcGenieWizardConfigureElementViewModel(frame, PreviousPageViewModel);
            (ConfigureElementViewModel as VjcGenieWizardConfigureElementViewModel).LoadSelectedWizardConfigureElements(false);
        }

        public override void LoadPage()
        {
            base.LoadPage();
            if (this.PreviousPageViewModel != null)
            {
                // Skipped when there is no previous page; otherwise its title becomes the genie
                // facet text with a fixed page-count suffix.
                this.PreviousPageViewModel.DisplayName = VjcTemplatizationTexts.WizardSupervisionGenieFacet + " (2 of 2)";
            }
        }

        public override void OnLoad()
        {
            if (this.ConfigureElementViewModel == null)
            {
                CreateConfigureElementViewModel();
            }
            else
            {
                // If the previous page is not a genie facet page, the existing view model is left
                // unchanged.
                var genieWizVM = PreviousPageViewModel as GenieFacetWizardPageViewModel;
                if (genieWizVM != null)
                {
                    if (genieWizVM.IsSelectionChanged)
                    {
                        CreateConfigureElementViewModel();
                        // Cleared so a later return with no new selection refreshes instead of
                        // rebuilding.
                        genieWizVM.IsSelectionChanged = false;
                    }
                    else
                    {
                        (ConfigureElementViewModel as VjcGenieWizardConfigureElementViewModel).RetainSelectionsAndRefresh();
                    }
                }
            }

            // Next is enabled on every load, whichever branch ran.
            EnableNext = true;
        }

        public override JaldeMex.ProcessExpert.ClientEssentials.UIFramework.HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.WizardGenieFacetConfigurationPage", false, "");
        }
    }
}
