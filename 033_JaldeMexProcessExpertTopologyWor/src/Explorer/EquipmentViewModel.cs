/*
 * Explorer tree item for an Equipment model that copies the model's description when constructed
 * and builds no child collection of its own; all other behaviour comes from the inner-content
 * container base class.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class EquipmentViewModel : InnerContentContainerTreeItemViewModel
    {
        public EquipmentViewModel(Equipment model, IExplorerTreeItemViewModel parent, IViewFrame viewFrame) : base(model,parent,viewFrame)
        {
            this.Description = model.Description;
        }
        public string Description { get; set; }
    }
}
