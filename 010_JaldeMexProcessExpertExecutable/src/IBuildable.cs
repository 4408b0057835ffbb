using JaldeMex.ProcessExpert.Executable.Commands;

namespace JaldeMex.ProcessExpert.Executable
{
    /// <summary>
    /// The buildable inteface.
    /// </summary>
    public interface IBuildable
    {
        /// <summary>
        /// Builds this instance.
        /// </summary>
        /// <returns>Returns the build result.</returns>
        BuildResult Build();

        /// <summary>
        /// Determines whether this instance can build.
        /// </summary>
        /// <param name="cannotReason">The reason that the build is not allowed.</param>
        /// <returns>
        ///   <c>true</c> if this instance can build; otherwise, <c>false</c>.
        /// </returns>
        bool CanBuild(out string cannotReason);

        /// <summary>
        /// Called to build all.
        /// </summary>
        /// <returns>Returns the build result.</returns>
        BuildResult BuildAll();

        /// <summary>
        /// Determines whether this instance can build all.
        /// </summary>
        /// <param name="cannotReason">The reason that the buildall cannot happen.</param>
        /// <returns>
        ///   <c>true</c> if this instance can build all; otherwise, <c>false</c>.
        /// </returns>
        bool CanBuildAll(out string cannotReason);

        /// <summary>
        /// Determines whether this instance can generate and build.
        /// </summary>
        /// <param name="cannotReason">The reason that the generate and build cannot happen.</param>
        /// <returns>
        ///   <c>true</c> if this instance can build all; otherwise, <c>false</c>.
        /// </returns>
        bool CanGenerateAndBuild(out string cannotReason);

        /// <summary>
        /// Check for instantiate mode every time Is not to have false check for updating service handler keys and other access calls.
        /// </summary>
        /// <returns>Return true if Is in instantiate mode.</returns>
        bool CheckForAutoAssignment();

        /// <summary>
        /// Gets or sets a value indicating whether the executable configuration changes are done or not.
        /// </summary>
        bool IsConfigurationChangesDone { get; set; }
    }
}
