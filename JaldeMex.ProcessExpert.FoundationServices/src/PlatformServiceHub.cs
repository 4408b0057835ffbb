using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.FoundationServices
{
    /// <summary>
    /// The services of the system server that runs in this process: the one
    /// <see cref="ServiceHub.Instance"/> of the server, with what the server start fills in.
    /// </summary>
    public partial class PlatformServiceHub : ServiceHub
    {
        private IConfiguration configuration;

        static PlatformServiceHub()
        {
            Instance = new PlatformServiceHub { AuthenticationService = new Authentication.UserAuthenticationService() };
            ServiceHub.Instance = Instance;
        }

        public static new PlatformServiceHub Instance { get; private set; }

        /// <summary>
        /// The server's settings (its config file).
        /// </summary>
        public new IConfiguration Configuration
        {
            get
            {
                return configuration;
            }

            set
            {
                configuration = value;
                base.Configuration = value == null ? null : new ServiceConfiguration(value);
            }
        }

        /// <summary>
        /// The application's details shown in the about box and the backup schedules, as the
        /// application domain exports them (<see cref="AboutDataAccessAttribute"/>).
        /// </summary>
        public IApplicationDetails AboutBoxManagement { get; set; }

        /// <summary>
        /// How many times the server started in this process.
        /// </summary>
        public static long ServerStartCount { get; set; }

        private sealed class ServiceConfiguration : IServiceConfiguration
        {
            private readonly IConfiguration configuration;

            public ServiceConfiguration(IConfiguration configuration)
            {
                this.configuration = configuration;
            }

            /// <summary>The parameter's value, or null where the settings don't give it.</summary>
            public string GetParameterValue(string path, string name)
            {
                return configuration.GetParameterValue(path, name, null);
            }
        }
    }
}
