/*
 * Gives disk I/O devices their own subtype of IoDeviceViewModel. It adds no behaviour and only
 * passes the device, parent tree item and view frame to the base constructor.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class DiskIoDeviceViewModel : IoDeviceViewModel
    {
        public DiskIoDeviceViewModel(
            IoDevice device,
            ProjectTreeItemViewModel parent,
            IViewFrame viewFrame) : base(device, parent, viewFrame)
        {
        }
    }
}
