/*
 * Code-behind for the main dashboard window. It wires a terminal control either to an in-process
 * shell and server handler or to a data exchange handler, and keeps the tray icon, menus and
 * command state in step with logon and server status. Setup runs in two steps:
 * WindowSourceInitialized handles logon and hides the window to the tray, then WindowLoaded binds
 * Shell and Handler to the Terminal, reads the configuration file and command line, and registers
 * the terminal delegates. Terminal commands and completions flow through TerminalCommandEntered
 * and TerminalCompletionRequested, and PostExecute restores the busy and maintenance state
 * afterwards. Closing goes through WindowClosing and HandleServerStop, which may ask for
 * confirmation, stop the server on a background task and then end the process.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Dashboard.Authentication;
using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;
using JaldeMex.ProcessExpert.Dashboard.Commands;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.Dashboard.Resources;
using JaldeMex.ProcessExpert.Dashboard.Services;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.Utilities.TokenSecurity;
using Control = System.Windows.Forms.Control;
using Image = System.Drawing.Image;
using MessageBox = System.Windows.MessageBox;
using Process = System.Diagnostics.Process;
using Rectangle = System.Drawing.Rectangle;
using Task = System.Threading.Tasks.Task;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

/// <summary>
/// Contains classes specifically related to the Dashboard user interface
/// </summary>
namespace JaldeMex.ProcessExpert.Dashboard
{
    public partial class MainWindow : INotifyPropertyChanged, IDisposable
    {
        private WindowState _storedWindowState;                                        // State of window when last minimized/restored
        /// <summary>
        /// Receives log messages on the dashboardPort configured in the nlog section and writes
        /// them to Terminal. It is created only by ConfigureLogReceiver, so it stays null unless
        /// that method ran.
        /// </summary>
        private NLogReceiver logReceiver;
        /// <summary>
        /// Second receiver, bound to the udpPort variable. It is released with logReceiver in
        /// Dispose(true), but the shutdown paths call Close only on logReceiver.
        /// </summary>
        private NLogReceiver logReceiverRemote;
        /// <summary>
        /// Set in WindowLoaded from the command-line path or the default file, then handed to
        /// UiCommands. CheckCache builds its own instance instead of using this one.
        /// </summary>
        private ConfigurationFile configurationFile;
        /// <summary>
        /// Holds the modal dialog opened by UpdateLogOffProgress(true), so a later call with false
        /// can close it. It is null while no dialog is open.
        /// </summary>
        private LogOffProgressDialog logOffProgress;
        private bool _disposed;                                                         // Indicates whether disposal of resources already occurred
        /// <summary>
        /// Backing field for the lazily created UiCommands property.
        /// </summary>
        private UiCommands _uiCommands;
        /// <summary>
        /// Set by WindowClosing before HandleServerStop runs. The background stop task reads it to
        /// decide whether to tear down and kill the process after stopping. It is cleared when the
        /// user declines or the server is still starting.
        /// </summary>
        private bool _canCloseWindow;
        
        /// <summary>
        /// System.Windows.Interop Proc restores a standard window to its full size.
        /// </summary>
        private const int SWRESTORE = 9;

        /// <summary>
        /// System.WIndows.Interop Proc Activates the window and displays it in its current size and position.
        /// </summary>
        private const int SWSHOW = 5;
        
        /// <summary>
        /// Gets a value indicating whether Kernel code [StartServer] is being processed and Server is initialized in progress.
        /// </summary>
        public bool IsServerStarting
        {
            get;
            // Set only by OnServerStateChanged, which raises PropertyChanged for it by hand.
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether Kernel code [StartServer] is finished for initializing Server.
        /// </summary>
        public bool IsServerStarted
        {
            get;
            private set;
        }

        [RaisePropertyChanged]
        public bool IsMaintenanceMode { get; set; }    // Maintenance Only Mode

        [RaisePropertyChanged]
        public string NotifyIconToolTip { get; set; }  // NotifyIcon tooltip

        /// <summary>
        /// Gets or sets a value indicating whether Server is started through DataExchange.
        /// </summary>
        public bool IsServiceRunning { get; set; }
        
        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem DeleteDatabaseMenuItem
        {
            get
            {
                // Looks up items by x:Name among the top-level menu items each time the property
                // is read, so it yields null if either menu is absent.
                var toolMenu = MainMenu.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "ToolsMenu");
                return toolMenu?.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "DeleteDatabaseMenuItem");
            }
        }

        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem DeleteDatabaseTrayMenuItem
        {
            get
            {
                // Same search, but in the tray's SysTrayMenu resource. FindResource throws if that
                // resource key cannot be found.
                var toolMenu = ((ContextMenu)FindResource("SysTrayMenu")).Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "ToolsMenu");
                return toolMenu?.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "DeleteDatabaseMenuItem");
            }
        }

        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem AdvanceConfigure
        {
            get
            {
                // Searches SettingsMenu rather than ToolsMenu.
                var toolMenu = MainMenu.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "SettingsMenu");
                return toolMenu?.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "AdvanceConfigure");
            }
        }

        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem AdvanceConfigureTrayMenuItem
        {
            get
            {
                // Unlike the other tray lookups, this matches AdvanceConfigure as a top-level tray
                // item rather than inside ToolsMenu.
                var toolMenu = ((ContextMenu)FindResource("SysTrayMenu")).Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "AdvanceConfigure");
                return toolMenu;
            }
        }

        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem PreMigration
        {
            get
            {
                var toolMenu = MainMenu.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "ToolsMenu");
                return toolMenu?.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "PreMigration");
            }
        }

        /// <summary>
        /// Gets the settings menu item with its corresponding name.
        /// </summary>
        public MenuItem PreMigrationTrayMenuItem
        {
            get
            {
                var toolMenu = ((ContextMenu)FindResource("SysTrayMenu")).Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "ToolsMenu");
                return toolMenu?.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "PreMigration");
            }
        }

        /// <summary>
        /// Raised through OnPropertyChanged. The window is its own DataContext, so its bindings
        /// listen here.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Created on first read and then cached in _uiCommands.
        /// </summary>
        public UiCommands UiCommands => _uiCommands ?? (_uiCommands = new UiCommands());

        [RaisePropertyChanged]
        public bool EnableCommands { get; set; }               // Indicates whether Stop can be invoked

        [RaisePropertyChanged]
        public bool EnableSysTray { get; set; }                // Indicates whether SysTray is enabled

        [RaisePropertyChanged]
        public string ServerStatusTooltip { get; set; }        // Indicates Server status messages

        /// <summary>
        /// Gets the show dashboard command.
        /// </summary>
        public ICommand ShowDashboardCommand => new RelayCommand(
            () =>
            {
                Show();
                // Restores the state that OnStateChanged recorded before the window was minimized
                // and hidden.
                WindowState = _storedWindowState;
            });

        /// <summary>
        /// Gets the exit application command.
        /// </summary>
        public ICommand ExitApplicationCommand => new RelayCommand(
            () =>
            {
                // Close raises WindowClosing, which may cancel the close or end the process.
                Close();
            });

        public MainWindow()
        {
            InitializeComponent();
            // Binding the window to itself lets the XAML bind to these properties and commands.
            DataContext = this;
        }

        private void OnStateChanged(object sender, EventArgs args)
        {
            // Minimizing hides the window so it lives only in the tray. Other states are recorded
            // so ShowDashboardCommand can restore them.
            if (WindowState == WindowState.Minimized)
            {
                Hide();
            }
            else
            {
                _storedWindowState = WindowState;
            }
        }

        ~MainWindow()
        {
            // On the finalizer path only the disposed flag is set; the log receivers are not
            // touched.
            Dispose(false);
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Rebinds the logon status view and both tray logon/logoff items to a fresh
        /// LogOnStatusViewModel, then sets command and menu enablement from the logged-in user. A
        /// user gets commands only if its Actions contain "Server". With no user, commands are off
        /// and the terminal's maintenance mode is reset.
        /// </summary>
        public void UpdateControls(ILogonService service)
        {
            var viewModel = new LogOnStatusViewModel(service);
            LogOnStatus.DataContext = viewModel;
            
            var contextMenu = (ContextMenu)FindResource("SysTrayMenu");
            // Requires SysTrayLogOnMenu and SysTrayLogOffMenu to be top-level tray items;
            // otherwise FirstOrDefault yields null and the assignment throws.
            contextMenu.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "SysTrayLogOnMenu").DataContext = viewModel;
            contextMenu.Items.OfType<MenuItem>().FirstOrDefault(a => a.Name == "SysTrayLogOffMenu").DataContext = viewModel;

            _uiCommands.SetLoggedInUser(service.LoggedInUser);

            if (service.LoggedInUser != null)
            {
                EnableCommands = service.LoggedInUser.Actions.Contains("Server");
                Terminal.EnableCommands = EnableCommands;
            }
            else
            {
                EnableCommands = false;
                Terminal.EnableCommands = EnableCommands;
                Terminal.ResetMaintenanceMode();
            }

            // Database deletion and advanced configuration stay enabled only while the terminal is
            // in maintenance mode.
            DeleteDatabaseMenuItem.IsEnabled = Terminal.MaintenanceMode;
            DeleteDatabaseTrayMenuItem.IsEnabled = Terminal.MaintenanceMode;
            AdvanceConfigure.IsEnabled = Terminal.MaintenanceMode;
            AdvanceConfigureTrayMenuItem.IsEnabled = Terminal.MaintenanceMode;
            // Raised explicitly so bindings refresh after the change above.
            OnPropertyChanged("EnableCommands");
        }

        public static void ShowLogOffError(string userName)
        {
            // Formats the user name into the logout-failed text with invariant culture and shows
            // it as an information box.
            MessageBox.Show(
                string.Format(CultureInfo.InvariantCulture, TextResources.AuthenticationServerLogoutFailed, userName),
                TextResources.AuthenticationLogoutTitle, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
        }

        public void UpdateLogOffProgress(bool showProgress)
        {
            if (showProgress)
            {
                logOffProgress = new LogOffProgressDialog { Owner = this };
                // ShowDialog blocks until the dialog closes, so a call with true returns only
                // after something else, such as a later call with false, closes it.
                logOffProgress.ShowDialog();
            }
            else
            {
                // A call with false while no dialog is open does nothing.
                if (logOffProgress != null)
                {
                    logOffProgress.Close();
                    logOffProgress = null;
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">
        /// Name of the property whose value has changed.
        /// </param>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Event to indicate that Server is transitioning between states
        /// </summary>
        /// <param name="serverStatus">
        /// Server state
        /// </param>
        /// <param name="message">
        /// Message Verbose
        /// </param>
        private void OnServerStateChanged(ServerStatus serverStatus, string message)
        {
            // Subscribed to Handler.OnStateChanged or assigned to
            // DataExchangeHandler.ServerStateChanged in WindowLoaded. Both flags are recomputed
            // from the status, so any state other than Starting or Started clears both.
            IsServerStarting = (serverStatus == ServerStatus.Starting);
            IsServerStarted = (serverStatus == ServerStatus.Started);

            // Update user session info when Server is started
            if (serverStatus == ServerStatus.Started)
            {
                // On Started, the current user is pushed to the data exchange side.
                ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
                {
                    DataExchangeHandler.SetLoggedInUser(_uiCommands.LoggedInUser);
                });
            }

            // Change Icon Color
            if (serverStatus == ServerStatus.Started)
            {
                NotifyIcon.Icon = Messages.psx;
                NotifyIcon.ShowBalloonTip(Messages.EPESystemServer, Messages.SystemServerStarted, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Info);
            }
            else if (serverStatus == ServerStatus.Stopped)
            {
                // A Stopped status with a non-empty message is shown as an error with the red
                // icon. An empty message means a normal stop and uses the grey icon. A null
                // message also counts as non-empty here.
                if (message != string.Empty)
                {
                    NotifyIcon.Icon = Messages.psx_red;
                    NotifyIcon.ShowBalloonTip(Messages.EPESystemServer, message, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Error);
                }
                else
                {
                    NotifyIcon.Icon = Messages.psx_grey;
                    NotifyIcon.ShowBalloonTip(Messages.EPESystemServer, Messages.SystemServerStopped, Hardcodet.Wpf.TaskbarNotification.BalloonIcon.Info);
                }
            }

            // The enum name ends the tooltip; ServerStatus.Started, for example, renders as
            // "Started".
            NotifyIconToolTip = string.Format("EcoStruxure Process Expert - System Server {0}", serverStatus);

            // Raised after all updates, so bindings see the tooltip and both flags together.
            OnPropertyChanged("NotifyIconToolTip");
            OnPropertyChanged("IsServerStarting");
            OnPropertyChanged("IsServerStarted");
        }

        /// <summary>
        /// Releases all resources used by this instance.
        /// </summary>
        /// <param name="disposing">
        /// Indicates whether resources are being disposed after finalization was deferred.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Standard dispose pattern. The receivers are released only when called from
            // Dispose(), not from the finalizer, and a second call does nothing.
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed objects
                    if (logReceiver != null)
                    {
                        logReceiver.Dispose();
                        logReceiver = null;
                    }

                    if (logReceiverRemote != null)
                    {
                        logReceiverRemote.Dispose();
                        logReceiverRemote = null;
                    }
                }

                // Flag that disposal occurred (Do not rely on _disposed for thread-safety)
                _disposed = true;
            }
        }

        /// <summary>
        /// Starts the data layer with the cache section's paths and stored credentials, then
        /// reports whether cache data exists. An InvalidOperationException while loading
        /// credentials or starting counts as cached (true), which leaves delete-database disabled.
        /// With at most two folders, every SCHEMA or GLOBAL folder must exist and hold a file with
        /// CACHE.DAT in its name. Otherwise the result is whether any folder is listed: zero
        /// folders gives false, three gives true without any file check.
        /// </summary>
        private static bool CheckCache()
        {
            var configurationFile = new ConfigurationFile();
            var dbPath = configurationFile.GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, "db");
            var installationPath = configurationFile.GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, "install");
            // The secure flag is stored as an integer; any non-zero value means true.
            var isSecure = Convert.ToBoolean(configurationFile.GetParameterValueInt(BrandingResourceMapper.CacheConfigSection, "secure"));

            try
            {
                var credentials = CredentialsManagement.LoadCredentials(isSecure);

                JaldeMex.ProcessExpert.Data.Utilities.Startup(installationPath, dbPath, credentials.UserName, credentials.Password, true);
            }
            catch (InvalidOperationException)
            {
                return true;
            }

            try
            {
                // Validate cache files
                if (JaldeMex.ProcessExpert.Data.Utilities.AllFolders.Count <= 2)
                {
                    // Only folders whose path contains SCHEMA or GLOBAL are checked; the rest are
                    // ignored.
                    var cacheFolder = JaldeMex.ProcessExpert.Data.Utilities.AllFolders.Where(i => i.Contains("SCHEMA") || i.Contains("GLOBAL"));
                    foreach (var path in cacheFolder)
                    {
                        if (!Directory.Exists(path))
                        {
                            return false;
                        }

                        if (!Directory.GetFiles(path).Any(i => i.Contains("CACHE.DAT")))
                        {
                            return false;
                        }
                    }
                }

                return JaldeMex.ProcessExpert.Data.Utilities.AllFolders.Count != 0;
            }
            catch (DirectoryNotFoundException)
            {
                return false;
            }
        }

        #region Event Handlers

        /// <summary>
        /// WindowSourceInitialized
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            // Runs before WindowLoaded. The logon step depends on the service-run check: one
            // branch asks whether any client is already logged in, the other hides the tray icon
            // and shows the logon dialog before the window is hidden.
            AuthenticateCommandHandler.StartListening();

            ILogonService service = new ServerLogOnService(this);

            ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
            {
                service.IsAnyClientLoggedIn();
            });

            // Display dialog box prior to hiding the window.
            ExecuteCodeBasedOnServiceRun.ExecuteIfStopped(() =>
            {
                NotifyIcon.Visibility = Visibility.Collapsed;
                service.ShowLogonDialog();
            });

            // Whichever branch ran, controls are refreshed from the service and the window is
            // minimized and hidden, so the app starts in the tray.
            UpdateControls(service);
            WindowState = WindowState.Minimized;
            Hide();

            // Check if Notification icon is initialized or not before changing its Icon.
            if (NotifyIcon.Icon == null)
            {
                NotifyIcon.Icon = Messages.psx_grey;
                // Formats with an empty status, so the tooltip ends without a state name.
                NotifyIconToolTip = string.Format("EcoStruxure Process Expert - System Server {0}", string.Empty);
                OnPropertyChanged("NotifyIconToolTip");
            }

            // Shown again here, including after the logon branch collapsed it.
            NotifyIcon.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Binds Shell and Handler to the Terminal, then reads the command line. If a named
        /// configuration file does not exist, setup stops early: the error and usage are printed,
        /// and no delegates, commands or tray wiring are set. Otherwise it loads the configuration,
        /// sets up either data exchange or local log receivers, registers terminal delegates and
        /// menus, and subscribes to server state changes.
        /// </summary>
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {

            Shell.Reader = Terminal;
            Shell.Writer = Terminal;
            Handler.Writer = Terminal;

            var args = new Parameters(Environment.GetCommandLineArgs().Skip(1).ToList());
            if (args.Configuration != null)
            {
                if (!File.Exists(args.Configuration))
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "Could not find configuration file '{0}'", args.Configuration);
                    Shell.Writer.WriteColorLine("OrangeRed", message);
                    Shell.Writer.WriteColorLine("LightGray", Parameters.PrintUsage());
                    return;
                }
            }

            Title = string.Format(CultureInfo.CurrentCulture, HDCSResources.SystemServerWindowTitle, BrandingResourceMapper.ProductName);
           
            configurationFile = args.Configuration == null ? new ConfigurationFile() : new ConfigurationFile(args.Configuration);
            var servicePort = configurationFile.GetParameterValueInt("hosting", "servicePort", 0);

            // Start DataExchangeServer only when WCF Service is configured
            ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
            {
                DataExchangeHandler.InitializeDataExchange(Terminal, Terminal, servicePort);
                DataExchangeHandler.SetLoggedInUser(UiCommands.LoggedInUser);
                DataExchangeHandler.SetUserInfoState("localhost", false);
                DataExchangeHandler.SetMaintenanceModeState("localhost", false);
            });

            ExecuteCodeBasedOnServiceRun.ExecuteIfStopped(() =>
            {
                ConfigureLogReceiver(configurationFile);
            });

            // Terminal input is routed through these delegates. WindowClosing and the stop paths
            // null them again on shutdown.
            Terminal.DelegateRequestCompletion = TerminalCompletionRequested;
            Terminal.DelegateExecuteCommand = TerminalCommandEntered;
            Terminal.DelegateCompileCode = Shell.CompileCode;
            Terminal.DelegateExecuteCode = Shell.ExecuteCode;

            Terminal.DebugMode = false;
            Terminal.MaintenanceMode = false;

            // Starts with no elevated user: one branch logs off the shell's user, the other sets
            // the data exchange maintenance user to Operator, matching MaintenanceMode false
            // above.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                Shell.LogOffCurrentUser();
            }, () =>
            {
                DataExchangeHandler.SetMaintenanceUser(TerminalUserRoles.Operator);
            });

            Shell.LearnCommands();            
            PrintIntro();

            // Support for script file as "ServerConsole.exe Script"
            if (!string.IsNullOrEmpty(args.Script))
            {
                // The script runs one second later from a timer, after loading finishes.
                ExecuteScript(args.Script);
            }

            // Disable Delete Database Menu Item if DB has cached data
            DeleteDatabaseMenuItem.IsEnabled = !CheckCache();
            DeleteDatabaseTrayMenuItem.IsEnabled = !CheckCache();
            UiCommands.ConfigurationFile = configurationFile;
            UiCommands.Terminal = Terminal;
            UiCommands.HandleServerStop = HandleServerStop;
            // UiCommands receives callbacks to stop the server and to toggle the tray menu.
            _uiCommands.EnableSystemTray = EnableSystemTray;
            EnableSysTray = true;
            OnPropertyChanged("EnableSysTray");

            UiCommands.OwnerWindow = this;
            // From here on, menu enablement follows the terminal input window; see
            // InputWindowIsEnabledChanged.
            Terminal.InputWindow.IsEnabledChanged += InputWindowIsEnabledChanged;

            // State changes arrive either from the local Handler event or from the
            // DataExchangeHandler callback, and both end in OnServerStateChanged.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                Handler.OnStateChanged += OnServerStateChanged;
            }, () =>
            {
                DataExchangeHandler.ServerStateChanged = OnServerStateChanged;
            });

            ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
            {
                IsServiceRunning = true;
                OnPropertyChanged("IsServiceRunning");

                // Queries the server status right away instead of waiting for the next change.
                DataExchangeHandler.CheckServerStatus();
            });
        }

        /// <summary>
        /// Callback given to UiCommands to switch the tray menu on or off.
        /// </summary>
        private void EnableSystemTray(bool status)
        {
            EnableSysTray = status;
            OnPropertyChanged("EnableSysTray");
        }

        private void ConfigureLogReceiver(ConfigurationFile configurationFile)
        {
            // Ports come from the nlog variables udpPort and dashboardPort. int.Parse throws if
            // either value is missing or not a number.
            var messagePortServerConsole = int.Parse(configurationFile.GetAttributeValue("nlog/variable[@name='udpPort']", "value"), CultureInfo.InvariantCulture);
            var messagePortToolbox = int.Parse(configurationFile.GetAttributeValue("nlog/variable[@name='dashboardPort']", "value"), CultureInfo.InvariantCulture);

            // The dashboardPort feeds logReceiver and the udpPort feeds logReceiverRemote.
            logReceiver = new NLogReceiver(messagePortToolbox, Terminal, true);
            logReceiverRemote = new NLogReceiver(messagePortServerConsole, Terminal, false);
        }

        /// <summary>
        /// Event fires when Svmaintenance is opened/closed to disable/enable AdvanceConfigure and DeleteDatabase.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void InputWindowIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Advanced configuration, database deletion and the tray pre-migration item follow the
            // input window's enabled state. The main-menu pre-migration item is set to disabled
            // whatever that state is.
            AdvanceConfigure.IsEnabled = Terminal.InputWindow.IsEnabled;
            AdvanceConfigureTrayMenuItem.IsEnabled = Terminal.InputWindow.IsEnabled;
            DeleteDatabaseMenuItem.IsEnabled = Terminal.InputWindow.IsEnabled;
            DeleteDatabaseTrayMenuItem.IsEnabled = Terminal.InputWindow.IsEnabled;
            PreMigration.IsEnabled = false;
            PreMigrationTrayMenuItem.IsEnabled = Terminal.InputWindow.IsEnabled;
        }

        private void ExecuteScript(string scriptFilepath)
        {
            // A DispatcherTimer runs the script on the UI thread after one second, and the tick
            // handler stops the timer after its first run.
            var timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
            timer.Tick += (o, args) =>
            {
                var script = new Script();
                script.SetReaderWriter(Terminal, Terminal);
                script.Execute(new[] { scriptFilepath });

                ((DispatcherTimer)o).Stop();
            };
            timer.Start();
        }

        private void PrintIntro()
        {
            // Prints the welcome text in green with the window title filled in; WindowLoaded sets
            // the title before this call.
            Shell.Writer.WriteColorLine("#008200", JaldeMex.ProcessExpert.Dashboard.Resources.Messages.Welcome, Title);
        }

        private bool TerminalCommandEntered(string command, string[] args)
        {
            // Echoes the prompt and command, marks the terminal busy and runs the command.
            // Locally, the shell runs it with PostExecute as the completion callback. Otherwise,
            // names in DashboardCommands (matched case-insensitively after trimming) run through
            // UiCommands, and anything else goes to DataExchangeHandler with PostExecute attached
            // to SetBusyExecuted. Dashboard commands leave the result false.
            var returnValue = false;
            Terminal.EnsureNewLine();
            Terminal.WriteLine("{0}{1}", JaldeMex.ProcessExpert.Dashboard.Resources.Messages.Prompt, command);
            Terminal.Busy(true);

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                returnValue = Shell.Execute(args, () =>
                {
                    PostExecute(Shell.MaintenanceUser);
                }, false);
            }, () =>
            {
                var dashboardCommand =
                    DashboardCommands.Where(
                        a => a.Key.Equals(command.Trim(), StringComparison.OrdinalIgnoreCase));
                //if command is for Dashboard Window
                if (dashboardCommand.Any())
                {
                    DataExchangeHandler.GetMaintenanceUser();
                    _uiCommands.ExecuteDahboardCommand(dashboardCommand.First().Value);
                }
                else
                {
                    //Defect_13788, when toolbox excute command "Clear", terminal don't go to PostExecute function.
                    DataExchangeHandler.SetBusyExecuted += PostExecute;
                    // PostExecute removes itself from SetBusyExecuted after running, so each
                    // forwarded command adds exactly one subscription.
                    returnValue = DataExchangeHandler.ExecuteCommand(args);
                }
            });

            return returnValue;
        }

        private void PostExecute(TerminalUserRoles role)
        {
            // Any role other than Operator puts the terminal into maintenance mode: Operator
            // yields false, every other role yields true. IsMaintenanceMode mirrors the result.
            Terminal.MaintenanceMode = (role != TerminalUserRoles.Operator);
            Terminal.Busy(false);
            if (Terminal.MaintenanceMode)
            {
                IsMaintenanceMode = true;
                OnPropertyChanged("IsMaintenanceMode");
            }
            else
            {
                IsMaintenanceMode = false;
                OnPropertyChanged("IsMaintenanceMode");
            }

            // Need to unsubscribe the event in order to avoid Terminal error
            if (DataExchangeHandler.SetBusyExecuted != null)
            {
                DataExchangeHandler.SetBusyExecuted -= PostExecute;
            }
        }

        private string TerminalCompletionRequested(string[] args)
        {
            Terminal.EnsureNewLine();
            // Completion goes to the shell or to the data exchange handler, matching the branch
            // used for commands. The value starts as an empty string.
            var returnValue = string.Empty;

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                returnValue = Shell.Complete(args);
            }, () =>
            {
                returnValue = DataExchangeHandler.RequestCompletion(args);
            });

            return returnValue;
        }

        /// <summary>
        /// Method to check and stop service
        /// </summary>
        /// <param name="closeConsole">true or false</param>
        /// <returns>Messagebox result</returns>
        private static MessageBoxResult CheckStop(bool closeConsole)
        {
            // Builds a yes/no question and adds one line per connected client that is neither a
            // web client nor the internal session, deduplicated by host name. Each line shows the
            // display name, or the login id when the name is blank, then the host in parentheses,
            // e.g. "operator1 (HOST1)". No is the default answer.
            var closureMessage = closeConsole ? Messages.QuestionStopAndClose : Messages.QuestionToStop;
            var lstSessionInfo = new List<ClientSessionInfo>();

            foreach (var session in ExecutionHelper.GetActiveSessionDetails())
            {
                // Only the first session per host name is kept, compared case-sensitively.
                if (session.ClientType != ClientType.Webclient && session.IsClientConnected && !string.Equals(session.LoginId, "InternalSession") && !lstSessionInfo.Any(x => x.ClientHostName.Equals(session.ClientHostName)))
                {
                    lstSessionInfo.Add(session);
                }
            }
            if (lstSessionInfo.Count > 0)
            {
                string loginSessionNames = lstSessionInfo.Aggregate(string.Empty, (current, clientSession) => 
                    current + Environment.NewLine + string.Format(CultureInfo.CurrentUICulture, "{0} ({1})", string.IsNullOrWhiteSpace(clientSession.DisplayName) ? clientSession.LoginId : clientSession.DisplayName, clientSession.ClientHostName));

                closureMessage = closureMessage + Environment.NewLine
                               + string.Format(CultureInfo.InvariantCulture, Messages.ClientConnected, 
                               loginSessionNames);
            }
            var messageBoxWindow = new Window { Topmost = true };
            return MessageBox.Show(messageBoxWindow,
                                closureMessage,
                                closeConsole ? Messages.StopAndClose : Messages.StopServer,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Question,
                                MessageBoxResult.No,
                                MessageBoxOptions.ServiceNotification);
        }
       
        /// <summary>
        /// WindowClosing
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">CancelEventArgs</param>
        private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The first branch handles the local server. Closing is cancelled while the server
            // runs and the user lacks the Server action, and a server that is still starting may
            // be stopped but the process is not ended. The second branch refuses to close while a
            // database operation runs on a stopped server. Otherwise it stops the shell, detaches
            // the terminal, clears or resets the local user info and kills the process.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                _canCloseWindow = true;
                if (!EnableCommands && (Handler.State == ServerStatus.Started))
                {
                    e.Cancel = true;
                    _canCloseWindow = false;
                    return;
                }

                if (Handler.State == ServerStatus.Starting)
                {
                    _canCloseWindow = false;
                }

                // HandleServerStop returns false for a started server, because the stop continues
                // on a background task. The window therefore stays open until that task ends the
                // process.
                e.Cancel = !HandleServerStop(true);
            }, () =>
            {
                if (DataExchangeHandler.ServerState == ServerStatus.Stopped && _uiCommands.IsDbOperationExecuting())
                {
                    MessageBox.Show(this, string.Format(CultureInfo.InvariantCulture, Messages.DbAction, _uiCommands.GetDbAction), Messages.StopServer, MessageBoxButton.OK, MessageBoxImage.Warning);
                    e.Cancel = true;
                    _canCloseWindow = false;
                    return;
                }

                Shell.Stop();
                Terminal.DelegateExecuteCommand = null;
                Terminal.DelegateRequestCompletion = null;
                Terminal.DelegateCompileCode = null;
                Terminal.DelegateExecuteCode = null;
                if (logReceiver != null)
                {
                    logReceiver.Close();
                }

                // Local credentials are cleared only when at most one localhost client exists.
                // Otherwise only the localhost user-info and maintenance flags are set to false.
                if (AuthenticationHelper.GetClients("localhost").Count <= 1)
                {
                    ClearUserInfo();
                }
                else
                {
                    DataExchangeHandler.SetUserInfoState("localhost", false);
                    DataExchangeHandler.SetMaintenanceModeState("localhost", false);
                }

                DisposeNotifyIcon();

                //kill the Server Console Application
                Process.GetCurrentProcess().Kill();
            });
        }

        /// <summary>
        /// Handles Server Stop
        /// </summary>
        /// <param name="closeConsole">flag to close console</param>
        /// <returns>true indicates success otherwise failure</returns>
        private bool HandleServerStop(bool closeConsole)
        {
            // Reads the status from the local Handler or from DataExchangeHandler. Disposed clears
            // user info and kills the process. Stopped shuts down through StopServer unless a
            // database operation is running. Started asks for confirmation and, if accepted, stops
            // the server on a background task, which also tears down and kills the process when
            // _canCloseWindow is set. Every other status, and the Started path itself, returns
            // false.
            ServerStatus status = ServerStatus.Stopped;

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
            {
                status = Handler.State;
            }, () =>
            {
                status = DataExchangeHandler.ServerState;
            });

            // If the server hasn't been started in the first place, dispose terminal and close the app
            if (status == ServerStatus.Disposed)
            {
                ClearUserInfo();

                //kill the Server Console Application
                Process.GetCurrentProcess().Kill();
                return true;
            }

            if (status == ServerStatus.Stopped)
            {
                if (_uiCommands.IsDbOperationExecuting())
                {
                    MessageBox.Show(this, string.Format(CultureInfo.InvariantCulture, Messages.DbAction, _uiCommands.GetDbAction), Messages.StopServer, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                StopServer();
                return true;
            }

            if (status == ServerStatus.Started)
            {
                // Ask the user whether they want to stop server or console
                if (CheckStop(closeConsole) == MessageBoxResult.Yes)
                {
                    // Run it all in a background task so that the Server can be
                    // closed after it stops
                    Task.Factory.StartNew(
                        () =>
                        {
                            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
                            {
                                Handler.Stop();
                            }, () =>
                            {
                                DataExchangeHandler.ExecuteCommand(new[] { "Stop" });
                            });

                            // Read after the stop call returns, so its value at that moment
                            // decides whether the process ends.
                            if (_canCloseWindow)
                            {
                                Shell.Stop();
                                Terminal.DelegateExecuteCommand = null;
                                Terminal.DelegateRequestCompletion = null;
                                Terminal.DelegateCompileCode = null;
                                Terminal.DelegateExecuteCode = null;
                                logReceiver.Close();

                                ClearUserInfo();

                                DisposeNotifyIcon();

                                //kill the Server Console Application
                                Process.GetCurrentProcess().Kill();
                            }
                        });
                }
                else
                {
                    // Declining cancels the close in progress.
                    _canCloseWindow = false;
                }
            }

            return false;
        }

        private void DisposeNotifyIcon()
        {
            // Dispose NotifyIcon if it is not null
            // The exception InvalidOperationException will be thrown by .Dispose() when groupbox control is open in Config tool.
            try
            {
                if (NotifyIcon != null)
                {
                    NotifyIcon.Visibility = Visibility.Collapsed;
                    // The icon is disposed before the taskbar icon, and both references are
                    // nulled, so a second call finds NotifyIcon null and does nothing.
                    NotifyIcon.Icon.Dispose();
                    NotifyIcon.Icon = null;
                    NotifyIcon.Dispose();
                    NotifyIcon = null;
                }
            }
            catch (InvalidOperationException)
            {
                // In case Configuration tool is open, Server console will not close
            }
        }

        /// <summary>
        /// Stops the shell on a worker task and waits up to 5000 ms. It then stops authentication
        /// listening, detaches the terminal, shuts down the dispatcher and clears local state. The
        /// process is killed only when the stop did not finish within that time.
        /// </summary>
        private void StopServer()
        {
            // Run it on a background task so that the Server may be closed after it is stopped
            // return true if the StopServer task is completed within 5 seconds, other false.
            var result = Task.Factory.StartNew(() =>
            {
                Shell.Stop();
            }).Wait(5000);
            AuthenticateCommandHandler.StopListening();
            Terminal.DelegateExecuteCommand = null;
            Terminal.DelegateRequestCompletion = null;
            Terminal.DelegateCompileCode = null;
            Terminal.DelegateExecuteCode = null;
            logReceiver.Close();
            Dispatcher.InvokeShutdown();

            ClearUserInfo();

            DisposeNotifyIcon();

            if (result == false)
            {
                //kill the Server Console Application
                Process.GetCurrentProcess().Kill();
            }
        }

        /// <summary>
        /// OnPreviewKeyDown
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">KeyEventArgs</param>
        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Handles Shift+F1 only: Keyboard.Modifiers must equal Shift exactly, so Ctrl+Shift+F1
            // is ignored. The help file and topic depend on whether the lite product is installed.
            if (e.Key == Key.F1 && (ModifierKeys.Shift == Keyboard.Modifiers))
            {
                string helpFileName = BrandingResourceMapper.IsInstalledProductLite ? "LTInstal.chm" : "PEInstal.chm";
                string pathToChm = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Messages.ServerHelpFile + helpFileName));
                string keyword = (BrandingResourceMapper.IsInstalledProductLite) ? Messages.ServerHelpTopicIdLT : Messages.ServerHelpTopicIdPE;
                if (File.Exists(pathToChm))
                {
                    // A temporary WinForms control serves as the help owner and is disposed once
                    // ShowHelp returns.
                    using (Control control = new Control())
                    {
                        System.Windows.Forms.Help.ShowHelp(control, pathToChm, keyword);
                    }
                }
                else
                {
                    MessageBox.Show(Messages.ServerFileNotFound);
                }
            }
        }

        /// <summary>
        /// Removes the stored authentication info and both localhost credential entries, the token
        /// and the user info.
        /// </summary>
        private static void ClearUserInfo()
        {
            //On Close remove user if cache File Exists and delete the encrypted file
            AuthenticationHelper.ClearAuthenticationInfo();
            PassKeyGenerator.DeleteCredentials("localhost_Token");
            PassKeyGenerator.DeleteCredentials("localhost_UserInfo");
        }

        private void MainWindow_OnActivated(object sender, EventArgs e)
        {
            // While a process named ServerConfiguration runs, this passes the first such process's
            // Handle to ShowWindow and SetForegroundWindow repeatedly. It stops when that process
            // exits or the handle is zero, and the activation handler does not return until then.
            Process[] processes = Process.GetProcessesByName("ServerConfiguration");
            if (processes.Length != 0)
            {
                while (!processes[0].HasExited)
                {
                    IntPtr handle = processes[0].Handle;
                    if (handle == IntPtr.Zero)
                    {
                        break;
                    }

                    processes[0].Refresh();
                    NativeMethods.ShowWindow(handle, SWSHOW);
                    NativeMethods.ShowWindow(handle, SWRESTORE);
                    NativeMethods.SetForegroundWindow(handle);
                }
            }
        }
        #endregion Event Handlers


        #region Dashboard Commands
        /// <summary>
        /// Commands that the dashboard runs itself instead of forwarding them.
        /// TerminalCommandEntered matches the keys against the trimmed input, ignoring case.
        /// </summary>
        private static readonly Dictionary<string, Command> DashboardCommands = new Dictionary<string, Command>
        {
            { "Client", new StartEngineeringClient() },
            { "OperationClient", new StartOperatingClient() },
            { "Clear", new Clear() },
            { "Execute Code", new JaldeMex.ProcessExpert.Dashboard.Commands.Code() }         
        };
        #endregion

    }
}
