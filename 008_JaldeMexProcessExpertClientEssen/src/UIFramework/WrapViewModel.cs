namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Windows.Input;
    using System.Windows.Media;
    using ProcessExpert.ExceptionHandler;
    using ProcessExpert.Branding;
    using ProcessExpert.ClientEssentials.Exceptions;
    using ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
    using ProcessExpert.CommonResources.Resources;
    using ProcessExpert.FoundationUtils;
    using ProcessExpert.ServiceCommunication;
    using ProcessExpert.VmEssentials;
    using ProcessExpert.VmEssentials.Info;
    using Constants = JaldeMex.ProcessExpert.VmEssentials.Constants;

    /// <summary>
    /// Base view model for all Wrap view models
    /// </summary>
    public class WrapViewModel : ViewModelBase
    {
        #region Constants

        /// <summary>
        /// Small timeout (in milliseconds)
        /// </summary>
        private const int DefaultTimeout = 1000;

        /// <summary>
        /// Small timeout for operations (in seconds).
        /// </summary>
        private const int SmallOperation = 5;

        #endregion

        #region Members

        /// <summary>
        /// Owner tree item view model
        /// </summary>
        private JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels.InnerContentContainerTreeItemViewModel ownerViewModel;

        /// <summary>
        /// Wrap container view model
        /// </summary>
        private WrapContainerViewModel containerViewModel;

        /// <summary>
        /// WrapVmConnectionLostViewModel
        /// </summary>
        private WrapVmConnectionLostViewModel connectionLostViewModel;

        /// <summary>
        /// Error dialog icon
        /// </summary>
        private string errorDialogIcon;

        /// <summary>
        /// Error dialog title
        /// </summary>
        private string errorDialogTitle;

        /// <summary>
        /// Flag to prevent creation of multiple instances of connection lost dialog.
        /// </summary>
        private bool connectionLostDialogInDisplay;

        /// <summary>
        /// Kept as assigned by the WrapInfo setter, so for a tool identity on "localhost" the
        /// address has already been replaced by the last connected server.
        /// </summary>
        private WrapInfo wrapInfo;

        /// <summary>
        /// Address of the last connected server
        /// </summary>
        private string server;

        #endregion

        #region Properties

        [RaisePropertyChanged]
        public string ToolSlotIdentity { get; set; }

        [RaisePropertyChanged]
        public bool Refresh { get; set; }

        /// <summary>
        /// Gets or sets the serial number of the active root certificate on the server.
        /// </summary>
        [RaisePropertyChanged]
        public string ActiveRootSerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the subject name of the client entity certificate.
        /// </summary>
        [RaisePropertyChanged]
        public string EntitySubjectName { get; set; }

        /// <summary>
        /// Gets or sets the product name of the client entity certificate.
        /// </summary>
        [RaisePropertyChanged]
        public string EntityProductName { get; set; }

        /// <summary>
        /// Gets or sets the image size
        /// <para>
        /// This will always be Stretch.None by default for WrapViewModels. Gadget zoom functionality will be overridden when this setting value is
        /// <see cref="Stretch.None"/>
        /// </para>
        /// </summary>
        [RaisePropertyChanged]
        public Stretch Stretch { get; set; }

        /// <summary>
        /// Gets or sets the mapping between a command and its execution callback
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed. Ok to suppress")]
        [RaisePropertyChanged]
        public Dictionary<Key, ModifierKeys[]> FilteredKeys { get; set; }
        /// <summary>
        /// Gets a value indicating whether Wrap close is requested due to VM connection lost.
        /// </summary>
        public bool CloseWrapOnVmConnectionLost { get; private set; }

        /// <summary>
        /// Gets or sets an Action to display WrapVmConnectionLostViewModelDisplay Dialog.
        /// </summary>
        public Action<WrapVmConnectionLostViewModel> ShowConnectionLostDialog { get; set; }

        /// <summary>
        ///   Gets or sets container ITem View Model
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels.InnerContentContainerTreeItemViewModel OwnerViewModel
        {
            get
            {
                return this.ownerViewModel;
            }

            set
            {
                this.ownerViewModel = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="WrapViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="frame">
        /// The view frame.
        /// </param>
        public WrapViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
            this.InitializeCertificateInformation();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrapViewModel"/> class.
        /// </summary>
        /// <param name="frame">
        /// The view frame.
        /// </param>
        public WrapViewModel(IViewFrame frame)
            : base(frame)
        {
            this.InitializeCertificateInformation();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrapViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The identifier.
        /// </param>
        public WrapViewModel(object model)
            : base(model)
        {
            this.InitializeCertificateInformation();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WrapViewModel"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="frame">
        /// The view frame.
        /// </param>
        /// <param name="container">
        /// The container model.
        /// </param>
        public WrapViewModel(object model, IViewFrame frame, WrapContainerViewModel container)
            : base(model, frame)
        {
            this.containerViewModel = container;
            this.InitializeCertificateInformation();
        }
        #endregion

        /// <summary>
        /// Gets or sets the Wrap Info
        /// </summary>
        public WrapInfo WrapInfo
        {
            get
            {
                return wrapInfo;
            }

            set
            {
                WrapInfo info = value;
                // The machine part of ToolSlotIdentity decides whether the address is rewritten,
                // so ToolSlotIdentity must be set before WrapInfo, and a null result here throws
                // on the Equals call below.
                string machineName = Constants.MachineFromToolIdentity(ToolSlotIdentity);
                // The server address is looked up once per instance and reused, so a later change
                // of the host's last connected server is not picked up.
                if (string.IsNullOrEmpty(this.server))
                {
                    string lastConnectedServer = ClientContext.Instance.Host.LastConnectedServer;
                    this.server = Constants.ServerAddress(lastConnectedServer);
                }

                if (machineName.Equals("localhost", StringComparison.OrdinalIgnoreCase))
                {
                    // The address is written into the object the caller passed in, so the caller's
                    // WrapInfo is changed as well.
                    info.Address = this.server;
                }

                this.wrapInfo = info;
                this.RaiseViewModelPropertyChanged("WrapInfo");
            }
        }

        /// <summary>
        /// Initialize the certificate information
        /// </summary>
        private void InitializeCertificateInformation()
        {
            // Certificate values are read once at construction; changes in the client context
            // afterwards are not seen by this instance.
            this.ActiveRootSerialNumber = ClientContext.Instance.ServerActiveRootSerialNumber;
            this.EntitySubjectName = ClientContext.Instance.Host.Configuration.GetParameterValue("security", "certificateSubjectName");
            this.EntityProductName = BrandingResourceMapper.DefaultProductName;
        }

        /// <summary>
        /// Check the VM port is connected.
        /// What this does is that it does not wait until the connection acquires a message to the VM in Wrap View models.
        /// This prevents the application from crashing during Wrap closure (in transit) with socket exception.
        /// </summary>
        /// <returns>
        /// Success or failure of port connection.
        /// </returns>
        /// <param name="wrapContainer">The wrap container View model</param>
        /// <param name="title">Title of the error dialog</param>
        /// <param name="icon">error dialog icon</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Supression is OK here")]
        public bool CheckPortConnected(WrapContainerViewModel wrapContainer, string title, string icon)
        {
            // The title and icon are kept because VBoxConnectionFailedHandler reuses the title for
            // the connection lost dialog, so a lost connection reported before this method has run
            // uses a null title.
            this.errorDialogTitle = title;
            this.errorDialogIcon = icon;

            bool result = false;
            // A port of zero is taken as "no port to check" and counts as connected without
            // opening a socket.
            if (this.WrapInfo.Port == 0)
            {
                return true;
            }

            TcpClient tcpClient = new TcpClient();
            WaitHandle waitHandler = null;
            SslStream sslStream = null;

            try
            {
                // Connecting asynchronously and waiting on the handle bounds the attempt to
                // SmallOperation seconds (5) instead of the socket's own connect timeout.
                IAsyncResult connectResult = tcpClient.BeginConnect(this.WrapInfo.Address, this.WrapInfo.Port, null, null);
                waitHandler = connectResult.AsyncWaitHandle;
                if (connectResult.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(SmallOperation), false))
                {
                    // Set before EndConnect and the TLS handshake; if either throws a socket or
                    // null reference error, the catch sets it back to false.
                    result = true;
                    tcpClient.EndConnect(connectResult);

                    // The stream is opened with leaveInnerStreamOpen false, so closing the SSL
                    // stream also closes the TCP stream.
                    sslStream = new SslStream(tcpClient.GetStream(), false, this.ValidateServerCertificate, null);

                    // A failed handshake or missing client certificate comes out of here as
                    // ClientEntityCertificateNotFoundException, which the first catch handles.
                    this.ValidateClientCertificate(sslStream);

                    sslStream.Close();
                    tcpClient.Close();
                }
                else
                {
                    // Port was not reached so close the SSL session
                    tcpClient.Close();

                    // To make sure the event is reset.
                    tcpClient.EndConnect(connectResult);
                }
            }
            catch (ClientEntityCertificateNotFoundException)
            {
                tcpClient.Close();

                if (sslStream != null)
                {
                    sslStream.Close();
                }

                this.CloseRefinementFrame(wrapContainer);

                // The frame is closed before rethrowing, so callers get the exception only after
                // the wrap is already torn down.
                throw;
            }
            catch (Exception exception)
            {
                // Only connection failures are turned into a blocking message and a false result;
                // every other exception type propagates unchanged.
                if (exception is NullReferenceException || exception is SocketException)
                {
                    tcpClient.Close();

                    if (sslStream != null)
                    {
                        sslStream.Close();
                    }

                    // The port could not be reached so close the frame
                    this.CloseRefinementFrame(wrapContainer);
                    // The failure text is formatted with the port number, for example port 5900 is
                    // put into the message's {0}.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.Frame, string.Format(CultureInfo.InvariantCulture, TextResources.PesVmConnectionFailure, this.WrapInfo.Port), this.errorDialogTitle, this.errorDialogIcon);
                    result = false;
                }
                else
                {
                    throw;
                }
            }
            finally
            {
                // The wait handle from BeginConnect is closed on every path, including rethrows.
                if (waitHandler != null)
                {
                    waitHandler.Close();
                }
            }

            // On success the TCP client and SSL stream are closed after the handshake; this method
            // returns only whether the connection and handshake got through.
            return result;
        }

        /// <summary>
        /// Tears down the wrap after a failed connection; does nothing when no container is given,
        /// so the frame stays open in that case.
        /// </summary>
        private void CloseRefinementFrame(WrapContainerViewModel wrapContainer)
        {
            if (wrapContainer != null)
            {
                // Terminate the PS component
                wrapContainer.Terminate();

                if (this.OwnerViewModel != null)
                {
                    // Clears the owner's busy and opening flags so the tree item is not left stuck
                    // in a busy state after the forced close.
                    this.OwnerViewModel.IsWrapEditorOpenInProgress = false;
                    this.OwnerViewModel.IsBusy = false;
                }

                ((WorkFrame)this.Frame).Close();
            }
        }

        /// <summary>
        /// Validates the certificate presented by the server against the active root certificate.
        /// </summary>
        /// <returns>true/false</returns>
        /// <param name="sender">The sender.</param>
        /// <param name="certificate">The server certificate.</param>
        /// <param name="chain">The certificate chain.</param>
        /// <param name="sslPolicyErrors">The SSL policy errors.</param>
        public bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            // The policy errors from the SSL stream are not used; acceptance depends only on the
            // chain matching the server's active root serial number.
            return SslStreamHelper.ValidateCertificate(certificate, chain, this.ActiveRootSerialNumber);
        }

        /// <summary>
        /// Validate the client used for authentication.
        /// </summary>
        /// <param name="sslStream"> ssl Stream</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        private void ValidateClientCertificate(SslStream sslStream)
        {
            try
            {
                // The client certificate is the one in the current user's personal store whose
                // serial number belongs to the configured subject under the active root.
                string entitySerialNumber = SecurityHelper.GetEntityCertificateSerialNumber(this.EntitySubjectName, this.ActiveRootSerialNumber);
                X509CertificateCollection certs = new X509CertificateCollection();
                var cert = SecurityHelper.FetchValidCertificateBySerialNumber(StoreName.My, entitySerialNumber);

                if (cert != null)
                {
                    certs.Add(cert);
                    // The host name checked during the handshake is the product name and the
                    // subject name joined by one space.
                    var expectedHost = BrandingResourceMapper.DefaultProductName + " " + this.EntitySubjectName;

                    SslStreamHelper.AuthenticateAsClient(sslStream, expectedHost, cert);
                }
                else
                {
                    // client entity certificate does not have a valid certificate chain
                    throw new ClientEntityCertificateNotFoundException(TextResources.PesVmEntityCertificateNotFoundMessage, ExceptionSeverity.Severe);
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the not-found case thrown just above, is rewrapped with
                // only its message, so the caller sees one exception type but loses the original
                // type and stack.
                throw new ClientEntityCertificateNotFoundException(exception.Message, ExceptionSeverity.Severe);
            }
        }

        /// <summary>
        /// Shows at most one connection lost dialog; it stays suppressed while one is on screen,
        /// after the user has chosen to close the wrap, or when the server was stopped on purpose.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void VBoxConnectionFailedHandler(bool serverStopped = false)
        {
            if ((this.connectionLostDialogInDisplay) || this.CloseWrapOnVmConnectionLost || serverStopped)
            {
                return;
            }

            var title = string.Format(CultureInfo.CurrentUICulture, "{0}", this.errorDialogTitle);
            // The dialog is parented to the owner tree item's frame when there is one, otherwise
            // to this wrap's own frame.
            var parent = this.OwnerViewModel != null ? this.OwnerViewModel.Frame : this.Frame;
            this.connectionLostViewModel = new WrapVmConnectionLostViewModel(title, null, parent);

            this.connectionLostViewModel.IconResourceKey = this.Frame.IconResourceKey;

            var errorMessage = TextResources.PesVmConnectionInterruptMessage;

            if (this.containerViewModel != null)
            {
                // A container can give its own message; it is still formatted with the port, so it
                // may use {0} for it.
                errorMessage = this.containerViewModel.ErrorMessageForVmConnectionLostDialog();
            }

            this.connectionLostViewModel.ErrorMessage = string.Format(CultureInfo.CurrentUICulture, errorMessage, this.WrapInfo.Port);
            if (this.ShowConnectionLostDialog != null)
            {
                // The flag is set only when a display action exists; without one no dialog is
                // shown and the next failure tries again.
                this.connectionLostDialogInDisplay = true;
                this.ShowConnectionLostDialog.Invoke(this.connectionLostViewModel);
            }
        }

        /// <summary>
        /// For instance, if user chooses to close the Wrap or refinement window.
        /// This is required because a failed wrap in subsequent open requests will reset VM dispatcher like a fresh wrap open. When this happens, wrap will not display connection lost dialog until VM dispatcher timeout.
        /// A failed wrap with VM dispatcher in Relaunch retry mode when wrap closure is requested will prevent wrap from closing (wrap remains in busy state) until VM dispatcher gives up (by default 1 min)/VM connection is regained. Hence wrap forceful close is made possible here.
        /// </summary>
        public void OnConnectionLostDialogResult()
        {
            // Marks the wrap as closing because of the lost connection, which also blocks further
            // connection lost dialogs until a reconnection succeeds.
            this.CloseWrapOnVmConnectionLost = true;
            this.connectionLostDialogInDisplay = false;
            if (this.containerViewModel != null)
            {
                this.containerViewModel.OnVmDisconnection();
            }
        }

        /// <summary>
        /// For instance after successful provisioning, reconnection has succeeded
        /// </summary>
        public void VBoxConnectionSuccessHandler()
        {
            // Clears both flags so a later drop of the connection shows the dialog again.
            this.CloseWrapOnVmConnectionLost = false;
            this.connectionLostDialogInDisplay = false;
        }
    }
}
