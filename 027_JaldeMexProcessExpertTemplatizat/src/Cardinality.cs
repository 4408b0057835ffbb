/*
 * Wraps one unsigned count in a small serializable value type that raises PropertyChanged when the
 * count changes. Because it is a struct, assigning it copies all its fields, the event delegate
 * included, into the new location.
 */
#region

using System.ComponentModel;
using System.Runtime.Serialization;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "Cardinality", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public struct Cardinality : INotifyPropertyChanged
        {
                /// <summary>
                /// The uint type keeps the count at zero or above, and a default Cardinality has
                /// Value 0.
                /// </summary>
                private uint _value;

                #region Public Properties

                [DataMember(Name = "Value")]
                public uint Value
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

                public event PropertyChangedEventHandler PropertyChanged;

                /// <summary>
                /// The delegate is read into a local first, so the null check and the call see the
                /// same handler list. With no subscriber nothing happens.
                /// </summary>
                public void OnPropertyChanged(PropertyChangedEventArgs e)
                {
                        var handler = PropertyChanged;
                        if (handler != null)
                        {
                                handler(this, e);
                        }
                }
        }
}
