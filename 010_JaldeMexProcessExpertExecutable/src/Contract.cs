using System;
using System.Diagnostics;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Checks of the entities' accessors: what a getter accepts and what a setter requires.
    /// </summary>
    internal static class Contract
    {
        /// <summary>
        /// Marks an accessor that accepts every state of its object.
        /// </summary>
        public static void AcceptAlways()
        {
        }

        /// <summary>
        /// Throws when the condition a setter requires does not hold; as a code contract, checked only in builds with
        /// CONTRACTS_FULL (the callers set null where they clear a value).
        /// </summary>
        [Conditional("CONTRACTS_FULL")]
        public static void Requires(bool condition)
        {
            if (!condition)
            {
                throw new ArgumentException("The value does not meet the member's requirement.");
            }
        }
    }
}
