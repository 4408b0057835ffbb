using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Core
{
    /// <summary>
    /// Marks a text of the code that is not to be translated.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class NonLocalizableAttribute : Attribute
    {
    }
}
