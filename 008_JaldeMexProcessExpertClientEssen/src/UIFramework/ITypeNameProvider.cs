namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Type name available for View Models to use when visualizing the instance type to end users.
    /// </summary>
    public interface ITypeNameProvider
    {
        /// <summary>
        /// Gets the name of the display type.
        /// </summary>
        /// <value>The name of the display type.</value>
        string DisplayTypeName { get; }
    }
}
