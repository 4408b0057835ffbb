/*
 * Specialises the I/O device view model for Cicode devices without adding behaviour; the
 * constructor hands every argument to the base.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
   using ClientEssentials.UIFramework;
   using ProjectWorkArea.Explorer;

   public class CicodeIoDeviceViewModel : IoDeviceViewModel
   {
      public CicodeIoDeviceViewModel(Project.IoDevice device, ProjectTreeItemViewModel parent, IViewFrame viewFrame) : base(device, parent, viewFrame)
      {
      }
   }
}
