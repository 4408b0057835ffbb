namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces
{
    /// <summary>
    /// IAddressGenerator interface
    /// </summary>
    public interface IAddressGenerator
    {
        /// <summary>
        /// Generates the varaible address.
        /// </summary>
        /// <param name="tagContainerName">Name of the tag container.</param>
        /// <param name="variableAddress">The variable address.</param>
        /// <returns>Generated variable address</returns>
        string GenerateVaraibleAddress(string tagContainerName, string variableAddress);

        /// <summary>
        /// Generates the io device address.
        /// </summary>
        /// <param name="ioDeviceAddress">The io device address.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="listeningPort">The listening port.</param>
        /// <returns>Generated ioDevice address</returns>
        string GenerateIoDeviceAddress(string ioDeviceAddress, string ipAddress, string listeningPort);

        /// <summary>
        /// Determines whether [is OFS file generation required].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is OFS file generation required]; otherwise, <c>false</c>.
        /// </returns>
        bool IsOfsFileGenerationRequired();

        /// <summary>
        /// Gets the iodevice address for ofs generation.
        /// </summary>
        /// <param name="ioDevice">The io device.</param>
        /// <returns>The iodevice address</returns>
        string GetIodeviceAddressForOfsGeneration(IoDevice ioDevice);

        /// <summary>
        /// Gets the protocol name.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <returns>The protocol name</returns>
        string GetProtocolName(string protocol);
    }
}
