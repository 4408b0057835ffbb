namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using CommonResources.Resources;
    using FoundationUtils;
    using FoundationUtils.Configuration;

    /// <summary>
    ///     Server not found exception.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required for this exception")]
    public class ServerNotFoundException : ClientExceptionWrapper
    {
        /// <summary>
        ///     Gets the server IP.
        /// </summary>
        /// <value>
        ///     The server IP.
        /// </value>
        public string ServerIp { get; set; }

        /// <summary>
        ///     Gets a value indicating whether this <see cref="ServerNotFoundException" /> is canceled.
        /// </summary>
        /// <value>
        ///     <c>true</c> if canceled; otherwise, <c>false</c>.
        /// </value>
        public bool Canceled { get; set; }

        /// <summary>
        ///     Gets or sets the ipaddress.
        /// </summary>
        /// <value>
        ///     The ipaddress.
        /// </value>
        private string Ipaddress { get; set; }

        /// <summary>
        ///     Gets or sets the port address.
        /// </summary>
        /// <value>
        ///     The port address.
        /// </value>
        private int PortAddress { get; set; }

        /// <summary>
        ///     Reads this exception details from the configuration file.
        /// </summary>
        public void Read()
        {
            // A path containing "OperationClient" or "Operation Client" selects the operation
            // client's config file, and any other path selects the engineering client's.
            var configApplicationPath = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
            var configFileName =
                configApplicationPath.Contains("OperationClient") ||
                configApplicationPath.Contains("Operation Client")
                    ? "OperationClient.exe.config"
                    : "EngineeringClient.exe.config";
            var configurationFile = new ConfigurationFile(false, Path.Combine(configApplicationPath, configFileName));
            var clientAddressSection = configurationFile.GetParameterValue(TextResources.ClientNode, TextResources.AddressParameter);
            var ipaddress = clientAddressSection.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[1];
            var portAddress = int.Parse(clientAddressSection.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[2], CultureInfo.CurrentCulture);

            // ServerIp joins host and port with no separator, while the message uses the separate
            // Ipaddress and PortAddress.
            this.ServerIp = ipaddress + portAddress;
            this.Ipaddress = ipaddress;
            this.PortAddress = portAddress;
            this.Canceled = true;
        }

        /// <summary>
        ///     Gets a message that describes the current exception.
        /// </summary>
        /// <value>
        ///     Message string.
        /// </value>
        public override string Message
        {
            get
            {
                // Every read of Message rereads the config file, so it reflects the current
                // address; if the file or address is unusable, the base message is returned.
                try
                {
                    this.Read();
                }
                catch (Exception)
                {
                    return base.Message;
                }

                return string.Format(
                    CultureInfo.CurrentCulture, // Using current culture for message as these are info that might be relevant to operator
                    TextResources.ExServerNotFound,
                    this.Ipaddress,
                    this.PortAddress);
            }
        }
    }
}
