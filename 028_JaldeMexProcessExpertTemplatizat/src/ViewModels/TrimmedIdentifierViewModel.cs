/*
 * Holds four strings for one variable as a bindable view model: its name, a generated identifier,
 * a modified identifier and a path. Each setter stores the value and raises change notification
 * under the property's own name only when the new value differs. Assigning an equal string,
 * including null over null, raises nothing.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TrimmedIdentifierViewModel : ObservableViewModelBase
    {
        /// <summary>
        /// The four fields are independent, so setting one property never updates another.
        /// </summary>
        private string variableName;
        private string defaultGeneratedIdentifier;
        private string modifiedIdentifier;
        private string variablePath;

        [RaisePropertyChanged]
        public string VariableName
        {
            get
            {
                return variableName;
            }

            set
            {
                // The string != operator compares contents, so a different string instance with
                // the same characters counts as unchanged and raises no notification.
                if (variableName != value)
                {
                    variableName = value;
                    RaiseViewModelPropertyChanged("VariableName");
                }
            }
        }

        [RaisePropertyChanged]
        public string DefaultGeneratedIdentifier
        {
            get
            {
                return defaultGeneratedIdentifier;
            }
            set
            {
                if (defaultGeneratedIdentifier != value)
                {
                    defaultGeneratedIdentifier = value;
                    RaiseViewModelPropertyChanged("DefaultGeneratedIdentifier");
                }
            }
        }

        [RaisePropertyChanged]
        public string ModifiedIdentifier
        {
            get
            {
                return modifiedIdentifier;
            }
            set
            {
                if (modifiedIdentifier != value)
                {
                    modifiedIdentifier = value;
                    RaiseViewModelPropertyChanged("ModifiedIdentifier");
                }
            }
        }

        [RaisePropertyChanged]
        public string VariablePath
        {
            get
            {
                return variablePath;
            }
            set
            {
                if (variablePath != value)
                {
                    variablePath = value;
                    RaiseViewModelPropertyChanged("VariablePath");
                }
            }
        }
    }
}
