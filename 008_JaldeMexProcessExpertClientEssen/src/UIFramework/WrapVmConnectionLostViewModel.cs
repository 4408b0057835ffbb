/*
 * View model for a connection-lost message. Title, ErrorMessage and Close raise change
 * notifications only when their value actually changes. The OK and close commands share
 * InvokeClose, which runs the optional ResultFeedback callback at most once and then sets Close to
 * true.
 */
using System;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using JaldeMex.ProcessExpert.CommonResources.Resources;

    public class WrapVmConnectionLostViewModel : ViewModelBase
    {
        private string title;
        private string errorMessage;
        private bool close;
        /// <summary>
        /// Once set, this is never reset, so ResultFeedback runs at most once per instance even if
        /// both commands or repeated clicks reach InvokeClose.
        /// </summary>
        private bool isClosing;

        /// <summary>
        /// This is optional: when it is null, InvokeClose only sets Close.
        /// </summary>
        public Action ResultFeedback
        {
            get; set;
        }

        [RaisePropertyChanged]
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                // Comparing first suppresses a notification when the same value is assigned again.
                if (title != value)
                {
                    title = value;
                    RaiseViewModelPropertyChanged("Title");
                }
            }
        }

        [RaisePropertyChanged]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaiseViewModelPropertyChanged("ErrorMessage");
                }
            }
        }

        public string IconResourceKey
        {
            get; set;
        }

        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return this.close;
            }

            set
            {
                if (close != value)
                {
                    close = value;
                    RaiseViewModelPropertyChanged("Close");
                }
            }
        }


        public RelayCommand OkCommand
        {
            get; private set;
        }

        public RelayCommand CloseCommand
        {
            get; private set;
        }

        public WrapVmConnectionLostViewModel(string title, object model, IViewFrame frame)
            : base(model, frame)
        {
            Title = title;
            // Both commands use one handler, so OK and close behave identically.
            OkCommand = new RelayCommand(InvokeClose);
            CloseCommand = new RelayCommand(InvokeClose);
        }

        private void InvokeClose()
        {
            if (ResultFeedback != null && !this.isClosing)
            {
                this.isClosing = true;
                ResultFeedback();
            }
            // Close is set even when the feedback was skipped. Its setter raises a notification
            // only on the first change from false to true.
            Close = true;
        }
    }
}
