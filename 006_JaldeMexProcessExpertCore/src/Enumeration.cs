/*
 * A serializable name/value pair that raises PropertyChanged when Name or Value actually changes.
 * Each setter compares before assigning, so assigning an equal value raises nothing.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core
{
    [DataContract(Name = "Enumeration", Namespace = "JaldeMex.ProcessExpert.Core")]
    public struct Enumeration : INotifyPropertyChanged
    {
        #region Properties

        private string _name;

        [DataMember(Name = "Name")]
        public string Name
        {
            get { return _name; }
            set
            {
                // Strings compare by value here, so setting "Pump" over "Pump" neither assigns nor
                // raises the event.
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Name"));
                }
            }
        }

        private int _value;

        [DataMember(Name = "Value")]
        public int Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        #endregion
    }
}
