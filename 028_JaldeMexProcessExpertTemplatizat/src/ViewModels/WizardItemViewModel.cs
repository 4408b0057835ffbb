/*
 * Represents one node of the wizard's item tree. Each node has a name, a type, a parent link and a
 * child collection, raises change notifications for its bindable state, and can build its path
 * name up to the root. It reaches the shared configure-elements view model through the frame's
 * content and caches that view model once it is found.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System;
using System.Collections.ObjectModel;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class WizardItemViewModel : ObservableViewModelBase
    {

        /// <summary>
        /// Frame whose content is searched for the wizard when WizardConfigureElementViewModel is
        /// first read.
        /// </summary>
        private IViewFrame frame;

        /// <summary>
        /// Children start empty. The parent link is set here, but the item is not added to the
        /// parent's VariablesCollection.
        /// </summary>
        public WizardItemViewModel(string name, string type, WizardItemViewModel parent, IViewFrame frame)
        {
            Name = name;
            Type = type;
            this.frame = frame;
            Parent = parent;
            VariablesCollection = new ObservableCollection<WizardItemViewModel>();
        }


        private bool isExpanded;

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    RaiseViewModelPropertyChanged(nameof(IsExpanded));
                }
            }
        }

        private WizardConfigureElementViewModel wizardConfigureElementViewModel;

        /// <summary>
        /// Resolved lazily, and found only when the frame content is the template wizard and its
        /// current page is the configure-element page. Otherwise null is returned and the lookup is
        /// tried again on the next read; once found, the value is kept.
        /// </summary>
        public WizardConfigureElementViewModel WizardConfigureElementViewModel
        {
            get
            {
                if (wizardConfigureElementViewModel == null)
                {
                    var model = (frame.Content as TemplateWizardViewModel);
                    if (model != null)
                    {
                        var firstPage = (model.CurrentPage as ConfigureElementWizardPageViewModel);
                        if (firstPage != null)
                        {
                            wizardConfigureElementViewModel = firstPage.ConfigureElementViewModel;
                        }
                    }
                }
                return wizardConfigureElementViewModel;
            }
        }


        private string name;

        [RaisePropertyChanged]
        public string Name
        {
            get { return name; }
            set
            {
                if (name != value)
                {
                    name = value;
                    RaiseViewModelPropertyChanged(nameof(Name));
                }
            }
        }

        private string type;

        [RaisePropertyChanged]
        public string Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    RaiseViewModelPropertyChanged(nameof(Type));
                }
            }
        }

        public ObservableCollection<WizardItemViewModel> VariablesCollection { get; private set; }


        /// <summary>
        /// GetCalculatedPinName walks up through this link, and a null parent marks the root.
        /// </summary>
        public WizardItemViewModel Parent { get; set; }


        /// <summary>
        /// Hidden items are skipped by the pin, identifier and conflict queries, but their children
        /// are still searched for pins.
        /// </summary>
        private bool isConnectionTypeHidden;

        [RaisePropertyChanged]
        public bool IsConnectionTypeHidden
        {
            get { return isConnectionTypeHidden; }
            set
            {
                if (isConnectionTypeHidden != value)
                {
                    isConnectionTypeHidden = value;
                    RaiseViewModelPropertyChanged(nameof(IsConnectionTypeHidden));
                }
            }
        }

        /// <summary>
        /// Prefixes parent names from the bottom up; for example, 'Level' under 'Tank' under
        /// 'Plant' with '\' gives 'Plant\Tank\Level'. The item's own name seeds the result only
        /// when concatenatedString is blank. The recursion calls through this instance, so an
        /// override applies at every level.
        /// </summary>
        public virtual string GetCalculatedPinName(WizardItemViewModel wizardItemViewModel, string separator, string concatenatedString = "")
        {
            if (string.IsNullOrWhiteSpace(concatenatedString))
            {
                concatenatedString = wizardItemViewModel.Name;
            }

            if (wizardItemViewModel.Parent != null)
            {
                concatenatedString = wizardItemViewModel.Parent.Name + separator + concatenatedString;
                return this.GetCalculatedPinName(wizardItemViewModel.Parent, separator, concatenatedString);
            }
            return concatenatedString;
        }

        /// <summary>
        /// Releases the children, the parent link and the cached view model before the base
        /// cleanup.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.VariablesCollection.Clear();
            this.Parent = null;
            this.wizardConfigureElementViewModel = null;
            base.CleanUpmanagedResources();
        }
    }
}
