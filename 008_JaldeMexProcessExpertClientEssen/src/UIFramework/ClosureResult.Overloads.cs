namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// The forms of BeginClosure and AttachInner its callers use besides the list and task ones.
    /// </summary>
    public partial class ClosureResult
    {
        /// <summary>
        /// Marks the target closing with no work of its own to wait for.
        /// </summary>
        public void BeginClosure()
        {
            this.BeginClosure(null);
        }

        public void AttachInner(ClosureResult innerTask)
        {
            this.AttachInner(new List<ClosureResult> { innerTask });
        }
    }
}
