namespace JaldeMex.ProcessExpert.Solver
{
  using Core.Enums;

  /// <summary>
  /// A parameter that holds a literal value.
  /// </summary>
  public class LiteralParameter : Parameter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LiteralParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier of the parameter.</param>
    /// <param name="type">The <see cref="CanonicalType"/> of the parameter.</param>
    /// <param name="defaultValue">The default value of the parameter or null to indicate that there is no current value.</param>
    public LiteralParameter(string identifier, CanonicalType type, string defaultValue) : base(identifier, type, defaultValue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LiteralParameter"/> class.
    /// </summary>
    /// <param name="identifier">The unique identifier of the parameter.</param>
    /// <param name="type">The <see cref="CanonicalType"/> of the parameter.</param>
    public LiteralParameter(string identifier, CanonicalType type) : base(identifier, type)
    {
    }
  }
}
