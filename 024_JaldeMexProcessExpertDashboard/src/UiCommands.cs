/*
 * Backs the dashboard's menu with lazily created RelayCommands, each pairing an Execute method
 * with a CanExecute check. Most checks and actions go through
 * ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother, which runs one of two lambdas: one works on
 * Kernel.Handler in process, the other goes through DataExchangeHandler. The enableMenuGlobalFlag
 * field is the shared gate. Dialogs, external tools and background commands clear it while they
 * run and set it back afterwards, so every check that reads it turns false meanwhile. Database
 * commands go through ExecuteCommand, which runs them on a background task, records the action for
 * IsDbOperationExecuting and keeps the task so a later step can be chained onto it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using NLog;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Dashboard.AboutWindow;
using JaldeMex.ProcessExpert.Dashboard.Authentication;
using JaldeMex.ProcessExpert.Dashboard.Commands;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.Dashboard.Resources;
using JaldeMex.ProcessExpert.Dashboard.Source.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.Kernel.Database;

namespace JaldeMex.ProcessExpert.Dashboard
{
    using Application = System.Windows.Application;

    public class UiCommands
    {
        /// <summary>
        /// Shared gate read by nearly every CanExecute method. Long actions set it to false while
        /// they run and back to true when they end, so all gated commands disable and enable
        /// together.
        /// </summary>
        private bool enableMenuGlobalFlag = true;
        /// <summary>
        /// Label of the database command in progress, paired with isDbOperation and written only
        /// through UpdateDbActions. Empty means no labelled operation is running.
        /// </summary>
        private string dbAction = string.Empty;
       
        private readonly Dictionary<string, List<MigrationSummary>> summary = new Dictionary<string, List<MigrationSummary>>();
       

        /// <summary>
        /// Backing fields for the command properties below, each filled on the first read of its
        /// property.
        /// </summary>
        private RelayCommand startCommand;
        private RelayCommand stopCommand;
        private RelayCommand startEngineeringClientCommand;
        private RelayCommand startOperationClientCommand;
        private RelayCommand configureCommand;
        private RelayCommand advancedConfigureCommand;
        private RelayCommand backupDatabaseCommand;
        private RelayCommand restoreDatabaseCommand;
        private RelayCommand restoreMigratedDatabaseCommand;
        private RelayCommand deleteDatabaseCommand;
        private RelayCommand createEmptyDatabaseCommand;
        private RelayCommand showHelpCommand;
        private RelayCommand aboutWindowCommand;
        
        private RelayCommand systemBackupConfigureCommand;
        private RelayCommand preMigartionCommand;

        
        /// <summary>
        /// Both existence flags are computed once in the constructor, so a client installed or
        /// removed later is not seen by this instance.
        /// </summary>
        private readonly bool engineeringClientFileExists;
        private readonly bool operationClientFileExists;
        /// <summary>
        /// Must be true together with a non-blank dbAction for IsDbOperationExecuting to report an
        /// operation.
        /// </summary>
        private bool isDbOperation;
        /// <summary>
        /// Task started by the most recent ExecuteCommand call. PostMigrateDatbase reads it right
        /// after calling ExecuteCommand, so the continuation attaches to the restore it just
        /// queued.
        /// </summary>
        private Task lastCommandTask;

        /// <summary>
        /// Static, so every instance uses the same owner window for its message boxes and file
        /// dialogs.
        /// </summary>
        public static Window OwnerWindow { get; set; }
        public ConfigurationFile ConfigurationFile { get; set; }
        public IUser LoggedInUser { get; set; }
        public Terminal Terminal { get; set; }
        /// <summary>
        /// StopExecute calls this with false and ignores the returned value, so it must be assigned
        /// before the Stop command runs.
        /// </summary>
        public Func<bool, bool> HandleServerStop { get; set; }
        /// <summary>
        /// Called with false before a modal dialog, file picker or external tool opens, and with
        /// true once it closes or the tool exits.
        /// </summary>
        public Action<bool> EnableSystemTray { get; set; }

        /// <summary>
        /// Each command property builds its RelayCommand on the first read and caches it in the
        /// matching field, so every later read returns that same instance.
        /// </summary>
        public RelayCommand Start => startCommand ?? (startCommand = new RelayCommand(StartExecute, StartCanExecute));
        public RelayCommand Stop => stopCommand ?? (stopCommand = new RelayCommand(StopExecute, StopCanExecute));

        public RelayCommand StartEngineeringClient => startEngineeringClientCommand ?? (startEngineeringClientCommand = new RelayCommand(StartEngineeringClientExecute, StartEngineeringClientCanExecute));
        public string EngineeringClientDisabledTooltip { get; set; }

        public RelayCommand StartOperationClient => startOperationClientCommand ?? (startOperationClientCommand = new RelayCommand(StartOperationClientExecute, StartOperationClientCanExecute));

        /// <summary>
        /// Stores the user locally, then hands it to whichever side ExecuteOneOrAnother selects:
        /// Kernel.Handler directly or the DataExchangeHandler connection.
        /// </summary>
        public void SetLoggedInUser(IUser value)
        {
            LoggedInUser = value;

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => Kernel.Handler.LoggedInUser = value,
                () => DataExchangeHandler.SetLoggedInUser(value));
        }

        public string OperationClientDisabledTooltip { get; set; }

        public RelayCommand Configure => configureCommand ?? (configureCommand = new RelayCommand(ConfigureExecute, ConfigureCanExecute));

        public RelayCommand AdvancedConfigure => advancedConfigureCommand ?? (advancedConfigureCommand = new RelayCommand(AdvancedConfigureExecute, AdvancedConfigureCanExecute));

        public RelayCommand BackupDatabase => backupDatabaseCommand ?? (backupDatabaseCommand = new RelayCommand(BackupDatabaseExecute, BackupDatabaseCanExecute));

        public RelayCommand RestoreDatabase => restoreDatabaseCommand ?? (restoreDatabaseCommand = new RelayCommand(RestoreDatabaseExecute, RestoreDatabaseCanExecute));

        public RelayCommand RestoreMigratedDatabase =>
            restoreMigratedDatabaseCommand ?? (restoreMigratedDatabaseCommand = new RelayCommand(RestoreMigratedDatabaseExecute, RestoreMigratedDatabaseCanExecute));

        public RelayCommand DeleteDatabase => deleteDatabaseCommand ?? (deleteDatabaseCommand = new RelayCommand(DeleteDatabaseExecute, DeleteDatabaseCanExecute));

        public RelayCommand CreateEmptyDatabase =>
            createEmptyDatabaseCommand ?? (createEmptyDatabaseCommand = new RelayCommand(CreateEmptyDatabaseExecute, CreateEmptyDatabaseCanExecute));

        public RelayCommand ShowHelp => showHelpCommand ?? (showHelpCommand = new RelayCommand(ShowHelpExecute, ShowHelpCanExecute));

        public RelayCommand AboutWindow => aboutWindowCommand ?? (aboutWindowCommand = new RelayCommand(ShowAboutWindow, ShowAboutWindowCanExecute));
        
        public RelayCommand PreMigration => preMigartionCommand ?? (preMigartionCommand = new RelayCommand(PreMigateDatbaseExecute, PreMigrateDatabaseCanExecute));

        public RelayCommand SystemBackupConfigure => systemBackupConfigureCommand ?? (systemBackupConfigureCommand = new RelayCommand(SystemBackupConfigureExecute, SystemBackupConfigureCanExecute));
        /// <summary>
        /// Builds each client start command only to read its FileName and test whether that file
        /// exists. The result selects each tooltip; for example, a missing engineering client gives
        /// the not-installed text instead of the status text.
        /// </summary>
        public UiCommands()
        {
            engineeringClientFileExists = File.Exists(new StartEngineeringClient().FileName);
            operationClientFileExists = File.Exists(new StartOperatingClient().FileName);
            EngineeringClientDisabledTooltip = engineeringClientFileExists ? Messages.ClientDisabledStatus
                                                                 : Messages.ClientDisabledNotInstalled;
            OperationClientDisabledTooltip = operationClientFileExists ? Messages.OperationClientDisabledStatus
                                                                 : Messages.OperationClientDisabledNotInstalled;
        }

        /// <summary>
        /// Runs the start on a pool task, off the UI thread. After the selected start call returns,
        /// Kernel.Shell.LearnCommands runs on the same task, whichever branch was taken.
        /// </summary>
        private void StartExecute()
        {
            Task.Factory.StartNew(() =>
            {
                ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => Kernel.Handler.Start(true, true, LoggedInUser),
                () => DataExchangeHandler.ExecuteCommand("Start"));
                Kernel.Shell.LearnCommands();
            });
        }

        /// <summary>
        /// Enabled only while the gate is open and the selected side reports Stopped;
        /// StopCanExecute is its mirror for Started.
        /// </summary>
        private bool StartCanExecute()
        {
            var returnValue = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Stopped,
                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }
        private void StopExecute()
        {
            HandleServerStop(false);
        }

        private bool StopCanExecute()
        {
            bool returnValue = false;

            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Started,
                                                                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Started);
            return returnValue;
        }

        /// <summary>
        /// Passes only the command's Name to Kernel.Shell.Execute, with a no-op callback; the
        /// command object itself is not executed here.
        /// </summary>
        private void StartEngineeringClientExecute()
        {
            var command = new StartEngineeringClient();
            Kernel.Shell.Execute(new[] { command.Name }, () => { }, false);
        }

        /// <summary>
        /// Unlike most checks, this reads Kernel.Handler.State directly with no DataExchangeHandler
        /// branch. It also requires the executable that the constructor found on disk.
        /// </summary>
        private bool StartEngineeringClientCanExecute()
        {
            return enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Started
                && engineeringClientFileExists;
        }

        /// <summary>
        /// Same Started test as StopCanExecute. SystemBackupConfigureExecute calls it again before
        /// opening its dialog.
        /// </summary>
        private bool SystemBackupConfigureCanExecute()
        {
            bool returnValue = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Started,
                                                                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Started);
            return returnValue;
        }

        private void StartOperationClientExecute()
        {
            var command = new StartOperatingClient();
            Kernel.Shell.Execute(new[] { command.Name }, () => { }, false);
        }

        /// <summary>
        /// Same rule as the engineering client: Kernel.Handler must be Started, the gate open and
        /// the operation client executable present.
        /// </summary>
        private bool StartOperationClientCanExecute()
        {
            return enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Started
                && operationClientFileExists;
        }

        [SuppressMessage("StyleCop.CSharp.CsParser", "SE2003:SyntaxException", Justification = "Nested level is more than 5.")]
        private void ConfigureExecute()
        {
            // serverStarted is set to true only when the selected side reports Stopped. The
            // external configurator is launched only in that case; otherwise a message box is
            // shown instead.
            bool serverStarted = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => serverStarted = Kernel.Handler.State == ServerStatus.Stopped,
                                                             () => serverStarted = DataExchangeHandler.ServerState == ServerStatus.Stopped);
            if (serverStarted)
            {
                // The tray is disabled before the path check. The finally block below restores it,
                // together with the gate and the launching flag, once the configurator process
                // exits.
                EnableSystemTray(false);
                // The configurator is looked up in a Configuration folder beside the entry
                // assembly. For example, C:\App\Dashboard.exe gives
                // C:\App\Configuration\ServerConfiguration.exe, which runs with that folder as its
                // working directory.
                var currentPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                if (currentPath == null)
                {
                    return;
                }

                // Both flags are raised here and lowered in the finally below, after the
                // configurator process has ended.
                AuthenticateCommandHandler.IsWindowLaunching = true;
                enableMenuGlobalFlag = false;

                var conf = "Configuration";
                var combinedPath = Path.Combine(currentPath, conf);
                var configuratorPath = Path.Combine(combinedPath, "ServerConfiguration.exe");
                // The launch is queued on the dispatcher and then moved to a pool task, so
                // WaitForExit blocks that task rather than the UI thread.
                Application.Current.Dispatcher.InvokeAsync(delegate
                {
                    Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            // The dashboard's own process id is the only argument, formatted with
                            // the invariant culture so it is plain digits.
                            Process proc = new Process { StartInfo = new ProcessStartInfo { FileName = configuratorPath, WorkingDirectory = combinedPath, Arguments = Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture) } };
                            proc.Start();
                            proc.WaitForExit();
                        }
                        finally
                        {
                            // The finally runs even if Start or WaitForExit throws, so the tray,
                            // the launching flag and the gate are reopened in that case too.
                            EnableSystemTray(true);
                            AuthenticateCommandHandler.IsWindowLaunching = false;
                            enableMenuGlobalFlag = true;
                        }
                    });
                });
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerConfigure);
            }
        }

        private bool ConfigureCanExecute()
        {
            var returnValue = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Stopped,
                                                                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }

        private void AdvancedConfigureExecute()
        {
            // Same Stopped test as ConfigureExecute, but the wizard is hosted in this process in a
            // modal window rather than launched as a separate executable.
            bool serverStarted = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => serverStarted = Kernel.Handler.State == ServerStatus.Stopped,
                                                             () => serverStarted = DataExchangeHandler.ServerState == ServerStatus.Stopped);
            if (serverStarted)
            {
                AuthenticateCommandHandler.IsWindowLaunching = true;
                EnableSystemTray(false);
                enableMenuGlobalFlag = false;
                var wizard = new Configurator { Configuration = ConfigurationFile };

                // The section list depends on the registered product. For ProcessExpert it
                // includes cache and toolAgent; otherwise cacheMockupVm and mockupVm take their
                // places. The other seven sections are identical in both lists.
                if (BrandingResourceMapper.RegisteredProduct.Equals(ProductVariant.ProcessExpert.ToString()))
                {
                    wizard.Sections =
                  new List<string>
                    {
                        "/configuration/nlog",
                        "/configuration/report",
                        "/configuration/cache",
                        "/configuration/hosting",
                        "/configuration/repository",
                        "/configuration/templates",
                        "/configuration/toolAgent",
                        "/configuration/engineCommunicator",
                        "/configuration/auditTrail"
                    };
                }
                else
                {
                    wizard.Sections =
                  new List<string>
                    {
                        "/configuration/nlog",
                        "/configuration/report",
                        "/configuration/cacheMockupVm",
                        "/configuration/hosting",
                        "/configuration/repository",
                        "/configuration/templates",
                        "/configuration/mockupVm",
                        "/configuration/engineCommunicator",
                        "/configuration/auditTrail"
                    };
                }

                // Modal: the flag resets and tray re-enable after ShowDialog run only once the
                // wizard window has been closed.
                var window = new Window { Content = wizard, Title = Messages.AdvancedConfigureTitle };
                window.ShowDialog();
                AuthenticateCommandHandler.IsWindowLaunching = false;
                enableMenuGlobalFlag = true;
                EnableSystemTray(true);
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerConfigure);
            }
        }

        private bool AdvancedConfigureCanExecute()
        {
            var returnValue = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Stopped,
                                                                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }

        private void RestoreDatabaseExecute()
        {
            // Repeats the CanExecute rule here, so a call made while the rule is false shows a
            // message instead of opening the file picker.
            if (RestoreDatabaseCanExecute())
            {
                // Both filters are joined with '|' into one Filter string, so the picker offers
                // regular and migrated backups, with .dbk as the default extension.
                string[] filter = { Messages.SupportedFileTypeRestore, Messages.SupportedFileTypeRestoreMigratedDb };
                EnableSystemTray(false);
                var fileDialog = new OpenFileDialog { Filter = string.Join("|", filter), DefaultExt = ".dbk" };
                // Only an explicit OK (true) goes on; cancelling (false or null) just re-enables
                // the tray.
                if (fileDialog.ShowDialog(OwnerWindow) == true)
                {
                    EnableSystemTray(true);
                    bool isActionAllowed = true;
                    // Inside the ExecuteIfNotStopped callback, a .mdbk choice is refused with a
                    // message; any other file restarts the server service before the restore. If
                    // the callback does not run, isActionAllowed stays true and the chosen file
                    // goes straight to RestoreDatabase.
                    ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
                    {
                        if (fileDialog.FileName.EndsWith(".mdbk"))
                        {
                            MessageBox.Show(OwnerWindow, Messages.RestoreMigratedFileError);
                            isActionAllowed = false;
                        }
                        else
                        {
                            RestartServerService();
                        }
                    });
                    if (isActionAllowed)
                    {
                        // Marked as a database operation with the restore label, so
                        // IsDbOperationExecuting reports true until the task's finally clears it.
                        ExecuteCommand(new RestoreDatabase(), new[] { fileDialog.FileName }, Messages.RestoreDatabase, true);
                    }
                }
                else
                {
                    EnableSystemTray(true);
                }
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerRestoreDatabase);
            }
        }

        /// <summary>
        /// On the kernel side the server must be Stopped and the start count must be zero or less;
        /// the DataExchange side checks only the reported state.
        /// </summary>
        private bool RestoreDatabaseCanExecute()
        {
            var returnValue = false;
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Stopped
            && PlatformServiceHub.ServerStartCount <= 0,
            () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);

            return returnValue;
        }

        private bool? ShowTempWindow(OpenFileDialog dialog)
        {
            Window window = new Window() { Height = 0, Width = 0, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize };
            window.Show();
            var result = dialog.ShowDialog(window);
            window.Close();
            return result;
        }

        private bool? ShowTempWindow(SaveFileDialog dialog)
        {
            Window window = new Window() { Height = 0, Width = 0, WindowStyle = WindowStyle.None, ResizeMode = ResizeMode.NoResize };
            window.Show();
            var result = dialog.ShowDialog(window);
            window.Close();
            return result;
        }

        /// <summary>
        /// Guarded by the start count rather than RestoreMigratedDatabaseCanExecute; a count above
        /// zero only shows a message.
        /// </summary>
        private void RestoreMigratedDatabaseExecute()
        {
            if (PlatformServiceHub.ServerStartCount > 0)
            {
                MessageBox.Show(OwnerWindow, Messages.ServerRestoreDatabase);
            }
            else
            {
                string[] filter = { Messages.SupportedFileTypeRestoreMigratedDb };
                EnableSystemTray(false);
                var fileDialog = new OpenFileDialog { Filter = string.Join("|", filter), DefaultExt = ".mdbk" };
                // Cancelling re-enables the tray and ends the method before any version check.
                if (fileDialog.ShowDialog(OwnerWindow) == false)
                {
                    EnableSystemTray(true);
                    return;
                }

                EnableSystemTray(true);

                // A failed version check only writes Messages.MigrationVersionCheck to the kernel
                // shell's writer; a passing file goes on to the CheckDtmInfo test.
                if (BackupRestoreHelper.CheckVersion(fileDialog.FileName))
                {
                    // When CheckDtmInfo returns false, the restore starts at once. When it returns
                    // true, the user must first answer Yes to the Messages.DTMistalled prompt; No
                    // does nothing.
                    if (!BackupRestoreHelper.CheckDtmInfo(fileDialog.FileName))
                    {
                        // The file is wrapped into a single PATH="..." argument; for example,
                        // C:\b\x.mdbk becomes PATH="C:\b\x.mdbk".
                        var mdbkPath = string.Format(CultureInfo.InvariantCulture, "PATH=\"{0}\"", fileDialog.FileName);
                        PostMigrateDatbase(mdbkPath);
                    }
                    else
                    {
                        if (MessageBox.Show(
                            OwnerWindow,
                            Messages.DTMistalled,
                            "Information",
                            MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                        {
                            var mdbkPath = string.Format(CultureInfo.InvariantCulture, "PATH=\"{0}\"", fileDialog.FileName);
                            PostMigrateDatbase(mdbkPath);
                        }
                    }
                }
                else
                {
                    Kernel.Shell.Writer.WriteLine(Messages.MigrationVersionCheck);
                }
            }
        }

        /// <summary>
        /// Clears the migration summary, runs the restore without marking it as a database
        /// operation, then starts the server. The start is queued to run after the restore task
        /// finishes.
        /// </summary>
        private void PostMigrateDatbase(string mdbkPath)
        {
            summary.Clear();
            ExecuteCommand(new RestoreDatabase(), new[] { mdbkPath }, string.Empty, false);
            // ContinueWith without options runs after the restore task ends whether it succeeded
            // or faulted, so StartExecute is called in both cases.
            lastCommandTask.ContinueWith(t => StartExecute());
        }

        private bool RestoreMigratedDatabaseCanExecute()
        {
            var returnValue = false;
            // Tests only the gate and the Stopped state; the Execute method separately refuses
            // when the start count is above zero.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Stopped,
            () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }

        private void DeleteDatabaseExecute()
        {
            if (DeleteDatabaseCanExecute())
            {
                // The confirmation's default result is No, so dismissing it or pressing Enter
                // without choosing Yes deletes nothing.
                if (MessageBox.Show(
                    OwnerWindow,
                    Messages.QuestionDeleteDatabase,
                    Messages.DeleteDatabase,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation,
                    MessageBoxResult.No) == MessageBoxResult.Yes)
                {
                    // The restart is requested before DeleteAll is queued. DeleteAll gets null
                    // args, so the DataExchange branch of ExecuteCommand sends only the group and
                    // command name.
                    ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(RestartServerService);
                    ExecuteCommand(new DeleteAll(), null, Messages.DeleteDatabase, true);
                }
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerDeleteDatabase);
            }
        }

        private void CreateEmptyDatabaseExecute()
        {
            // Warning and note are separated by a blank line. Answering No ends the method with no
            // further action.
            string mesg = Messages.ServerCreateEmptyDatabaseWarning + Environment.NewLine + Environment.NewLine + Messages.NoteMessage;
            if (MessageBox.Show(OwnerWindow, mesg, Messages.CreateEmptyDatabase, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                // With no database folder present, the method only starts the server and returns,
                // skipping the CanExecute check and the save dialog.
                if (!BackupRestoreHelper.CheckIfDatabaseFolderIsPresent())
                {
                    StartExecute();
                    return;
                }

                // The CanExecute rule is checked only after the user has confirmed and a folder
                // exists; if it fails, a message is shown.
                if (CreateEmptyDatabaseCanExecute())
                {
                    string[] filter = { Messages.SupportedFileTypeBackup };
                    EnableSystemTray(false);
                    var fileDialog = new SaveFileDialog { Filter = string.Join("|", filter), DefaultExt = ".dbk" };
                    if (fileDialog.ShowDialog(OwnerWindow) == true)
                    {
                        EnableSystemTray(true);
                        ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(RestartServerService);
                        // The chosen .dbk path is the single argument to CreateEmptyDatabase, run
                        // as a labelled database operation after the optional service restart.
                        ExecuteCommand(new CreateEmptyDatabase(), new string[] { (fileDialog.FileName) }, Messages.CreateEmptyDatabase, true);
                    }
                    else
                    {
                        EnableSystemTray(true);
                    }
                }
                else
                {
                    MessageBox.Show(OwnerWindow, Messages.ServerCreateEmptyDatabase);
                }
            }
        }

        private bool DeleteDatabaseCanExecute()
        {
            var returnValue = false;
            // The kernel side tests the start count, not Kernel.Handler.State: a count of zero or
            // below enables the command. The DataExchange side needs the Stopped state.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(
                () => returnValue = enableMenuGlobalFlag && PlatformServiceHub.ServerStartCount <= 0,
                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);

            return returnValue;
        }

        private void SystemBackupConfigureExecute()
        {
            // Needs the server Started. The dialog is a borderless, transparent DialogWindow sized
            // to its content and centred on screen, and ShowDialog blocks until it closes.
            if (SystemBackupConfigureCanExecute())
            {
                var backupConfiguration = new SystemBackupView();
                EnableSystemTray(false);

                var dialogWindow = new DialogWindow
                {
                    Content = backupConfiguration,
                    AllowsTransparency = true,
                    WindowStyle = WindowStyle.None,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ShowInTaskbar = true,
                    WindowStartupLocation = WindowStartupLocation.CenterScreen
                };
                dialogWindow.ShowDialog();
                EnableSystemTray(true);
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.SystemBackupConfigure);
            }
        }

        /// <summary>
        /// True only while ExecuteCommand runs a call made with a non-blank action and
        /// isDBoperation set to true. BackupDatabaseExecute gives true; PostMigrateDatbase and the
        /// backup after premigration pass an empty label and false, so they give false.
        /// </summary>
        public bool IsDbOperationExecuting()
        {
            return !string.IsNullOrWhiteSpace(dbAction) && isDbOperation;
        }

        /// <summary>
        /// Holds the label of the running database command. It is empty when none is running,
        /// because ExecuteCommand clears it in its finally.
        /// </summary>
        public string GetDbAction
        {
            get { return dbAction; }
        }

        private bool CreateEmptyDatabaseCanExecute()
        {
            var returnValue = false;
            // Same rule as DeleteDatabaseCanExecute: zero or fewer server starts on the kernel
            // side, Stopped state on the DataExchange side.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && PlatformServiceHub.ServerStartCount <= 0,
                () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }

        private void ShowHelpExecute()
        {
            // The gate's earlier value is saved before closing it, so the later reset can depend
            // on whether it was already closed.
            var previousMenuFlag = enableMenuGlobalFlag;
            AuthenticateCommandHandler.IsWindowLaunching = true;
            enableMenuGlobalFlag = false;
            ShowHelpFile();
            AuthenticateCommandHandler.IsWindowLaunching = false;
            // Menus come back only if they were enabled before; a running database operation
            // enables them itself when it ends.
            if (previousMenuFlag)
            {
                enableMenuGlobalFlag = true;
            }
        }

        private void PreMigateDatbaseExecute()
        {
            // The migration summary is cleared on every attempt, before any check runs.
            summary.Clear();

            // Premigration needs a running server (start count above zero) and no connected
            // clients. IsAnyClientConnected fills clientNames through ref, and the names are
            // appended to the close-clients message.
            if (PlatformServiceHub.ServerStartCount > 0)
            {
                var clientNames = string.Empty;
                if (BackupRestoreHelper.IsAnyClientConnected(ref clientNames))
                {
                    MessageBox.Show(
                        OwnerWindow,
                        Messages.CloseClient + clientNames,
                        Messages.ProcessExpert + ": " + Messages.PreMigration,
                        MessageBoxButton.OK);
                }
                else
                {
                    PreMigrate();
                }
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerBackupMigrate);
            }
        }

        [SuppressMessage("StyleCop.CSharp.CsParser", "SE2003:SyntaxException", Justification = "Nested level is more than 5.")]
        private void PreMigrate()
        {
            // Asks for a .mdbk target, runs PreMigrateDatabase on a task, and on success stops
            // Handler and backs up to the chosen file.
            string[] filter = { Messages.SupportedFileTypeRestoreMigratedDb };
            EnableSystemTray(false);
            var fileDialog = new SaveFileDialog { Filter = string.Join("|", filter), DefaultExt = ".mdbk" };
            if (fileDialog.ShowDialog(OwnerWindow) == true)
            {
                EnableSystemTray(true);
                string argument = fileDialog.FileName;
                bool migrationStatus = false;
                // The task is created unstarted so its continuation can be attached before Start
                // below. migrationStatus is written inside the task and read by the continuation
                // only after the task completes.
                Task taskPremigration = new Task(() =>
                {
                    Terminal.Busy();
                    enableMenuGlobalFlag = false;
                    // Sets IsDatabaseOperationInProgress but never dbAction, so
                    // IsDbOperationExecuting stays false during premigration.
                    AuthenticateCommandHandler.IsDatabaseOperationInProgress = true;
                    try
                    {
                        var command = new PreMigrateDatabase();
                        // Execute receives null arguments; its boolean result decides whether the
                        // backup step in the continuation runs.
                        migrationStatus = command.Execute(null);
                        Terminal.WriteLine("Done");
                    }
                    finally
                    {
                        Terminal.Busy(false);
                        enableMenuGlobalFlag = true;
                        AuthenticateCommandHandler.IsDatabaseOperationInProgress = false;
                    }
                });
                // ExecuteSynchronously runs the continuation on the thread that completed the
                // task. Nothing inside it runs when PlatformServiceHub.Instance.Logger is null.
                taskPremigration.ContinueWith(res =>
                {
                    // check if task run successfully
                    if (PlatformServiceHub.Instance.Logger != null)
                    {
                        // On a fault, the flattened AggregateException is logged at Error level
                        // and Handler is stopped. The success branch is then skipped because
                        // IsFaulted is true.
                        if (res.Exception != null)
                        {
                            var exceptions = res.Exception.Flatten();
                            PlatformServiceHub.Instance.Logger.LogException(LogLevel.Error, exceptions.Message, exceptions);
                            Handler.Stop();
                        }

                        if (migrationStatus && !res.IsFaulted)
                        {
                            Handler.Stop();
                            // Backs up to the path chosen in the dialog, with an empty label and
                            // not marked as a database operation.
                            ExecuteCommand(new BackupDatabase(), new[] { argument }, string.Empty, false);
                        }
                    }
                }, TaskContinuationOptions.ExecuteSynchronously);
                taskPremigration.Start();
            }
            else
            {
                EnableSystemTray(true);
            }
        }

        private bool PreMigrateDatabaseCanExecute()
        {
            var returnValue = false;
            // The DataExchange lambda always returns false, so premigration is offered only on the
            // kernel branch, with the gate open, a start count above zero and the Started state.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && PlatformServiceHub.ServerStartCount > 0 && Kernel.Handler.State == ServerStatus.Started,
            () => returnValue = false);
            return returnValue;
        }

        /// <summary>
        /// Picks the LT or PE help file and topic from IsInstalledProductLite. For example, a Lite
        /// install looks for Messages.ServerHelpFile + "LTInstal.chm" under the base directory,
        /// with the path normalised by GetFullPath. A missing file shows a message box instead.
        /// </summary>
        public static void ShowHelpFile()
        {
            string helpFileName = BrandingResourceMapper.IsInstalledProductLite ? "LTInstal.chm" : "PEInstal.chm";
            var helpFile = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Messages.ServerHelpFile + helpFileName));
            string helpTopicId = BrandingResourceMapper.IsInstalledProductLite ? Messages.ServerHelpTopicIdLT : Messages.ServerHelpTopicIdPE;
            if (File.Exists(helpFile))
            {
                using (System.Windows.Forms.Control parent = new System.Windows.Forms.Control()) //// do not use this control for anything else but to display help
                {
                    System.Windows.Forms.Help.ShowHelp(parent, helpFile, helpTopicId);
                }
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerFileNotFound);
            }
        }

        /// <summary>
        /// Always enabled, regardless of the gate and the server state.
        /// </summary>
        private bool ShowHelpCanExecute()
        {
            return true;
        }

        public void ShowAboutWindow()
        {
            // The window is modal with OwnerWindow as owner, and its title is the format resource
            // filled with the product name. Both flags are reset only after ShowDialog returns.
            AuthenticateCommandHandler.IsWindowLaunching = true;
            enableMenuGlobalFlag = false;
            var vm = new AboutWindowViewModel();
            var wnd = new AboutWindowControl { DataContext = vm, Owner = OwnerWindow };
            wnd.Title = string.Format(CultureInfo.CurrentCulture, HDCSResources.AboutWindowTitle, BrandingResourceMapper.ProductName);
            wnd.AllowDrop = false;
            wnd.ShowDialog();
            AuthenticateCommandHandler.IsWindowLaunching = false;
            enableMenuGlobalFlag = true;
        }

        private bool ShowAboutWindowCanExecute()
        {
            var returnValue = false;
            // Needs the server Started on the selected side and the gate open.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && Kernel.Handler.State == ServerStatus.Started,
            () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Started);
            return returnValue;
        }

        private void BackupDatabaseExecute()
        {
            // Repeats the CanExecute rule, then asks for a .dbk target and runs BackupDatabase
            // with that path as a labelled database operation.
            if (BackupDatabaseCanExecute())
            {
                string[] filter = { Messages.SupportedFileTypeBackup };
                EnableSystemTray(false);
                var fileDialog = new SaveFileDialog { Filter = string.Join("|", filter), DefaultExt = ".dbk" };
                if (fileDialog.ShowDialog(OwnerWindow) == true)
                {
                    EnableSystemTray(true);
                    ExecuteCommand(new BackupDatabase(), new[] { fileDialog.FileName },Messages.BackupDatabase, true);
                }
                else
                {
                    EnableSystemTray(true);
                }
            }
            else
            {
                MessageBox.Show(OwnerWindow, Messages.ServerBackupDatabase);
            }
        }

        /// <summary>
        /// ExecuteCommand calls this with the caller's values before its task starts, and with
        /// empty and false in the task's finally.
        /// </summary>
        private void UpdateDbActions(string action, bool isDbAction)
        {
            dbAction = action;
            isDbOperation = isDbAction;
        }

        private bool BackupDatabaseCanExecute()
        {
            var returnValue = false;
            // The kernel side checks only the start count (zero or below); the DataExchange side
            // needs the Stopped state.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() => returnValue = enableMenuGlobalFlag && PlatformServiceHub.ServerStartCount <= 0,
            () => returnValue = enableMenuGlobalFlag && DataExchangeHandler.ServerState == ServerStatus.Stopped);
            return returnValue;
        }

        /// <summary>
        /// Records the label, then starts the command on a pool task and keeps that task in
        /// lastCommandTask. While the task runs, the terminal is busy, the gate is closed and
        /// IsDatabaseOperationInProgress is set. The finally restores all three and clears the
        /// label, even when the command throws.
        /// </summary>
        private void ExecuteCommand(Command cmd, string[] args, string action = "", bool isDBoperation = false)
        {
            UpdateDbActions(action, isDBoperation);
            lastCommandTask = Task.Factory.StartNew(() =>
            {
                Terminal.Busy();
                enableMenuGlobalFlag = false;
                AuthenticateCommandHandler.IsDatabaseOperationInProgress = true;
                try
                {
                    ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(() =>
                    {
                        // Kernel branch: the command runs in process with args exactly as passed,
                        // null included.
                        cmd.Execute(args);
                    },
                  () =>
                  {
                      // DataExchange branch: the call is flattened into one string array of group
                      // name if set, command name, then args. For example, group db, name backup
                      // and args [C:\x.dbk] give [db, backup, C:\x.dbk]; null args send just the
                      // names.
                      var argsAsList = new List<string>();
                      if (!string.IsNullOrEmpty(cmd.GroupName))
                      {
                          argsAsList.Add(cmd.GroupName);
                      }

                      argsAsList.Add(cmd.Name);

                      if (args != null)
                      {
                          argsAsList.AddRange(args);
                      }

                      args = argsAsList.ToArray();
                      DataExchangeHandler.ExecuteBlockingCommand(args);
                  });

                    // Written only when the command returns without throwing; an exception skips
                    // it, and the task ends faulted after the finally runs.
                    Terminal.WriteLine("Done");
                }
                finally
                {
                    Terminal.Busy(false);
                    enableMenuGlobalFlag = true;
                    AuthenticateCommandHandler.IsDatabaseOperationInProgress = false;
                    UpdateDbActions(string.Empty, false);
                }
            });
        }

        /// <summary>
        /// Checks permissions and server state on the calling thread, then runs the command on a
        /// pool task with Terminal as both its reader and writer. Unlike ExecuteCommand, it leaves
        /// IsDatabaseOperationInProgress and dbAction untouched.
        /// </summary>
        public void ExecuteDahboardCommand(Command cmd)
        {
            if (!VerifyConditions(cmd))
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                Terminal.Busy();
                enableMenuGlobalFlag = false;
                try
                {
                    cmd?.SetReaderWriter(Terminal, Terminal);
                    cmd?.Execute(null);
                    Terminal.WriteLine("Done");
                }
                finally
                {
                    Terminal.Busy(false);
                    enableMenuGlobalFlag = true;
                }
            });
        }

        private bool VerifyConditions(Command command)
        {
            // A permission failure returns at once. The two server-state conditions are then
            // checked separately, so a command flagged with both can print two messages.
            // Conditions are flag bits tested with &; for example, RequiredServerStop while
            // DataExchangeHandler reports Started prints the stop message and returns false.
            bool result = true;

            if (!ValidatePermissions(command))
            {
                Terminal.WriteColorLine("Orange", "You do not have enough permissions to execute {0}!", command.FullName);
                return false;
            }

            if ((command.Condition & CommandCondition.RequiredServerStop) == CommandCondition.RequiredServerStop
                && DataExchangeHandler.ServerState != ServerStatus.Stopped)
            {
                Terminal.WriteColorLine("Orange", "{0} needs server to be stopped", command.FullName);
                result = false;
            }

            if ((command.Condition & CommandCondition.RequiredServerStart) == CommandCondition.RequiredServerStart
                && DataExchangeHandler.ServerState != ServerStatus.Started)
            {
                Terminal.WriteColorLine("Orange", "{0} needs server to be started", command.FullName);
                result = false;
            }

            return result;
        }

        private bool ValidatePermissions(Command command)
        {
            // Role rules in order: None is refused and Support is always allowed. Administrator,
            // Operator, Engineering and Service need a KernelCommandPermissionAttribute declared
            // on the command's own type (inherited ones are ignored) whose Allow masked with the
            // role equals Shell.MaintenanceUser; without one they are refused. Any other role is
            // allowed unless some attribute's Deny contains all of its bits.
            if (DataExchangeHandler.MaintenanceUser == TerminalUserRoles.None)
            {
                return false;
            }

            if (DataExchangeHandler.MaintenanceUser == TerminalUserRoles.Support)
            {
                return true;
            }

            if (DataExchangeHandler.MaintenanceUser == TerminalUserRoles.Administrator ||
                DataExchangeHandler.MaintenanceUser == TerminalUserRoles.Operator ||
                DataExchangeHandler.MaintenanceUser == TerminalUserRoles.Engineering ||
                DataExchangeHandler.MaintenanceUser == TerminalUserRoles.Service)
            {
                if (command.GetType().GetCustomAttributes<KernelCommandPermissionAttribute>(false)
                    .Any(attrib => (attrib.Allow & DataExchangeHandler.MaintenanceUser) == Shell.MaintenanceUser))
                {
                    return true;
                }

                return false;
            }

            if (command.GetType().GetCustomAttributes<KernelCommandPermissionAttribute>(false)
                .Any(attrib => (attrib.Deny & DataExchangeHandler.MaintenanceUser) == DataExchangeHandler.MaintenanceUser))
            {
                return false;
            }

            return true;
        }

        private void RestartServerService()
        {
            // Saves the maintenance role and drops the TCP link, then restarts the service: stop
            // and wait for Stopped, start with the ServerNoStart argument and wait for Running.
            // WaitForStatus without a timeout blocks until that status is reached. The link is
            // then rebuilt on the hosting servicePort (default 0), and the user and role are set
            // on it again.
            var currentUserRole = DataExchangeHandler.GetMaintenanceUser();
            DataExchangeHandler.CloseTcpClientConnection();
            var systemService = new ServiceController { ServiceName = "SE-ServerManager-EcoStruxureProcessExpert" };
            systemService.Stop();
            systemService.WaitForStatus(ServiceControllerStatus.Stopped);
            systemService.Start(new[] { "ServerNoStart" });
            systemService.WaitForStatus(ServiceControllerStatus.Running);
            var servicePort = ConfigurationFile.GetParameterValueInt("hosting", "servicePort", 0);
            DataExchangeHandler.InitializeDataExchange(Terminal, Terminal, servicePort);
            DataExchangeHandler.SetLoggedInUser(LoggedInUser);
            DataExchangeHandler.SetMaintenanceUser(currentUserRole);

            systemService.Dispose();
        }
    }
}
