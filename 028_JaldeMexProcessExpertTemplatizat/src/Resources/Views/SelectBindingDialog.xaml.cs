/*
 * Modal dialog for choosing the kind of binding to create, remembering the connector-binding
 * choice per user between openings. On Loaded it reads the saved flag into the
 * SelectBindingViewModel held in DataContext, and on Unloaded it writes the flag back, so
 * DataContext must be set before loading. Result is OK only when the OK handler runs.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    ///     Dialog to select the type of bindings
    /// </summary>
    public partial class SelectBindingDialog : BaseModalDialog, ICommonDialog
    {
        private MessageBoxResult result = MessageBoxResult.Cancel;

        public string CommandHeader
        {
            get { return CommonResources.Resources.TextResources.CreateBindings; }
        }

        public IList<object> AssociatedTargets { get; set; }

        public override MessageBoxResult Result
        {
            get { return result; }
        }

        public SelectBindingDialog()
        {
            InitializeComponent();
            CancelButton.Focus();
            Loaded += LoadBindingPreferences;
            Unloaded += SaveBindingPreferences;
        }

        /// <summary>
        /// Runs on every unload, whether the dialog closed with OK or Cancel, so the last choice is
        /// kept either way. The flag is stored as the text True or False.
        /// </summary>
        private void SaveBindingPreferences(object sender, RoutedEventArgs e)
        {
            var pS = new PersistenceProvider();
            if ((DataContext as SelectBindingViewModel).IsConnectorBinding)
            {
                pS.SetValue(PersistenceType.User, "GT_CreateBinding",
                    "GT_IsConnectorBinding", true.ToString());
            }
            else
            {
                pS.SetValue(PersistenceType.User, "GT_CreateBinding",
                    "GT_IsConnectorBinding", false.ToString());
            }
        }

        private void LoadBindingPreferences(object sender, RoutedEventArgs e)
        {
            var pS = new PersistenceProvider();
            // The section and key must match the ones the save handler writes.
            var isConnectorBindingSaved = pS.GetValue(PersistenceType.User,
                "GT_CreateBinding", "GT_IsConnectorBinding");
            var vm = DataContext as SelectBindingViewModel;
            // With no stored value, connector binding is the default. A stored False, as written
            // by the save handler, sets it to false.
            if (isConnectorBindingSaved == null || bool.Parse(isConnectorBindingSaved))
            {
                vm.IsConnectorBinding = true;
            }
            else
            {
                vm.IsConnectorBinding = false;
            }
        }

        private void WindowOk(object sender, RoutedEventArgs e)
        {
            result = MessageBoxResult.OK;
            OnDialogClosed();
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }
    }
}
