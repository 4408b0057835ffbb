/*
 * Wraps an IViewModel so it can be shown as properties, for example inside PropertiesFrameContent.
 * By default the constructor locks the wrapped model through its frame's DomainObjectService with
 * the purpose "Editing Properties". Managed cleanup releases that lock through the same service.
 * The class also acts as a contextual help provider: it names itself as the help target and
 * supplies no help context.
 */
using JaldeMex.ProcessExpert.Core.Commands;
// using CommonResources.Help; (no such namespace; nothing of it is used)

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// ViewModel object to show a view model as properties inside a <see cref="PropertiesFrameContent"/> or a receiving object (like panel..)
    /// </summary>
    public class PropertiesViewModel : ObservableViewModelBase , IContextualHelpItem, IContextualHelpProvider
    {
        private IViewModel viewModel;
        private string title;
        
        public PropertiesViewModel(IViewModel viewModel, bool lockForViewing = true)
        {
            ViewModel = viewModel;
            if (lockForViewing)
            {
                // When locking is requested, the lock uses the constructor argument, so a null
                // viewModel throws NullReferenceException here even though the setter above
                // accepts null.
                viewModel.Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock() { Purpose = "Editing Properties", Target = viewModel.Model });
            }
        }

        public object ViewModel
        {
            get { return this.viewModel; }
            set
            {
                // Any value that is not an IViewModel is stored as null.
                this.viewModel = value as IViewModel;
                this.RaiseViewModelPropertyChanged(() => this.ViewModel);
            }
        }

        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.title = value;
                    this.RaiseViewModelPropertyChanged(() => this.Title);
                }
            }
        }

        protected override void CleanUpmanagedResources()
        {
            // The release is sent whether or not the constructor locked, and it reads the field,
            // so ViewModel must still hold a non-null IViewModel at cleanup.
            viewModel.Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock() { Target = viewModel.Model });
            base.CleanUpmanagedResources();
        }

        #region IContextualHelpProvider Interface
        public object GetTarget()
        {
          return this;
        }

        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
          return null;
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
          // Only items whose HelpItem is a PropertiesViewModel, this class or a subclass, are
          // handled; a null item throws.
          return item.HelpItem is PropertiesViewModel;
        }
        #endregion
        }
}
