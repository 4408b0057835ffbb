/*
 * Thrown by Content.Remove and Content.Reset when the identifier has no tracking entry; it carries
 * only a formatted message.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.RepositoryCache
{
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class IdentifierNotFoundException : Exception
    {
        public IdentifierNotFoundException(string message)
            : base(message)
        {
        }
    }
}
