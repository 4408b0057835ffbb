using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// Interface representing a management object entity which can be refined/unrefined
    /// and locked for exclusive access if needed.
    /// </summary>
    public interface IRefinable
    {
        /// <summary>
        /// Determines whether this instance can refine.
        /// </summary>
        /// <param name="cannotReason">The reason that the refine cannot happen.</param>
        /// <returns>
        ///   <c>true</c> if this instance can build all; otherwise, <c>false</c>.
        /// </returns>
        bool CanRefine(out string cannotReason);

        /// <summary>
        /// Called to refine the implementing object.
        /// </summary>
        /// <returns>Returns the build result.</returns>
        Result StartRefinement();

        /// <summary>
        /// Called to unrefine the implementing object.
        /// </summary>
        /// <returns>Returns the build result.</returns>
        Result StopRefinement();

        /// <summary>
        /// Sets the View lock for refining the current object instance.
        /// </summary>
        /// <param name="purpose">The purpose string for which the view lock is being acquired.</param>
        void AcquireViewLock(string purpose);
    }
}
