/*
 * Backs a password dialog with an application password and a verified flag, both of which raise
 * PropertyChanged for the view, and exposes an OK command wired to OnButtonOkExecute.
 */
namespace JaldeMex.ProcessExpert.Templatization.ViewModels
{
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.Core.Helper;

    public class SetPasswordViewModel : INotifyPropertyChanged
    {
        private bool isVerified { get; set; }

        public bool IsVerified
        {
            get
            {
                return this.isVerified;
            }

            // Raises PropertyChanged on every assignment, even when the value is unchanged.
            set
            {
                this.isVerified = value;
                this.OnPropertyChanged("IsVerified");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string applicationPassword;

        public string ApplicationPassword
        {
            get
            {
                return this.applicationPassword;
            }

            set
            {
                // object.Equals also handles null on either side, so the notification fires only
                // on a real change.
                if (!object.Equals(this.applicationPassword, value))
                {
                    this.applicationPassword = value;
                    this.OnPropertyChanged("ApplicationPassword");
                }
            }
        }

        private RelayCommand buttonOkExecute;

        public RelayCommand ButtonOkExecute
        {
            get
            {
                // Created on the first read and cached, so every read returns the same command
                // instance.
                this.buttonOkExecute = this.buttonOkExecute ?? new RelayCommand(this.OnButtonOkExecute);
                return this.buttonOkExecute;
            }
        }

        private void OnButtonOkExecute()
        {
        }
    }
}
