using System;
using System.Net.Security;
using System.ServiceModel;

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
    /// <summary>
    /// Marks a server extension; providers hand it out through <see cref="IServerExtensionProvider"/>.
    /// </summary>
    public interface IServerExtension
    {
    }

    /// <summary>
    /// Marks a service the server hosts on its own (exported by <see cref="AutoIntegrateAttribute"/>).
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// How a service contract is hosted: its binding, security and session handling
    /// (read by <see cref="WcfBindingHelper"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ServiceConfigurationAttribute : Attribute
    {
        public ServiceConfigurationAttribute()
        {
            BindingProtocol = WcfBindingHelper.NetTcpBinding;
            ValidateSession = true;
            EnableCaching = true;
            DataAccessMode = DataAccessMode.ReadWrite;
        }

        public string BindingProtocol { get; set; }
        public bool IsDuplex { get; set; }
        public SecurityMode SecurityMode { get; set; }
        public TransferMode TransferMode { get; set; }
        public ProtectionLevel ProtectionLevel { get; set; }
        public bool ValidateSession { get; set; }
        public bool EnableCaching { get; set; }
        public DataAccessMode DataAccessMode { get; set; }
    }
}
