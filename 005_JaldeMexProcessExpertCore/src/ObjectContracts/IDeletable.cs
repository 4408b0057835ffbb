namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// To indicate that an object can be deleted. Typed version takes advantage of typed delete/can delete operation.
    /// </summary>
    /// <typeparam name="T">The type to delete.</typeparam>
    public interface IDeletable<in T> : IDeletable
    {
        /// <summary>
        /// Gets the deletor.
        /// </summary>
        /// <returns>A deletor instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
   	    IDeletor<T> GetDeletor();

        /// <summary>
        /// Displays Confirmation Message before the delete operation.
        /// </summary>
        string ConfirmationMessage();
    }
}
