namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using System.Collections.Generic;
    using Commands;

    /// <summary>
    /// Interface providing generation functionalities
    /// </summary>
    public interface IMultiContainerGeneratable
    {
        /// <summary>
        /// Generate the containers.
        /// </summary>
        /// <param name="containers">The containers to be generated.</param>
        /// <param name="autoGenerate">If auto generate is on - true else false</param>
        /// <returns>The Generation result.</returns>
        GenerationResult GenerateContainers(IList<Container> containers, bool autoGenerate = false);
    }
}
