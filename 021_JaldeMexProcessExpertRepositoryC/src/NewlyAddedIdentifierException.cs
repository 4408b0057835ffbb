/*
 * Thrown by Content.Reset when the identifier is still Added, so no server copy exists to restore
 * from.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.RepositoryCache
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class NewlyAddedIdentifierException : Exception
    {
        public NewlyAddedIdentifierException(string message)
            : base(message)
        {
        }
    }
}
