using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.ReflectionModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Linq;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// The server kernel: reads the server's settings, loads the server extensions and hosts the
    /// services the clients call, until it is stopped.
    /// </summary>
    public static class Handler
    {
        private static readonly object Sync = new object();
        private static readonly List<ServiceHost> Hosts = new List<ServiceHost>();

        /// <summary>
        /// Raised with the new state and a message each time the state changes.
        /// </summary>
        public static event Action<ServerStatus, string> OnStateChanged;

        public static ServerStatus State { get; private set; }

        /// <summary>
        /// The user the server runs for, if one logged on.
        /// </summary>
        public static IUser LoggedInUser { get; set; }

        /// <summary>
        /// Where the server's state changes are written for the console's user, if anywhere.
        /// </summary>
        public static IWriter Writer { get; set; }

        /// <summary>
        /// The address the services listen under: net.tcp://serviceAddress:servicePort/ of the
        /// "hosting" section.
        /// </summary>
        public static Uri BaseAddress { get; private set; }

        /// <summary>
        /// The server extension providers found in the server's folder, with their metadata.
        /// </summary>
        public static IList<Lazy<IServerExtensionProvider, IExtensionMetadata>> ExtensionProviders { get; private set; }

        public static CompositionContainer Container { get; private set; }

        private const int MinPoolThreads = 200;

        public static void Start(bool loadExtensions, bool openHosts, string user)
        {
            Start(loadExtensions, openHosts, user == null ? null : new LoggedInUser { LoginId = user, DisplayName = user });
        }

        public static void Start(bool loadExtensions, bool openHosts, IUser user)
        {
            lock (Sync)
            {
                if (State != ServerStatus.Stopped && State != ServerStatus.StoppedUnsuccessfully)
                {
                    return;
                }
                LoggedInUser = user;
                SetState(ServerStatus.Starting, "Starting");
                try
                {
                    var configuration = new ReadOnlyConfiguration();
                    var address = configuration.GetParameterValue("hosting", "serviceAddress", "localhost");
                    var port = configuration.GetParameterValueInt("hosting", "servicePort", 0);
                    BaseAddress = new Uri(string.Format(CultureInfo.InvariantCulture, "net.tcp://{0}:{1}/", address, port));
                    var dataStore = configuration.GetParameterValue("dataStore", "connectionString", null);
                    if (dataStore != null)
                    {
                        PlatformServiceHub.Instance.UseDataStore(dataStore);
                    }
                    PlatformServiceHub.Instance.Configuration = configuration;
                    SetState(ServerStatus.Initialized, BaseAddress.ToString());

                    var catalog = LoadCatalog(AppDomain.CurrentDomain.BaseDirectory);
                    if (loadExtensions)
                    {
                        Container = new CompositionContainer(catalog);
                        ExtensionProviders = Container.GetExports<IServerExtensionProvider, IExtensionMetadata>().ToList();
                        foreach (var provider in ExtensionProviders)
                        {
                            PlatformServiceHub.Instance.ExtensionManager.Register(provider.Value.GetExtension());
                        }
                        PlatformServiceHub.Instance.AboutBoxManagement = Container.GetExportedValues<IApplicationDetails>().FirstOrDefault();
                        SetState(ServerStatus.PluginsLoaded, ExtensionProviders.Count + " server extensions");
                        SetState(ServerStatus.ProductStartingStage2, "Preparing the product");
                    }
                    // The entity type ids that export trees carry (NodeItem.TypeId): one per entity class loaded.
                    short typeId = 0;
                    TypeCache.Current.SyncEntityTypeIdMap(Data.Registry.EntityTypes().Select(t => t.FullName).Distinct().OrderBy(n => n, StringComparer.Ordinal).ToDictionary(n => ++typeId, n => n));
                    // The parts' data is made ready (the template root) before the services open.
                    SetState(ServerStatus.Available, "Available");
                    if (openHosts)
                    {
                        // Mono's net.tcp listeners and sessions each hold a pool thread, blocked until a completion
                        // that another pool thread runs: without threads at hand the pool grows too slowly and a
                        // new client's connection waits past its timeout.
                        System.Threading.ThreadPool.SetMinThreads(MinPoolThreads, MinPoolThreads);
                        Open(typeof(HostingService));
                        Open(typeof(CommandService));
                        Open(typeof(QueryService));
                        Open(typeof(EditingSessionHost));
                        Open(typeof(ObjectStoreService));
                        var serviceContract = typeof(IService).FullName;
                        foreach (var part in catalog.Parts.Where(p => p.ExportDefinitions.Any(e => e.ContractName == serviceContract)))
                        {
                            Open(ReflectionModelServices.GetPartType(part).Value);
                        }
                    }
                    // The server runs (the identifier pools are loaded), then its timed work begins (the backup schedules).
                    SetState(ServerStatus.Running, "Running");
                    SetState(ServerStatus.Runtime, "Runtime");
                    PlatformServiceHub.ServerStartCount++;
                    SetState(ServerStatus.Started, "Started");
                }
                catch (Exception ex)
                {
                    Loggers.Server.Error(ex, "The server could not start");
                    CloseHosts();
                    SetState(ServerStatus.StoppedUnsuccessfully, ex.Message);
                    throw;
                }
            }
        }

        public static void Stop()
        {
            lock (Sync)
            {
                CloseHosts();
                Container?.Dispose();
                Container = null;
                SetState(ServerStatus.Stopped, "Stopped");
            }
        }

        /// <summary>
        /// Where each hosted contract listens.
        /// </summary>
        public static IDictionary<Type, Uri> Addresses { get; } = new Dictionary<Type, Uri>();

        /// <summary>
        /// Hosts a service under its contract's name without the leading "I", with the binding its
        /// contract's <see cref="ServiceConfigurationAttribute"/> asks for. The net.tcp transport of
        /// Mono can't share a port between hosts, so each host takes a port of its own: servicePort
        /// for the first, the next ports for the others in the order they open.
        /// </summary>
        private static void Open(Type serviceType)
        {
            var address = new UriBuilder(BaseAddress) { Port = BaseAddress.Port + Hosts.Count }.Uri;
            var host = new ServiceHost(serviceType, address);
            foreach (var contract in serviceType.GetInterfaces().Where(i => i.IsDefined(typeof(ServiceContractAttribute), false)))
            {
                var configuration = (ServiceConfigurationAttribute)Attribute.GetCustomAttribute(contract, typeof(ServiceConfigurationAttribute));
                var binding = configuration == null ? WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout() : WcfBindingHelper.GetBinding(configuration);
                if (contract.GetCustomAttribute<ServiceContractAttribute>().CallbackContract != null)
                {
                    binding = CallbackRepliesBindingElement.Over(binding);
                }
                Addresses[contract] = new Uri(address, contract.Name.Substring(1));
                host.AddServiceEndpoint(contract, binding, Addresses[contract]);
            }
            host.Open();
            Hosts.Add(host);
            Loggers.Server.Info("Hosting {0} at {1}", serviceType.Name, address);
        }

        /// <summary>
        /// The parts of the assemblies in the server's folder; a type that can't be loaded here (a
        /// client-only type, say) is left out rather than failing the whole assembly.
        /// </summary>
        internal static TypeCatalog LoadCatalog(string folder)
        {
            var types = new List<Type>();
            foreach (var file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                try
                {
                    // Loaded by name, so that an assembly the program references is the same one here.
                    types.AddRange(Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types.AddRange(ex.Types.Where(t => t != null));
                }
                catch (BadImageFormatException)
                {
                }
            }
            return new TypeCatalog(types.Where(IsLoadable));
        }

        private static bool IsLoadable(Type type)
        {
            try
            {
                type.GetCustomAttributes(false);
                foreach (var member in type.GetMembers(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    member.GetCustomAttributes(false);
                    (member as MethodBase)?.GetParameters();
                }
                return true;
            }
            catch (Exception ex) when (ex is TypeLoadException || ex is FileNotFoundException)
            {
                return false;
            }
        }

        private static void CloseHosts()
        {
            foreach (var host in Hosts)
            {
                try
                {
                    host.Close();
                }
                catch (CommunicationException)
                {
                    host.Abort();
                }
            }
            Hosts.Clear();
            Addresses.Clear();
        }

        /// <summary>
        /// Tells the server's parts of the new state on the message bus, in a transaction of the
        /// global system when the data store is open.
        /// </summary>
        private static void Publish(ServerStatus state)
        {
            var notification = new ServerStatusNotification(state);
            var hub = PlatformServiceHub.Instance;
            if (hub.DataProviderFactory == null || state == ServerStatus.Starting || state == ServerStatus.StoppedUnsuccessfully)
            {
                hub.MessageBus.Publish<object, ServerStatusNotification>(hub, notification);
                return;
            }
            hub.Run("Global", null, context =>
            {
                hub.MessageBus.Publish<object, ServerStatusNotification>(hub, notification);
                return true;
            });
        }

        private static void SetState(ServerStatus state, string message)
        {
            State = state;
            Loggers.Server.Info("Server {0}: {1}", state, message);
            Publish(state);
            Writer?.WriteColorLine(state == ServerStatus.StoppedUnsuccessfully ? "OrangeRed" : "LightGray", "Server {0}: {1}", state, message);
            OnStateChanged?.Invoke(state, message);
        }
    }
}
