/*
 * Lets the user choose a binding for a binding-type connection property through a dialog.
 * BrowseCommand wraps BrowseBinding, which takes the variable view model and, when the frame hosts
 * a template wizard, the previous page's facet identifier. It builds a
 * WizardSelectBindingViewModel from these and from this instance, then shows it as the data
 * context of a SelectBindingDialog owned by this frame. The selection view model is disposed once
 * the show call returns.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using ClientEssentials.UIFramework;
    using CommonResources.Resources;
    using Core.Enums;
    using Utilities.Extensions;
    using Templatization;
    using TemplatizationWorkArea.Resources.Base;
    using TemplatizationWorkArea.Resources.Views;
    using Utilities.MVVM;

    public class BindingConnectionTypePropertyViewModel : ConnectionTypePropertyViewModel
    {
        private RelayCommand browseBindingCommand;
        public string SelectedBinding { get; private set; }

        public BindingType BindingConnectionType { get; set; }

        public RelayCommand BrowseCommand
        {
            get
            {
                // The command is created on the first read and cached, so every later read returns
                // the same instance.
                return this.browseBindingCommand ?? (this.browseBindingCommand = new RelayCommand(this.BrowseBinding));
            }
        }

        public BindingConnectionTypePropertyViewModel(IViewFrame frame) : base(frame)
        {
        }

        /// <summary>
        /// Empty virtual hook: this class does nothing here, and derived classes may override it.
        /// </summary>
        public virtual void CheckAttributeValueForCorrection()
        {
        }

        public void BrowseBinding()
        {
            var template = this.GetVariableViewModel();
            // The null-conditional chain gives null if the frame content is not a
            // TemplateWizardViewModel or any link in the chain is null, and that null is passed on
            // as the parent.
            var parent = (this.Frame.Content as TemplateWizardViewModel)?.CurrentPage?.PreviousPageViewModel?.FacetItemViewModel?.Identifier;

            using (var viewModel = new WizardSelectBindingViewModel(this.Frame, this, template, parent, template.PinDirectionType))
            {
                // The title reads "name : text", using the plural CreateBindings text for output
                // pins and CreateBinding otherwise. The icon geometry is null if the Library
                // resource is missing or is not a Geometry.
                var dialog = new SelectBindingDialog
                    {
                        DataContext = viewModel,
                        MaximizeButtonVisibility = Visibility.Visible,
                        Title = string.Format(
                            CultureInfo.CurrentUICulture,
                            "{0} : {1}",
                            template.Name,
                            template.PinDirectionType == DirectionType.Output ? 
                                TextResources.CreateBindings :
                                TextResources.CreateBinding),
                        IconPath = new Path { Data = Application.Current.TryFindResource("Library") as Geometry }
                    };

                ClientContext.Instance.Host.MessageService.ShowDialogBlockingOnlyOwnerFrame(this.Frame, dialog); 
            }
        }
    }
}
