/*
 * A serializable value type holding X and Y coordinates and an Auto flag. Each setter raises
 * PropertyChanged only when the value changes. Because it is a struct, a copy carries its own
 * fields plus whatever handlers were subscribed at the time of the copy.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
  [DataContract(Name = "Position", Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public struct Position: INotifyPropertyChanged
  {
    private double _x;
    [DataMember(Name = "X")]
    public double X
    {
      get { return _x; }
      set
      {
        // For doubles, NaN != NaN is true, so assigning NaN raises the event on every set.
        if (_x != value)
        {
          _x = value;
          OnPropertyChanged(new PropertyChangedEventArgs("X"));

        }
      }
    }

    private double _y;
    [DataMember(Name = "Y")]
    public double Y
    {
      get { return _y; }
      set
      {

        if (_y != value)
        {
          _y = value;
          OnPropertyChanged(new PropertyChangedEventArgs("Y"));

        }
      }
    }

    private bool _auto;
    [DataMember(Name = "Auto")]
    public bool Auto
    {
      get { return _auto; }
      set
      {
        if (_auto != value)
        {
          _auto = value;
          this.OnPropertyChanged(new PropertyChangedEventArgs("Auto"));

        }
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Public, so callers can raise the event themselves; it does nothing when no handler is
    /// attached.
    /// </summary>
    public void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      if (this.PropertyChanged != null)
      {
        this.PropertyChanged(this,e);

      }
    }

    #endregion
  }
}
