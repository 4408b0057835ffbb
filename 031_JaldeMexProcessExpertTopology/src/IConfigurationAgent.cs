namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    ///  Work offline functional agent
    /// </summary>
    public interface IConfigurationAgent
    {
        /// <summary>
        /// To initialize configurable entity
        /// </summary>
        /// <param name="entity">Entity which is configurable</param>
        void Initialize(IConfigurable entity);

        /// <summary>
        /// To configurate and save configuration details.
        /// </summary>
        void ConfigureAndSave();
    }
}
