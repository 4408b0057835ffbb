/*
 * Base for the item view models in a FrameViewModel's Items list. It keeps a link to its parent
 * item view model and exposes an identifier and description that subclasses override. Cleanup
 * drops the parent link before base cleanup runs.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class BaseItemViewModel : InteractiveViewModelBase
    {
        public BaseItemViewModel(Entity model, BaseItemViewModel parentViewModel, IViewFrame view) : base(model, view)
        {
            this.ParentItemViewModel = parentViewModel;
        }

        public BaseItemViewModel ParentItemViewModel { get; private set; }
        public virtual string Identifier { get; protected set; }
        public virtual string Description { get; protected set; }

        /// <summary>
        /// Clean up managed resources method
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.ParentItemViewModel = null;
            base.CleanUpmanagedResources();
        }
    }
}
