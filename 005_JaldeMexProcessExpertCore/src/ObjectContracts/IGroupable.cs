namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Gives the ability to the implementer object to obtain its parent information
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
    public interface IGroupable
    {
        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        IGroupingObject Parent { get; }
    }
}
