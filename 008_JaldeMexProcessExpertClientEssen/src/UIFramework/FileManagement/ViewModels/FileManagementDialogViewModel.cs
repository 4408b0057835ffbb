/*
 * Backs a file-management dialog with a collection of file items set by derived classes, a list of
 * commands, and the current selection. Cleanup empties the commands and disposes the file
 * collection before running the base cleanup.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Core.FileManagement;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels
{
   public class FileManagementDialogViewModel<T> : ViewModelBase
   {
      private object selectedItem;

      public FileManagementDialogViewModel(object model, IViewFrame frame) : base(model, frame)
      {
         this.FileManagementRelayCommands = new ObservableCollection<ClientRelayCommand>();
      }

      public ObservableCollection<ClientRelayCommand> FileManagementRelayCommands { get; private set; }

      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK, property is set in derived classes")]
      public IObservableCollection<T> ContentFiles { get; set; }

      public object SelectedItem
      {
         get
         {
            return this.selectedItem;
         }

         set
         {
            this.selectedItem = value;
            // Raises change notification on every set, including when the value is unchanged.
            this.RaiseViewModelPropertyChanged(() => this.SelectedItem);
         }
      }

      protected override void CleanUpmanagedResources()
      {
         this.FileManagementRelayCommands.Clear();
         // ContentFiles is expected to be assigned before cleanup, since it is disposed here
         // without a null check.
         this.ContentFiles.Dispose();
         base.CleanUpmanagedResources();
      }
   }
}
