/*
 * Explorer tree item for an Equipment model that copies the model's description when constructed
 * and, unlike EquipmentViewModel, also lists child items.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Topology;


namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class BusViewModel : InnerContentContainerTreeItemViewModel
    {
        public BusViewModel(Equipment model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame) : base(model, parent, viewFrame)
        {
            this.Description = model.Description;
            // Child view models are built from model.Children, with this node passed as their
            // parent.
            Children = model.Children.AsViewModelCollection<Equipment,IExplorerTreeItemViewModel>(this);

        }

        public string Description { get; set; }
    }
}
