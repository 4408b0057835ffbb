namespace JaldeMex.ProcessExpert.Solver
{
  using Core;
  using Core.Enums;

  /// <summary>
  /// A parameter built specifically to hold the isConnected values of a tri-ANG template.
  /// </summary>
  public class IsConnectedParameter : ImplicitParameter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IsConnectedParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier of the parameter.</param>
    public IsConnectedParameter(string identifier) : this(identifier, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IsConnectedParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier of the parameter.</param>
    /// <param name="defaultValue">The default value of the parameter.</param>
    public IsConnectedParameter(string identifier, string defaultValue) : base(identifier, CanonicalType.BOOL, defaultValue)
    {
    }

    /// <summary>
    /// When overridden in a derived class, calculates the value of the parameter with respect to the incoming value.
    /// </summary>
    /// <param name="incomingValue">The incoming value.</param>
    /// <param name="incomingType">The <see cref="CanonicalType"/> of the incoming value.</param>
    /// <returns>The calculated value.</returns>
    protected override string CalculateValue(string incomingValue, CanonicalType incomingType)
    {
      string value = null;

      // A disabled parent always yields null, whatever the incoming value.
      if (this.Parent.IsEnabled)
      {
        // An identifier containing a dot reduces the incoming value to a flag: null gives False
        // and any other value, even an empty string, gives True. Other identifiers use the base
        // calculation.
        value = this.Identifier.Contains(".") ? (incomingValue == null) ? bool.FalseString : bool.TrueString : base.CalculateValue(incomingValue, incomingType);
      }

      return value;
    }
  }
}
