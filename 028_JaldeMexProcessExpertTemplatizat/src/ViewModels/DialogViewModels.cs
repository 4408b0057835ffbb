/*
 * View models for modal dialogs: a holder pairing a current and a new message-box detail, and an
 * abstract dialog base that exposes description and lock state for binding, wraps the subclass's
 * action in a RelayCommand, and reports the outcome through the dialog feedback object.
 */
using System;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Utilities.Specs;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using System.Windows.Resources;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Read-only after construction; the constructor does not check either detail for null.
    /// </summary>
    public class DialogDetailSelectorViewModel
    {
        private readonly MessageBoxDetail currentDetail;
        private readonly MessageBoxDetail newDetail;
   
        public MessageBoxDetail CurrentDetail { get { return currentDetail; } }
        public MessageBoxDetail NewDetail { get { return newDetail; } }

        public DialogDetailSelectorViewModel(MessageBoxDetail currentDetail, MessageBoxDetail newDetail)
        {
            this.currentDetail = currentDetail;
            this.newDetail = newDetail;
        }
    }

    /// <summary>
    /// Subclasses supply ActionExecuted and may override CanActionExecute; both constructors build
    /// the Action command from these two.
    /// </summary>
    public abstract class DialogViewModel : Context.ViewModelBaseWithContext
    {
        private readonly IModalDialogFeedback dialog;

        private string description;
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                RaiseViewModelPropertyChanged("Description");
                
            }
        }

        /// <summary>
        /// Starts true, so a dialog is locked until code clears it.
        /// </summary>
        private bool isLock = true;
        /// <summary>
        /// The setter raises a change even when the value is unchanged.
        /// </summary>
        public bool IsLock { get { return isLock; } set { isLock = value; RaiseViewModelPropertyChanged("IsLock"); } }

        private string lockMessage;
        public string LockMessage
        {
            get { return lockMessage; }
            set { lockMessage = value; RaiseViewModelPropertyChanged("LockMessage"); }
        }
      

        public RelayCommand<object> Action { get; private set; }

        /// <summary>
        /// Raises no change notification, so bindings do not see updates.
        /// </summary>
        public bool ErrorState { get; set; }

        protected DialogViewModel(IViewFrame frame, IModalDialogFeedback dialog)
            : base(frame)
        {
            this.dialog = dialog;
            this.Action = new RelayCommand<object>(ActionExecuted, CanActionExecute);
        }

        protected DialogViewModel(object model, IViewFrame frame, IModalDialogFeedback dialog)
            :base(model,frame)
        {
            this.dialog = dialog;
            this.Action = new RelayCommand<object>(ActionExecuted, CanActionExecute);
        }

        protected virtual bool CanActionExecute(object args)
        {
            return true;
        }

        /// <summary>
        /// Closing without a result reports Cancel; with no feedback object both overloads do
        /// nothing.
        /// </summary>
        protected void Close()
        {
            if (dialog != null)
            {
                dialog.Invoked(MessageBoxResult.Cancel);
            }
        }

        protected void Close(MessageBoxResult result)
        {
            if (dialog != null)
            {
                dialog.Invoked(result);
            }
        }

        protected abstract void ActionExecuted(object args);
    }
}
