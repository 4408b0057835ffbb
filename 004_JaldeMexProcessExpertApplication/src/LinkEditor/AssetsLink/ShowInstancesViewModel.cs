/*
 * Lists the application instances of one asset workspace and lets the user jump to the chosen one.
 * The constructor keeps the workspace view model and starts an empty list. ShowInstances then
 * wraps each ApplicationInstance of that workspace's model in a ShowInstanceViewModel and appends
 * it. The NavigateToInstance command runs GoToInstance, which hands the selected row's InstanceKey
 * back to the same workspace view model. Help lookups always resolve to the
 * "AE.ShowInstancesDialog" context.
 */
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink
{
    public class ShowInstancesViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        private RelayCommand navigateToInstance;
        private IList<ShowInstanceViewModel> instanceList;

        [RaisePropertyChanged]
        public IList<ShowInstanceViewModel> InstanceList
        {
            get { return instanceList; }
            set
            {
                if (!ReferenceEquals(instanceList, value))
                {
                    instanceList = value;
                    RaiseViewModelPropertyChanged("InstanceList");
                }
            }
        }
        public ShowInstanceViewModel SelectedItem { get; set; }
        public ICommand NavigateToInstance
        {
            get
            {
                // The command is created on first read and reused after that.
                return navigateToInstance ?? (navigateToInstance = new RelayCommand(GoToInstance));
            }
        }
        public AssetWorkSpaceViewmodel AssetWorkSpaceViewModel { get; set; }
        public ShowInstancesViewModel(AssetWorkSpaceViewmodel viewModel)
        {
            AssetWorkSpaceViewModel = viewModel;
            InstanceList = new List<ShowInstanceViewModel>();
        }

        /// <summary>
        /// Appends to the list that already exists instead of assigning a new one, so the
        /// InstanceList setter does not run, and a second call appends every instance again. The
        /// workspace model must be an AssetWorkSpace, or the cast throws.
        /// </summary>
        public void ShowInstances()
        {
            foreach (var instance in ((Application.AssetWorkSpace)AssetWorkSpaceViewModel.Model).ApplicationInstances)
            {

                var instanceModel = new ShowInstanceViewModel(AssetWorkSpaceViewModel.Frame, instance);
                InstanceList.Add(instanceModel);
            }
        }

        /// <summary>
        /// Go to the instance 
        /// </summary>
        private void GoToInstance()
        {
            // With no selection the command does nothing.
            if (SelectedItem != null)
            {
                AssetWorkSpaceViewModel.OpenAssetWorkspaceAndSelectedNode(SelectedItem.InstanceKey);
            }

        }
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.ShowInstancesDialog", false);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
