using System;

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
        /// Throws when the condition a setter requires does not hold.
        /// </summary>
        public static void Requires(bool condition)
        {
            if (!condition)
            {
                throw new ArgumentException("The value does not meet the member's requirement.");
            }
        }
    }
}
