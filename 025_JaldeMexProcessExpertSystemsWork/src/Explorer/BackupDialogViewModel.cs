using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Themes;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
   /// <summary>
   /// Base class for a model of file transfer operation
   /// </summary>
   public class BackupDialogViewModel : ViewModelBase
   {
        /// <summary>
        /// Gets an boolean value indicating whether a file transfer is in process.
        /// </summary>
        public bool IsInFileTransferProcess { get; protected set; }

        /// <summary>
        /// Gets an boolean value indicating whether a
        /// request/response with the server is in process.
        /// </summary>
        public bool IsInServerProcess { get; protected set; }

        /// <summary>
        /// Gets the FileTransfer worker object
        /// </summary>
        public BackgroundWorker FileTransferWorker { get; protected set; }

        /// <summary>
        /// Gets a reference to the related feedback control
        /// </summary>
       public ModalDialogWithFeedback Dialog { get; protected set; }

        /// <summary>
        /// Gets or sets the error state of the file transfer
        /// </summary>
       public bool ErrorState { get; set; }

       /// <summary>
       /// Gets or sets the lock message
       /// </summary>
       [RaisePropertyChangedAttribute]
       public string LockMessage
       {
           get
           {
               return _lockMessage;
           }
           set
           {
               if (_lockMessage != value)
               {
                   _lockMessage = value;

                   RaiseViewModelPropertyChanged("LockMessage");
               }
           }
       }

       /// <summary>
       /// Gets or sets the dialog description
       /// </summary>
       [RaisePropertyChangedAttribute]
       public string DialogDescription
       {
           get
           {
               return _dialogDescription;
           }
           set
           {
               if (_dialogDescription != value)
               {
                   _dialogDescription = value;

                   RaiseViewModelPropertyChanged("DialogDescription");
               }
           }
       }
        
       /// <summary>
       /// Gets or sets the reference to the cancel command
       /// </summary>
       [RaisePropertyChangedAttribute]
       public RelayCommand<Object> CancelCommand
       {
           get
           {
               return _cancelCommand;
           }
           private set
           {
               if (_cancelCommand != value)
               {
                   _cancelCommand = value;
                   RaiseViewModelPropertyChanged("CancelCommand");
               }
           }
       }

       /// <summary>
       /// Gets the parent window
       /// </summary>
       protected IViewFrame ParentFrame { get; private set; }

       /// <summary>
       /// Gets the id for this operation
       /// </summary>
       public Guid InvocationId { get; protected set; }

       /// <summary>
       /// Gets the handle for this operation
       /// </summary>
       public AutoResetEvent WaitHandle { get; private set; }

       /// <summary>
       /// Gets the boolean indicating whether this operation is successfull or not
       /// </summary>
       public bool IsSuccessful { get; protected set; }

       /// <summary>
       /// Gets the boolean indicating whether this operation should abort or not
       /// </summary>
       public bool IsAbort { get; protected set; }

       String _lockMessage;
       
       String _dialogDescription;

       RelayCommand<Object> _cancelCommand;

       /// <summary>
       /// Constructor
       /// </summary>
       /// <param name="model"></param>
       /// <param name="frame"></param>
       /// <param name="backupDialog"></param>
       public BackupDialogViewModel(Object model, IViewFrame frame, ModalDialogWithFeedback backupDialog)
           : base(model, frame)
       {
           this.Dialog = backupDialog;

           // Cancel only asks the dialog to close with Cancel; stopping a running transfer is left
           // to CancelTransfer, and derived classes may override CloseDialog(object) to do both.
           this.CancelCommand = new RelayCommand<Object>(CloseDialog);

           this.ParentFrame = frame;
           // The event starts unsignaled and resets itself after releasing one waiter, so each Set
           // releases only one waiting thread.
           this.WaitHandle = new AutoResetEvent(false);
       }


       /// <summary>
       /// Closes the backup dialog
       /// </summary>
       protected virtual void CloseDialog(Object parameter)
       {
           // Dialog may be null when no feedback control was passed in, and closing then does
           // nothing instead of throwing.
           if (this.Dialog != null)
           {
               this.Dialog.Invoked(MessageBoxResult.Cancel);
           }
       }

       /// <summary>
       /// Closes the backup dialog
       /// </summary>
       protected void CloseDialog(MessageBoxResult result)
       {
           if (this.Dialog != null)
           {
               this.Dialog.Invoked(result);
           }
       }


       /// <summary>
       /// Cancels the processing of the file transfer
       /// </summary>
       public void CancelTransfer()
       {
           // CancelAsync is only called while the worker is running; calling it on a worker
           // without WorkerSupportsCancellation throws, so that flag must be set wherever the
           // worker is created. Cancellation is only a request, and the DoWork handler has to
           // check CancellationPending.
           if (this.FileTransferWorker != null && this.FileTransferWorker.IsBusy)
           {
               //Cancel the transfer - that will result in an windows that the process is cancelled
               this.FileTransferWorker.CancelAsync();
           }

           //Set the downlaod fails
           this.IsSuccessful = false;
       }
   }
}
