namespace JaldeMex.ProcessExpert.Dashboard.DataExchangeManager
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Permissions;
    using System.Threading;
    using JaldeMex.ProcessExpert.Dashboard.Authentication;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
    using JaldeMex.ProcessExpert.FoundationServices.CertificateValidator;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
    using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;
    using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
    using JaldeMex.ProcessExpert.Source.FoundationEssentials;

    /// <summary>
    /// The Data exchange Client class.
    /// </summary>
    public class DataExchangeClient : IDisposable
    {
        /// <summary>
        /// The key of the user info visibility state
        /// </summary>
        private const string VisibilityStateKey = "UserInfoVisibilityState";

        /// <summary>
        /// The key of the maintenance mode state
        /// </summary>
        private const string MaintenanceStateKey = "Maintenance";

        /// <summary>
        /// Created once in the constructor and never replaced, so after Close every later Connect
        /// attempt on this client fails; reconnecting reuses this same instance.
        /// </summary>
        private readonly TcpClient tcpClient;

        private SslStream sslStream;

        /// <summary>
        /// Single outbound queue shared by all callers and by the reading thread's prompt replies;
        /// the writing thread sends items in the order they were added.
        /// </summary>
        private readonly BlockingCollection<DataExchange> exchangesToSend;

        private readonly CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// One event shared by every request/reply call; requests are not matched to replies, so
        /// two callers waiting at once can each receive the other's result.
        /// </summary>
        private readonly AutoResetEvent syncEvent;

        private readonly IReader reader;
        private readonly IWriter writer;

        /// <summary>
        /// Last reply payload from the reading thread; read by the waiting caller right after
        /// syncEvent is signalled, and overwritten by the next reply of any type.
        /// </summary>
        private object data;

        private bool disposed;

        /// <summary>
        /// Cleared when a connect attempt fails with a general exception, which stops the
        /// IOException path in AuthenticateStreamAsClient from retrying again.
        /// </summary>
        private bool autoReconnect = true;

        private int port;

        /// <summary>
        /// Action to be performed when the server state changes
        /// </summary>
        public Action<object, string> OnStateChanged { get; set; }

        /// <summary>
        /// Action to be performed when the platform is busy
        /// </summary>
        public Action<TerminalUserRoles> OnSetBusyExecuted { get; set; }

        /// <summary>
        /// Intializes data exchange client.
        /// </summary>
        /// <param name="reader">Instance of class which inherits <see cref="IReader"/> </param>
        /// <param name="writer">Instance of class which inherits <see cref="IWriter"/> </param>
        /// <param name="port">The port number</param>
        public DataExchangeClient(IReader reader, IWriter writer, int port)
        {
            this.reader = reader;
            this.writer = writer;
            this.port = port;

            this.cancellationTokenSource = new CancellationTokenSource();
            this.syncEvent = new AutoResetEvent(false);

            this.exchangesToSend = new BlockingCollection<DataExchange>();
            this.tcpClient = new TcpClient();
            // Connecting happens inside the constructor, so construction blocks for the whole
            // retry loop in Connect (up to about 15 seconds) and may throw
            // SecurityCertificateException.
            this.InternalConnect();
        }

        /// <summary>
        /// Connect to the specified server.
        /// </summary>
        /// <returns>True if connection established successfully else false.</returns>
        private bool InternalConnect()
        {
            bool connected = false;
            try
            {
                // Both reader and writer threads start only after the TLS handshake succeeds; they
                // stop on their own once the socket reports it is no longer connected.
                if (Connect(IPAddress.Loopback, port) && AuthenticateStreamAsClient())
                {
                    new Thread(this.ReadingLoop) { IsBackground = true, Name = "ReadingLoop" }.Start();
                    new Thread(this.WritingLoop) { IsBackground = true, Name = "WritingLoop" }.Start();
                    connected = true;
                }
            }
            catch (SecurityCertificateException ex)
            {
                this.CloseTcpConnection();
                // Rethrown as a plain Exception, so callers cannot catch
                // SecurityCertificateException from the constructor by type.
                throw new Exception(ex.Message);
            }
            catch (Exception)
            {
                CloseTcpConnection();
                // Any other failure disables further automatic reconnects for this client and
                // reports false instead of throwing.
                this.autoReconnect = false;
                connected = false;
            }

            return connected;
        }

        /// <summary>
        /// Closes the TCP and SSL stream connections if not closed already
        /// </summary>
        public void CloseTcpConnection()
        {
            if (this.tcpClient != null)
            {
                this.tcpClient.Close();
            }

            if (this.sslStream != null)
            {
                this.sslStream.Close();
            }
        }

        /// <summary>
        /// Authenticates the sslStream as client
        /// </summary>
        /// <returns>result of ssl authentication as bool type.</returns>
        private bool AuthenticateStreamAsClient()
        {
            bool result = false;
            try
            {
                // The validation callback is passed here so the server certificate is checked by
                // ValidateCertificateChain rather than by the default policy alone.
                this.sslStream = new SslStream(this.tcpClient.GetStream(), false, this.ValidateCertificateChain, null);

                // Fetch certificate Subject name from Configuration Xml file
                var configurationFile = new ConfigurationFile();
                var approvedClientCertificateSubjectName = configurationFile.GetParameterValue("security", "certificateSubjectName");

                // Fetch Server certificate serial number
                var approvedServerCertificateSerialNumer =
                    CertificateManager.Instance.ServerCertificateSerialNumber;

                // Use Security helper to get apt matching certififcate
                var approvedClientCertficateSerialNumber = SecurityHelper.GetEntityCertificateSerialNumber(
                    approvedClientCertificateSubjectName,
                    approvedServerCertificateSerialNumer);

                var collection = new X509CertificateCollection();

                var clientCertificate =
                    SecurityHelper.FetchValidCertificateBySerialNumber(
                        StoreName.My,
                        approvedClientCertficateSerialNumber);

                if (clientCertificate != null && this.sslStream != null)
                {
                    collection.Add(clientCertificate);

                    // The configured subject name is used as the expected target host, so it must
                    // match the server certificate; only TLS 1.2 is offered and revocation is not
                    // checked.
                    this.sslStream.AuthenticateAsClient(approvedClientCertificateSubjectName, collection, System.Security.Authentication.SslProtocols.Tls12, false);
                    result = true;
                }
                else
                {
                    // Thrown inside the try, so the general catch below wraps it again as a
                    // SecurityCertificateException with the same message.
                    throw new SecurityCertificateException("Unable to start server as Certificate is not found! Please generate and install the certificate using the Server Configuration-Wizard and try again");
                }
            }
            catch (IOException)
            {
                // The connection could not be established the first time.
                // Since the server might not be ready.
                this.Reconnect();
            }
            catch (Exception ex)
            {
                throw new SecurityCertificateException(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Validates the certificate chain.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="certificate">The certificate.</param>
        /// <param name="chain">The chain.</param>
        /// <param name="sslPolicyErrors">The SSL policy errors.</param>
        /// <returns>True if certificate can be validated successfully</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public bool ValidateCertificateChain(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            var cert2 = certificate as X509Certificate2;
            if (cert2 == null)
            {
                // Throwing from this callback aborts the handshake with an exception instead of a
                // false result.
                throw new ArgumentNullException("certificate");
            }

            // Validity window is compared against local time, so a wrong system clock rejects a
            // good certificate.
            if (!(cert2.NotBefore <= DateTime.Now && cert2.NotAfter >= DateTime.Now))
            {
                throw new System.IdentityModel.Tokens.SecurityTokenValidationException("Certificate is not valid!");
            }

            if (!cert2.Verify())
            {
                throw new System.IdentityModel.Tokens.SecurityTokenValidationException("Certificate is not valid!");
            }

            // The expected issuer is looked up in the Root store by the server certificate serial
            // number and added as an extra store so the chain can be built to it.
            var issuer = SecurityHelper.FetchCertificateBySerialNumber(StoreName.Root, CertificateManager.Instance.ServerCertificateSerialNumber);
            chain.ChainPolicy.ExtraStore.Add(issuer);

            // Accepts only if the chain builds and one of its elements has the same thumbprint as
            // that issuer; sslPolicyErrors is not consulted.
            return chain.Build(cert2) && chain.ChainElements.Cast<X509ChainElement>().Any(x => x.Certificate.Thumbprint == issuer.Thumbprint);
        }

        /// <summary>
        /// Executes the command line arguments in server.
        /// </summary>
        /// <param name="args">command line arguments passed by the client</param>
        /// <returns>True if exchange of data is successfull</returns>
        public bool ExecuteCommand(string[] args)
        {
            this.exchangesToSend.Add(new DataExchange
                                         {
                                             Type = DataExchange.ExchangeType.ExecuteCommand,
                                             Data = args
                                         });
            // Blocks with no timeout until the reading thread signals a reply; if the connection
            // drops first, this call never returns.
            this.syncEvent.WaitOne();
            // The cast fails if the last reply stored was of another type, for example when
            // another request's reply arrived first.
            return (bool)this.data;
        }

        /// <summary>
        /// Executes blocking command by triggering blocking command events.
        /// </summary>
        /// <param name="args">command line arguments passed by the client</param>
        /// <returns>True if blocking command is executed successfully</returns>
        public bool ExecuteBlockingCommand(string[] args)
        {
            this.exchangesToSend.Add(new DataExchange
                                         {
                                             Type = DataExchange.ExchangeType.ExecuteBlockingCommand,
                                             Data = args
                                         });
            this.syncEvent.WaitOne();
            return (bool)this.data;
        }

        /// <summary>
        /// Requests the command completion.
        /// </summary>
        /// <param name="args">command line arguments passed by the client</param>
        /// <returns>The completion of the command in string format</returns>
        public string RequestCompletion(string[] args)
        {
            this.exchangesToSend.Add(new DataExchange
                                         {
                                             Type = DataExchange.ExchangeType.RequestCompletion,
                                             Data = args
                                         });
            this.syncEvent.WaitOne();
            return (string)this.data;
        }

        /// <summary>
        /// Adds the exchange transfer.
        /// </summary>
        /// <param name="exchangeType">Type of exchange</param>
        /// <param name="data">The object that holds the exchange data</param>
        public void AddExchangeTransfer(DataExchange.ExchangeType exchangeType, object data)
        {
            this.exchangesToSend.Add(new DataExchange
                                         {
                                             Type = exchangeType,
                                             Data = data
                                         });
        }

        /// <summary>
        /// Writing loop for write exchange to server
        /// </summary>
        private void WritingLoop()
        {
            // Take blocks while the queue is empty, so a dropped connection is noticed only after
            // the next item is taken; a write failure ends this thread with an unhandled
            // exception.
            while (this.tcpClient.Connected)
            {
                var exchange = this.exchangesToSend.Take();
                DataExchange.Write(this.sslStream, exchange);
            }
        }

        /// <summary>
        /// Reading loop of the client for read any user inputs from server
        /// </summary>
        private void ReadingLoop()
        {
            // IO and dispose errors are swallowed and the loop tests Connected again, so a closed
            // stream ends the thread once the socket reports disconnected.
            while (this.tcpClient.Connected)
            {
                try
                {

                    DataExchange exchange = DataExchange.Read(this.sslStream);
                    this.ProcessExchange(exchange);

                }
                catch (Exception ex) when (ex is ObjectDisposedException
                                           || ex is IOException)
                {
                }
            }
        }

        /// <summary>
        /// Processing the DataExchange object to produce exchange action in client
        /// </summary>
        /// <param name="exchange">Exchange Object contains data exchange</param>
        private void ProcessExchange(DataExchange exchange)
        {
            switch (exchange.Type)
            {
                case DataExchange.ExchangeType.ReadLine:
                    // Server prompts are answered on the reading thread itself, so no other server
                    // message is read while the local reader waits for input.
                    this.exchangesToSend.Add(
                        new DataExchange { Type = DataExchange.ExchangeType.ReadLine, Data = this.reader.ReadLine() });
                    break;
                case DataExchange.ExchangeType.ReadPassword:
                    this.exchangesToSend.Add(
                        new DataExchange
                        {
                            Type = DataExchange.ExchangeType.ReadPassword,
                            Data = this.reader.ReadPassword()
                        });
                    break;
                case DataExchange.ExchangeType.ReadStrings:
                    this.exchangesToSend.Add(
                        new DataExchange
                        {
                            Type = DataExchange.ExchangeType.ReadStrings,
                            Data = this.reader.ReadStrings()
                        });
                    break;
                case DataExchange.ExchangeType.WriteColor:
                    // WriteColor payload is an object array of colour, format string and format
                    // arguments, in that order.
                    this.writer.WriteColor((string)((object[])exchange.Data)[0], (string)((object[])exchange.Data)[1], (object[])((object[])exchange.Data)[2]);
                    break;
                case DataExchange.ExchangeType.WriteColorLine:
                    this.writer.WriteColorLine((string)((object[])exchange.Data)[0], (string)((object[])exchange.Data)[1], (object[])((object[])exchange.Data)[2]);
                    break;
                case DataExchange.ExchangeType.ExecuteCommand:
                case DataExchange.ExchangeType.ExecuteBlockingCommand:
                case DataExchange.ExchangeType.RequestCompletion:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.ServerStatus:
                    // ServerStatus payload is an object array of the status value followed by a
                    // message string.
                    this.OnStateChanged?.Invoke((ServerStatus)((object[])exchange.Data)[0], (string)((object[])exchange.Data)[1]);
                    break;
                case DataExchange.ExchangeType.SetBusyExecuted:
                    this.OnSetBusyExecuted?.Invoke((TerminalUserRoles)exchange.Data);
                    break;
                case DataExchange.ExchangeType.LastAuthenticateUser:
                    this.data = exchange.Data;
                    // Stores the payload in data without signalling syncEvent, so no caller is
                    // woken; a caller waiting at that moment may read this value instead of its
                    // own reply.
                    AuthenticateCommandHandler.UpdateAuthenticationToken((AuthenticationInfo)exchange.Data);
                    break;
                case DataExchange.ExchangeType.GetPlatformServiceHubServerStartCount:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.GetApplicationLicenseData:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.GetSystemInstanceCountDetails:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.GetSessionInfo:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.GetAutoBackupDetails:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.GetAuthenticateUser:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                case DataExchange.ExchangeType.TriggerAuthenticateForClient:
                    this.data = exchange.Data;
                    // Also not signalled: this is a push from the server, and
                    // TriggerAuthenticateForClient does not wait for it.
                    AuthenticateCommandHandler.TriggerAuthenticate((string)this.data);
                    break;
                case DataExchange.ExchangeType.UpdateBackupInformation:
                    this.data = exchange.Data;
                    this.syncEvent.Set();
                    break;
                // Unknown exchange types are ignored without any reply, so a caller waiting on one
                // of them would block forever.
                default:
                    break;
            }
        }

        /// <summary>
        /// Connects to the server.
        /// </summary>
        /// <param name="server">The IP address of the server.</param>
        /// <param name="port">The port number.</param>
        /// <returns> True if the connection established successfully.</returns>
        private bool Connect(IPAddress server, int port)
        {
            int retryAttempts = 15;

            // Makes 15 attempts in total; after a successful connect the remaining attempts skip
            // the connect, so the loop just finishes, with a 1 second pause after each attempt
            // that does not throw.
            while (retryAttempts-- > 0)
            {
                if (!this.tcpClient.Connected)
                {
                    try
                    {
                        this.tcpClient.Connect(server, port);
                        Thread.Sleep(1000);
                    }
                    catch (SocketException ex)
                    {
                        // A refused connection is retried immediately with no delay, so when the
                        // server is absent the 15 attempts pass quickly.
                        Console.Write(ex.StackTrace);
                    }
                }
            }

            if (!this.tcpClient.Connected)
            {
                return false;
            }

            return true;
        }

        private void Reconnect()
        {
            // Closes the socket first, so the InternalConnect that follows runs Connect on a
            // closed TcpClient.
            this.CloseTcpConnection();
            if (this.autoReconnect)
            {
                this.InternalConnect();
            }
        }

        /// <summary>
        /// Perform Disposal of the DataExchangeClient
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs disposal of type IDisposable
        /// </summary>
        /// <param name="disposing">Boolean flag to check if is disposed from managed code</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // The queue is not disposed and the worker threads are not stopped here; they
                    // end only when the socket closes.
                    this.cancellationTokenSource?.Dispose();
                    this.syncEvent?.Dispose();
                    this.tcpClient?.Close();
                    this.sslStream?.Close();
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Checks the server status.
        /// </summary>
        internal void CheckServerStatus()
        {
            this.exchangesToSend.Add(new DataExchange
                                         {
                                             Type = DataExchange.ExchangeType.ServerStatus
                                         });
        }

        /// <summary>
        /// Gets the platform service hub server start count
        /// </summary>
        /// <returns>The server start count as a long</returns>
        public long GetPlatformServiceHubServerStartCount()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetPlatformServiceHubServerStartCount
            });
            this.syncEvent.WaitOne();
            return (long)this.data;
        }

        /// <summary>
        /// Gets the application license data.
        /// </summary>
        /// <returns>The application license info object</returns>
        public ApplicationLicenseData GetApplicationLicenseData()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetApplicationLicenseData
            });
            this.syncEvent.WaitOne();
            return (ApplicationLicenseData)this.data;
        }

        /// <summary>
        /// Gets the current capacity details of Supported taxonomy types. 
        /// </summary>
        /// <returns>List of <see cref="SystemInstanceCountDetails"/>s </returns>
        public List<SystemInstanceCountDetails> GetSystemInstanceCountDetails()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetSystemInstanceCountDetails,
            });
            this.syncEvent.WaitOne();
            return (List<SystemInstanceCountDetails>) this.data;
        }

        /// <summary>
        /// Get the AutoBackup details.
        /// </summary>
        /// <returns>AutoBackupDetails object</returns>
        public AutoBackupDetails GetAutoBackupDetails()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetAutoBackupDetails
            });
            this.syncEvent.WaitOne();
            return (AutoBackupDetails)this.data;
        }

        /// <summary>
        /// Updates backup schedule.
        /// </summary>
        /// <param name="scheduleWrapper">BackupScheduleWrapper instance which contains schedule info</param>
        /// <param name="peSystemWrapper">PeSystemWrapper instance which contains PE system info</param>
        /// <param name="isNew">Is a new Auto Backup System</param>
        /// <returns>If apply is done</returns>
        public string UpdateBackupSchedule(BackupScheduleWrapper scheduleWrapper, PeSystemWrapper peSystemWrapper, bool isNew)
        {
            var updateBackup = new UpdateBackupScheduleWrapper
            {
                BackupScheduleWrapper = scheduleWrapper,
                PeSystemWrapper = peSystemWrapper,
                IsNew = isNew
            };

            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.UpdateBackupInformation,
                Data = updateBackup
            });
            this.syncEvent.WaitOne();
            return (string)this.data;
        }

        /// <summary>
        /// Gets the client session information.
        /// </summary>
        /// <returns>The client information</returns>
        public List<ClientSessionInfo> GetClientSessionInfo()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetSessionInfo
            });
            this.syncEvent.WaitOne();
            return (List<ClientSessionInfo>)this.data;
        }

        /// <summary>
        /// Gets the maintenance user.
        /// </summary>
        /// <returns>The maintenance user.</returns>
        public TerminalUserRoles GetMaintenanceUser()
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.GetAuthenticateUser
            });
            this.syncEvent.WaitOne();
            return (TerminalUserRoles)this.data;
        }

        /// <summary>
        /// Triggers the authenticate for client.
        /// </summary>
        /// <param name="status">Authentication trigger status</param>
        public void TriggerAuthenticateForClient(string status)
        {
            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.TriggerAuthenticateForClient,
                Data = status
            });
        }

        /// <summary>
        /// Send data exchange to server with key as "UserInfoVisibilityState" 
        /// and data as targetName and isVisible flag value.
        /// </summary>
        /// <param name="targetName">Target name which display user info panel</param>
        /// <param name="isVisible">If user info control is visible then true otherwise false</param>
        public void SetUserInfoState(string targetName, bool isVisible)
        {
            // Sent as "key,target,flag" text; a comma inside targetName would add an extra field
            // for the server to split.
            string data = $"{VisibilityStateKey},{targetName},{isVisible}";

            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.DataExchangeTransfer,
                Data = data
            });
        }

        /// <summary>
        /// Sends data exchange to server with key as "Maintenance" and data as targetName and isVisible flag value.
        /// </summary>
        /// <param name="targetName">Target name which display user info panel</param>
        /// <param name="isVisible">If user info control is visible then true otherwise false</param>
        public void SetMaintenanceModeState(string targetName, bool isVisible)
        {
            string data = $"{MaintenanceStateKey},{targetName},{isVisible}";

            this.exchangesToSend.Add(new DataExchange
            {
                Type = DataExchange.ExchangeType.DataExchangeTransfer,
                Data = data
            });
        }
    }
}
