/*
 * Builds WCF bindings for services described by a ServiceConfigurationAttribute, choosing the
 * binding class from the protocol string and the security mode. All bindings raise message size
 * and XML reader limits to their maximum. Four timeouts are read once from the hosting
 * configuration section in the static constructor and kept in public static properties. GetBinding
 * and CreateTcpIpBindingWithNoSecurityMaxTimeout copy their current values onto each new binding,
 * so changing a property affects only bindings created afterwards. GetMexBinding returns
 * metadata-exchange bindings without touching the timeouts.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class WcfBindingHelper
    {
        /// <summary>
        /// BindingProtocol is compared to these constants exactly, so any other spelling, including
        /// a different case or null, takes the net.tcp default branch.
        /// </summary>
        public const string NetTcpBinding = "net.tcp";
        public const string HttpBinding = "http";
        public const string HttpsBinding = "https";

        public static TimeSpan OpenTimeout { get; set; }
        public static TimeSpan CloseTimeout { get; set; }
        public static TimeSpan ReceiveTimeout { get; set; }
        public static TimeSpan SendTimeout { get; set; }

        static WcfBindingHelper()
        {
            // Runs once before the class is first used; if reading the configuration throws, the
            // type fails to initialize and every later access throws TypeInitializationException.
            var configuration = new ReadOnlyConfiguration();
            var openTimeout = configuration.GetParameterValueInt("hosting", "openTimeout", 0);
            // A missing or zero openTimeout falls back to 60 seconds, and a value of 30 gives 30
            // seconds; closeTimeout below follows the same rule.
            OpenTimeout = (openTimeout == 0 ? TimeSpan.FromSeconds(60) : TimeSpan.FromSeconds(openTimeout));

            var closeTimeout = configuration.GetParameterValueInt("hosting", "closeTimeout", 0);
            CloseTimeout = (closeTimeout == 0 ? TimeSpan.FromSeconds(60) : TimeSpan.FromSeconds(closeTimeout));

            var receiveTimeout = configuration.GetParameterValueInt("hosting", "receiveTimeout", 0);
            // Here zero means no limit: the receive and send timeouts become TimeSpan.MaxValue
            // unless a nonzero number of seconds is configured.
            ReceiveTimeout = (receiveTimeout == 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(receiveTimeout));

            var sendTimeout = configuration.GetParameterValueInt("hosting", "sendTimeout", 0);
            SendTimeout = (sendTimeout == 0 ? TimeSpan.MaxValue : TimeSpan.FromSeconds(sendTimeout));
         }

        /// <summary>
        /// Creates the binding with no security and with the configured timeouts
        /// </summary>
        /// <returns>NetTcpBinding</returns>
        public static NetTcpBinding CreateTcpIpBindingWithNoSecurityMaxTimeout()
        {
            // A buffered NetTcpBinding needs MaxBufferSize equal to MaxReceivedMessageSize, so
            // both are int.MaxValue; the timeouts are the static values at the moment of the call.
            return new NetTcpBinding(SecurityMode.None)
            {
                SendTimeout = WcfBindingHelper.SendTimeout ,
                ReceiveTimeout = WcfBindingHelper.ReceiveTimeout,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                OpenTimeout = WcfBindingHelper.OpenTimeout,
                CloseTimeout = WcfBindingHelper.CloseTimeout,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
        }

        /// <summary>
        /// Returns the binding for a given configuration 
        /// </summary>
        /// <param name="configuration">The Service Configuration</param>
        /// <returns>Binding</returns>
        public static Binding GetMexBinding(ServiceConfigurationAttribute configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");

            // Protocols other than http and https, null included, get the TCP metadata-exchange
            // binding.
            switch (configuration.BindingProtocol)
            {
                case NetTcpBinding:
                    return MetadataExchangeBindings.CreateMexTcpBinding();
                case HttpBinding:
                    return MetadataExchangeBindings.CreateMexHttpBinding();
                case HttpsBinding:
                    return MetadataExchangeBindings.CreateMexHttpsBinding();
                default:
                    return MetadataExchangeBindings.CreateMexTcpBinding();
            }
        }

        /// <summary>
        /// Returns the binding for a given configuration 
        /// </summary>
        /// <param name="configuration">The Service Configuration</param>
        /// <returns>Binding</returns>
        public static Binding GetBinding(ServiceConfigurationAttribute configuration)
        {
            if (configuration == null) throw new ArgumentNullException("configuration");
            Binding result;
            // IsDuplex matters only for the http protocols, where it selects WSDualHttpBinding for
            // both http and https. Non-duplex http gets BasicHttpBinding and non-duplex https gets
            // WSHttpBinding, while net.tcp and unknown protocols always use NetTcpBinding.
            switch (configuration.BindingProtocol)
            {
                case NetTcpBinding:
                    result = GetTcpBinding(configuration);
                    break;
                case HttpBinding:
                    if (configuration.IsDuplex)
                    {
                        result = GetWsDualHttpBinding(configuration);
                    }else
                    {
                        result = GetHttpBinding(configuration);
                    }
                    break;
                case HttpsBinding:
                    if (configuration.IsDuplex)
                    { 
                        result = GetWsDualHttpBinding(configuration);
                    }else
                    {
                        result = GetWsHttpBinding(configuration);
                    }
                    break;
                default:
                    result = GetTcpBinding(configuration);
                    break;
            }
            // Timeouts are set after the switch so every branch ends with the configured values
            // instead of the binding defaults.
            result.SendTimeout = WcfBindingHelper.SendTimeout;
            result.ReceiveTimeout = WcfBindingHelper.ReceiveTimeout;
            result.OpenTimeout = WcfBindingHelper.OpenTimeout;
            result.CloseTimeout = WcfBindingHelper.CloseTimeout;

            return result;
        }

        /// <summary>
        /// Returns the net.tcp Binding
        /// </summary>
        /// <param name="configuration">The service configuration attribute</param>
        private static NetTcpBinding GetTcpBinding(ServiceConfigurationAttribute configuration)
        {
            // Security mode and transfer mode come straight from the configuration.
            var binding = new NetTcpBinding(configuration.SecurityMode)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                TransferMode = configuration.TransferMode
            };

            // Transport and TransportWithMessageCredential both require client certificates over
            // encrypted, signed transport, and the latter also sets certificate message
            // credentials. None and Message keep the binding defaults.
            if (configuration.SecurityMode == SecurityMode.Transport)
            {
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Certificate;
                binding.Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
            } else if (configuration.SecurityMode == SecurityMode.TransportWithMessageCredential)
            {
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.Certificate;
                binding.Security.Message.ClientCredentialType = MessageCredentialType.Certificate;
                binding.Security.Transport.ProtectionLevel = ProtectionLevel.EncryptAndSign;
            }
            return binding;
        }

        /// <summary>
        /// Returns the http binding
        /// </summary>
        /// <param name="configuration">The service configuration attribute</param>
        private static BasicHttpBinding GetHttpBinding(ServiceConfigurationAttribute configuration)
        {
            // BasicHttpBinding takes its own enum: None stays None, and every other mode,
            // including Message and TransportWithMessageCredential, becomes Transport.
            var binding = new BasicHttpBinding(configuration.SecurityMode == SecurityMode.None ? BasicHttpSecurityMode.None : BasicHttpSecurityMode.Transport)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            return binding;
        }

        /// <summary>
        /// Returns the ws-http binding
        /// </summary>
        /// <param name="configuration">The service configuration attribute</param>
        private static WSHttpBinding GetWsHttpBinding(ServiceConfigurationAttribute configuration)
        {
            // WSHttpBinding has no MaxBufferSize, so MaxBufferPoolSize is raised instead, and the
            // security mode passes through unchanged.
            var binding = new WSHttpBinding(configuration.SecurityMode)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            return binding;
        }

        /// <summary>
        /// Returns the WsDualHttpBinding
        /// </summary>
        /// <param name="configuration">The service configuration attribute</param>
        private static WSDualHttpBinding GetWsDualHttpBinding(ServiceConfigurationAttribute configuration)
        {
            // WSDualHttpSecurityMode offers only None and Message, so any security other than None
            // becomes Message.
            var binding = new WSDualHttpBinding(configuration.SecurityMode == SecurityMode.None ? WSDualHttpSecurityMode.None : WSDualHttpSecurityMode.Message)
            {
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferPoolSize = int.MaxValue,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max
            };
            return binding;
        }
    }
}
