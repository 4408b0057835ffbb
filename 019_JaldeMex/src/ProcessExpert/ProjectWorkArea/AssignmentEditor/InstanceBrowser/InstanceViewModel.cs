/*
 * Exposes an application instance to the instance browser as an item view model, with IsAssigned
 * derived from the instance's usage count and IsValid passed through from the instance. A handler
 * on the usage count raises a change notification for IsAssigned, and cleanup detaches it.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.InstanceBrowser
{
    public class InstanceViewModel : ItemViewModel
    {
        private readonly ApplicationInstance instance;

        public InstanceViewModel(LazyItemWithSystemViewModelContext viewModelContext)
            : base(false, viewModelContext)
        {
            instance = (ApplicationInstance)Model;
            instance.UsageCount.PropertyChanged += UsageCountPropertyChanged;
        }

        private void UsageCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseViewModelPropertyChanged(() => this.IsAssigned);
        }

        protected override void CleanUpmanagedResources()
        {
            // Detaching here releases the usage count's reference to this view model.
            instance.UsageCount.PropertyChanged -= UsageCountPropertyChanged;
            base.CleanUpmanagedResources();
        }

        public bool IsAssigned
        {
            get { return instance.UsageCount.Value > 0; }
        }

        public bool IsValid 
        {
            get { return instance.IsValid; }
        }
    }
}
