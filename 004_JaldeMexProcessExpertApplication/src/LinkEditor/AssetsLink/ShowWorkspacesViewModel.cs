/*
 * Shows a list of workspaces given by the caller, together with one instance key, and opens the
 * workspace the user selects at that instance. The list and the key are fixed at construction.
 * GoToInstance, run by the NavigateToInstance command, passes the stored key to the selected
 * workspace. Help lookups always resolve to the "AE.ShowWorkspacesDialog" context.
 */
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink
{
    public class ShowWorkspacesViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        #region Private Fields

        private RelayCommand navigateToInstance;
        private IList<WorkSpaceViewModel> workspaceList;
        /// <summary>
        /// Key of the instance to select in any workspace opened from this list. Only the
        /// constructor sets it.
        /// </summary>
        private long instanceKey;
        #endregion

        #region Properties
        public WorkSpaceViewModel SelectedItem { get; set; }
        /// <summary>
        /// List of workspaces
        /// </summary>
        [RaisePropertyChanged]
        public IList<WorkSpaceViewModel> WorkspaceList
        {
            get { return workspaceList; }
            set
            {
                // Assigning the same list reference again raises no change notification.
                if (!ReferenceEquals(workspaceList, value))
                {
                    workspaceList = value;
                    RaiseViewModelPropertyChanged("WorkspaceList");
                }
            }
        }

        public ICommand NavigateToInstance
        {
            get
            {
                return navigateToInstance ?? (navigateToInstance = new RelayCommand(GoToInstance));
            }
        }

        #endregion
        #region constructor
        public ShowWorkspacesViewModel(IList<WorkSpaceViewModel> workspaceList, long key)
        {
            WorkspaceList = workspaceList;
            instanceKey = key;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Go to the instance 
        /// </summary>
        private void GoToInstance()
        {
            // SelectedItem is typed as WorkSpaceViewModel, but navigation casts it to
            // AssetWorkSpaceViewmodel. Every selectable item must therefore be of that type, or
            // the cast throws. With no selection nothing happens.
            if (SelectedItem != null)
            {
                ((AssetWorkSpaceViewmodel)SelectedItem).OpenAssetWorkspaceAndSelectedNode(instanceKey);
            }
        }
        #endregion
        #region IContextualHelpProvider methods

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("AE.ShowWorkspacesDialog", false);
        }
        #endregion
    }
}
