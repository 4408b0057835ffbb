namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using Commands;

    /// <summary>
    /// Interface providing regeneration functionalities
    /// </summary>
    public interface IReGeneratable
    {
        /// <summary>
        /// Regenerate the container
        /// </summary>
        /// <returns>Returns the generation result</returns>
        GenerationResult Regenerate();

        /// <summary>
        /// Determines if we can regenerate.
        /// </summary>
        /// <param name="regenerateInformation">Regenerate information if any.</param>
        /// <returns>True if can regenerate. False otherwise.</returns>
        bool CanRegenerate(out string regenerateInformation);
    }
}
