/*
 * Presents one Container as an explorer grid row, with an editable description, its last
 * generation time as text, and contextual help. Reads go straight to the Container, while a
 * description edit is sent as an asynchronous update command bracketed by the busy flag.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using System.Globalization;
using System.Linq.Expressions;
using System.Security.Policy;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    public class ContainerPropertyViewModel : ExplorerGridItemViewModelBase, IContextualHelpProvider
    {
        #region Properties

        /// <summary>
        /// The Container this ContainerPropertyViewModel refers to
        /// </summary>
        public Container Container { get; private set; }

        // The description of the container
        public string Description
        {
            get
            {
                return Container.Description;
            }
            set
            {
                // Assigning the current value sends no command and leaves the busy flag unchanged.
                if (Container.Description != value)
                {
                    IsBusy = true;
                    var descriptionChangedResult = this.UpdateProperty(() => this.Description, CommandInvokingEnvironments.ClientASync, value);

                    descriptionChangedResult.OnInvocationCompleted(
                        () => {
                            // Only a fault of exactly type ConcurrentUsageFault, not a subclass,
                            // raises a Description change notification, so bound views read
                            // Container.Description again.
                            if (descriptionChangedResult.Result != null && descriptionChangedResult.Result.Fault != null && descriptionChangedResult.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                RaiseViewModelPropertyChanged(() => Description);
                            }
                            // IsBusy is cleared on every completion, whether the update succeeded,
                            // failed with another fault or returned no result.
                            IsBusy = false;
                        });                                                            
                }
            }
        }

        public string LastGenerated
        {
            get
            {
                // A default timestamp, as judged by DataTimeHelper.IsDefault, gives an empty
                // string; otherwise the invariant culture keeps the text the same in every locale.
                if (!DataTimeHelper.IsDefault(Container.LastGenerated))
                {                    
                    return Container.LastGenerated.ToString(CultureInfo.InvariantCulture);
                }
                else
                    return string.Empty;
            }
        }

        #endregion Properties

        #region Constructors        

        public ContainerPropertyViewModel(Container container, IInnerContentContainerTreeItemViewModel parent, IViewFrame viewFrame)
            : base(container, parent, viewFrame)
        {
            Container = container;       
        }

        #endregion Constructors

        #region IContextualHelpProvider Members

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            ContainerExplorerViewModel parentViewModel = ParentItemViewModel as ContainerExplorerViewModel;

            // Gives null when the parent is not a ContainerExplorerViewModel or has no detail view
            // model.
            if (parentViewModel != null && parentViewModel.ContainerDetailViewModel != null)
                return parentViewModel.ContainerDetailViewModel.GetHelpContext(item, invokeContext);

            return null;
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The check is on the help item's type, so it is true for any
            // ContainerPropertyViewModel, not just this instance.
            return item.HelpItem is ContainerPropertyViewModel;
        }

        #endregion IContextualHelpProvider Members
    }
}
