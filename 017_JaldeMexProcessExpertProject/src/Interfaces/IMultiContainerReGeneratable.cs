namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using System.Collections.Generic;
    using Commands;

    /// <summary>
    /// Interface providing multiple container generation functionalities
    /// </summary>
    public interface IMultiContainerReGeneratable
    {
        /// <summary>
        /// Regenerate the containers
        /// </summary>
        /// <param name="containers">The containers to be regenerated.</param>
        /// <returns>Returns the generation result</returns>
        GenerationResult RegenerateContainers(IList<Container> containers);
    }
}
