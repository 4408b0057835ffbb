/*
 * Frame content that only carries a file-management dialog view model; it loads no data and
 * ignores notifications.
 */
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientData;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.EnvTasks.ViewModels;
using JaldeMex.ProcessExpert.Core.FileManagement;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels
{
   public class FileManagementFrameViewModel<T> : FrameContent
   {
      public FileManagementDialogViewModel<T> FileManagementDialogViewModel { get; set; }

      protected override void OnNotification(NotificationItemBase message)
      {
      }

      public override void LoadDataContext()
      {
      }
   }
}
