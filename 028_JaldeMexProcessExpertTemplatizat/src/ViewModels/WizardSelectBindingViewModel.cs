/*
 * Wizard variant of the binding selection dialog. It fills its grid and tree through the wizard
 * fill routine, both on creation and after each search. On OK it writes the selected pins' paths
 * into the target BindingConnectionTypePropertyViewModel. Confirming a discard uses a blocking
 * yes/no message whose default is No.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class WizardSelectBindingViewModel : SelectBindingViewModel
    {
        #region Variables

        private IViewFrame frame;

        private WizardConfigureElementVariableViewModel variableViewModel;
        private string templateIdentifier;

        #endregion

        #region OverrideProperties

        /// <summary>
        /// Created once and cached in okcommand. It can run only when at least one non-null item is
        /// selected.
        /// </summary>
        public override RelayCommand OkCommand
        {
            get
            {
                return this.okcommand = this.okcommand ?? new RelayCommand(
                    () => this.CreateBindingAttribute(),
                    () => this.SelectedItems != null && this.SelectedItems.Any() && this.SelectedItems.Where(item => item != null).Count() > 0);
            }
        }

        #endregion

        #region Ctor

        public WizardSelectBindingViewModel(IViewFrame frame, object target, WizardConfigureElementVariableViewModel variableViewModel, string templateIdentifier, DirectionType directionType)
            : base(frame, target, variableViewModel, templateIdentifier, directionType)
        {
            this.frame = frame;
            
            this.variableViewModel = variableViewModel;
            this.templateIdentifier = templateIdentifier;

            // The initial fill passes a null search text, and later fills pass the search text.
            this.FillGridAndTreeItemsForWizard(variableViewModel, this.templateIdentifier, null);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each pin's path is prepended with a trailing ';', so pins P1 then P2 give "P2;P1;".
        /// Nothing is written when the result is blank, but the dialog closes either way. The
        /// connection type written follows IsConnectorBinding.
        /// </summary>
        private void CreateBindingAttribute()
        {
            string value = string.Empty;
            // Every selected item is expected to be a CompatiblePin, since each one is cast.
            foreach (CompatiblePin item in this.SelectedItems)
            {
                value = item.FullPath + ";" + value;
            }

            if (!string.IsNullOrWhiteSpace(value))
            {
                BindingConnectionTypePropertyViewModel attributeViewModel = this.TargetViewModel as BindingConnectionTypePropertyViewModel;
                if (attributeViewModel != null)
                {
                    attributeViewModel.AttributeValue = value;
                    attributeViewModel.BindingConnectionType = this.IsConnectorBinding ? BindingType.Connector : BindingType.Model;
                    attributeViewModel.CheckAttributeValueForCorrection();
                }
            }

            this.CloseDialog = true;
        }

        protected override MessageBoxResult DisplayConfirmation()
        {
            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.frame,
                string.Format(CultureInfo.CurrentCulture, JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.DiscardUpdateBinding),
                string.Format(CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.DetailInformation, TextResources.CreateBindings, TextResources.LabelCancel),
                "IxLibrary",
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No);
        }

        /// <summary>
        /// Waits 200 ms, then refills with the search text and reloads. Each call waits on its own,
        /// and earlier calls are neither cancelled nor merged.
        /// </summary>
        protected async override void RefreshSearchFilter(string searchText)
        {
            await Task.Delay(200);

            this.FillGridAndTreeItemsForWizard(variableViewModel, templateIdentifier, searchText);

            this.ReloadItems(searchText);
        }

        #endregion
    }
}
