/*
 * Starts the engineering client. On startup it builds a client host with a log-on service, wires
 * up the host's license and log-on events, and then pre-initializes and initializes the host for
 * the Windows user. A failed log-on or a missing license ends the application with code 1, but
 * only while no main window exists. Once the main window exists, closing it ends the application
 * with code 0. In both cases the host is shut down before the application.
 */
using System;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.EngineeringClient
{
    /// <summary>
    /// The engineering client: connects to the server of its config file, logs the Windows user on
    /// and opens the shell's main window with the work areas of the client's extension providers.
    /// </summary>
    public partial class App : IMainViewFrameFactory
    {
        private ClientHost host;

        public IMainViewFrame CreateMainViewFrame()
        {
            return new MainWindow();
        }

        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            this.host = new ClientHost { ExecutionDomain = ClientType.ProcessExpertClient };
            var logonService = new ClientLogonService(this.host);
            this.host.LogonService = logonService;
            this.host.LicenseValidationFailed += message => MessageBox.Show(message, "EngineeringClient", MessageBoxButton.OK, MessageBoxImage.Error);
            // A log-on failure that happens after the main window exists leaves the application
            // running.
            this.host.LoginFailed += (s, a) =>
            {
                if (this.MainWindow == null)
                {
                    this.End(1);
                }
            };
            // The Closed subscription below needs MainWindow to be set by the time the UI manager
            // has been initialized; otherwise it throws.
            this.host.LoginSucceeded += (s, a) =>
            {
                this.host.UiManager.Initialize();
                this.MainWindow.Closed += (w, c) => this.End(0);
                logonService.OnLoggedOn(a);
                this.host.PostInitialize();
            };

            try
            {
                // The handlers are wired above before this call, so events raised during
                // initialization are seen. Only a missing license is caught here; any other
                // exception leaves the method.
                this.host.PreInitialize(this);
                this.host.Initialize(Environment.UserName, Environment.UserName);
            }
            catch (ValidLicenseNotFoundException)
            {
                this.End(1);
            }
        }

        /// <summary>
        /// Shuts the host down before the application exits with the given code.
        /// </summary>
        private void End(int exitCode)
        {
            this.host.Shutdown();
            this.Shutdown(exitCode);
        }
    }
}
