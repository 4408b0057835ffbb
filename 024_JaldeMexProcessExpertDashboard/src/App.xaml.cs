/*
 * Gates the startup of a single-instance WPF console and wires its process-wide error handling.
 * Startup stops early when a global named mutex already exists or is inaccessible, when another
 * process with the same name runs, when the product name is empty, or when configuration checksums
 * from an external tool differ from registry values. Only after these checks does it prepare
 * authentication state, hook the three unhandled-exception sources, set up assembly resolution and
 * minidumps from configuration, and finally set the main window to load. When security is enabled,
 * a file watcher's Created event goes through the dispatcher to a handler that logs to an NLog
 * security logger and then shuts down or asks the user.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Dashboard;
using JaldeMex.ProcessExpert.Dashboard.Authentication;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Utilities;
using MiniDumpManager = JaldeMex.ProcessExpert.FoundationUtils.MiniDumpManager;
using AuthenticationHelper = JaldeMex.ProcessExpert.Dashboard.Authentication.AuthenticationHelper;
using FoundationEssEnumerators = JaldeMex.ProcessExpert.FoundationEssentials.Enumerators;
using Constants = JaldeMex.ProcessExpert.CommonResources.Constants;

using JaldeMex.ProcessExpert.ExceptionHandler;
using CommonRes = JaldeMex.ProcessExpert.CommonResources.Resources;

using NLog;

using JaldeMex.ProcessExpert.FoundationServices.Session;
using JaldeMex.ProcessExpert.FoundationEssentials;

using JaldeMex.ProcessExpert.Dashboard.Resources;
using KernelHandler = JaldeMex.ProcessExpert.Kernel.Handler;
using System.Windows.Controls;
using Thread = System.Threading.Thread;
using MessageBoxOptions = System.Windows.MessageBoxOptions;

using JaldeMex.ProcessExpert.Dashboard.Source.Authentication;
namespace JaldeMex.ProcessExpert.Dashboard

{
  /// <summary>
  /// Interaction logic for App.xaml
  /// </summary>
  public partial class App : IDisposable
  {    
    /// <summary>
    /// Keeping this handle open keeps the named mutex alive, so any later instance sees createdNew
    /// false.
    /// </summary>
    private Mutex singleInstance;
    private bool disposed;
    /// <summary>
    /// Created lazily by LogMessage on the first security event.
    /// </summary>
    private Logger logger;
    /// <summary>
    /// Assigned only when security is enabled; its Created event feeds OnChanged.
    /// </summary>
    private FileSystemWatcher watcher;

    #region Dispose Method

    /// <summary>
    /// Finalizes an instance of the <see cref="App" /> class
    /// </summary>
    ~App()
    {
      // Passes false so the finalizer only sets the flag and never touches the mutex object, which
      // may already be finalized.
      this.Dispose(false);
    }

    /// <summary>
    /// Dispose method
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Protected extended dispose method
    /// </summary>
    /// <param name="disposing">true when disposing</param>
    protected virtual void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls harmless.
      if (!this.disposed)
      {
        if (disposing)
        {
          this.singleInstance.Dispose();          
        }

        this.disposed = true;
      }
    }

    #endregion
    
    #region Private Methods
    
    /// <summary>
    /// Method from wpf action on the event of application start
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">Application started event arguments</param>
    private void ApplicationStartup(object sender, StartupEventArgs e)
    {
      bool createdNew = false;

      try
      {
        // Initial ownership is false, so the mutex is never acquired; createdNew alone tells
        // whether the name already existed, including in another session because of the Global
        // prefix.
        this.singleInstance = new Mutex(false, "Global\\DE7640BD-DD76-4318-920C-FA8AF515E4A3", out createdNew);
      }
      catch (UnauthorizedAccessException)
      {
        // Access denied means the mutex exists under another user, which is handled as an instance
        // already running.
        this.ShowMessage(e.Args);
        return;
      }

      // The current process is counted too, so two matches (this one plus another copy) gives
      // true.
      bool processExist = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Count() > 1;            

      if (string.IsNullOrEmpty(BrandingResourceMapper.ProductName))
      {
        MessageBox.Show("Could not retrieve the product name for the installed product. Please re-install the product to proceed.");
        this.Shutdown();
        return;
      }

      string productName = BrandingResourceMapper.ProductName;
      string.Format(CultureInfo.CurrentCulture, HDCSResources.SystemServerWindowTitle, productName);                

      // Either signal is enough to refuse start; ShowMessage shuts the application down.
      if (!createdNew || processExist)
      {
        this.ShowMessage(e.Args); 
        return;
      }

      // On mismatch the check has already shown its message and called Shutdown, so this only
      // stops the rest of startup.
      if (!this.GenerateAndValidateChecksum())
      {
        return;
      }

      if (SecurityHelper.IsSecurityEnabled())
      {
        this.watcher = SecurityHelper.GetFileSystemWatcher();
        this.watcher.Created += this.OnChanged;
      }
                   
      // Either clears authentication info outright or clears it only when localhost reports at
      // most one client, e.g. one client clears it, two keep it; the helper chooses which delegate
      // runs.
      ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(AuthenticationHelper.ClearAuthenticationInfo, () => 
      {
        if (AuthenticationHelper.GetClients("localhost").Count <= 1)
          AuthenticationHelper.ClearAuthenticationInfo();
        
      });

      ExecuteCodeBasedOnServiceRun.ExecuteIfNotStopped(() =>
      {
        if (AuthenticationHelper.GetState("localhost") == FoundationEssEnumerators.LogonState.Locked)
        {
          MessageBox.Show(string.Format(CultureInfo.CurrentCulture, HDCSResources.AuthenticationServerLocked, productName));
          this.Shutdown();
        }       
      });

      // Handlers are attached after the gate checks, so failures in those checks are not routed
      // through them.
      AppDomain.CurrentDomain.UnhandledException += this.CurrentDomainOnUnhandledException;
      Current.DispatcherUnhandledException += this.CurrentOnDispatcherUnhandledException;
      TaskScheduler.UnobservedTaskException += this.TaskSchedulerOnUnobservedTaskException;
     
      ProcessExpert.FoundationUtils.AssemblyResolver.Instance.Initialize(true);

      var config = new ConfigurationFile();
      string dumpPath = config.GetParameterValue("minidumps", "dumpPath", string.Empty);
      int dumpType = config.GetParameterValueInt("minidumps", "dumpType", 0);
      int maxDumpCount = config.GetParameterValueInt("minidumps", "maxDumpCount", 10);
      // The third argument of each lookup is its fallback: empty path, dump type 0 and at most 10
      // dumps.
      MiniDumpManager.Instance.Initialize(dumpPath, maxDumpCount, (uint)dumpType);

      // Set last, so any early return leaves no main window to load; closing the main window then
      // ends the application.
      StartupUri = new Uri(@"pack:MainWindow.xaml",UriKind.RelativeOrAbsolute);
      this.ShutdownMode = ShutdownMode.OnMainWindowClose;
    }
    
    private void ShowMessage(string[] args)
    {
      // The dialog is skipped only when another same-name process runs in a different session and
      // the first argument is "-a" in any case; e.g. args {"-A"} with such a process shuts down
      // silently. The length check keeps args[0] in range.
      if (!(Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Any(p => p.SessionId != Process.GetCurrentProcess().SessionId)
          && args.Length >= 1 && args[0].Equals("-a", StringComparison.OrdinalIgnoreCase)))
      {
        string.Format(CultureInfo.InvariantCulture, "The system server console is already open in the current or another user session on this computer. Only one instance can be open per computer.");
        var diag = new ErrorMessageDialog();
        diag.ShowDialog();
      }
      this.Shutdown();
    }

    /// <summary>
    /// On file created method
    /// </summary>
    /// <param name="sender">Sender object</param>
    /// <param name="e">File System Event Arguments</param>
    private void OnChanged(object sender, FileSystemEventArgs e)
    {
      // The watcher raises events off the UI thread, so window access is marshalled with a
      // synchronous Invoke.
      Current.Dispatcher.Invoke(new Action(() =>
      {       
        Window systemServerConsole = this.MainWindow;

        if (systemServerConsole != null)
        {
          // With more than one owned window, the second one (index 1) is raised and used as the
          // prompt owner; otherwise the main window is.
          Window dialog = systemServerConsole.OwnedWindows.Count > 1 ? systemServerConsole.OwnedWindows[1] : systemServerConsole;
                            
          string caption = string.Format(CultureInfo.CurrentCulture, HDCSResources.SystemServerWindowTitle, BrandingResourceMapper.ProductName);

          string message = string.Format(CultureInfo.CurrentCulture, Messages.SecurityMessage, e.FullPath);

          if (dialog != null)
          {
            dialog.WindowState = WindowState.Normal;
            dialog.Activate();

            // Logged before the state check, so the event is recorded even when the console closes
            // without asking.
            this.LogMessage(message);

            // When the kernel is not running, the console closes without prompting; in the Stopped
            // state the process is also killed at once instead of waiting for shutdown to finish.
            if (KernelHandler.State != ServerStatus.Running)
            {
              this.Shutdown(0);

              if (KernelHandler.State == ServerStatus.Stopped)
              {
                Process.GetCurrentProcess().Kill();
              }

              return;
            }

            // Only while running does the user decide: Yes closes the console, No leaves it open.
            var dialogResult = MessageBox.Show(dialog, message, caption, MessageBoxButton.YesNo);

            if (dialogResult == MessageBoxResult.Yes)
            {
              this.Shutdown();
            }
          }
        }        
      }));      
    }

    private void LogMessage(string message)
    {
      if (this.logger == null)
      {
        var config = new ConfigurationFile();
        // The "session" renderer is registered before the XML configuration is parsed, so layouts
        // in that file that use it can resolve.
        LoadNLogLayoutRenderer("session", typeof(SessionLayoutRenderer));
        LogManager.Configuration = new NLog.Config.XmlLoggingConfiguration(config.XmlConfigFile);
        this.logger = LogManager.GetLogger("SecurityLog");
      }

      this.logger.Error(message);
    }

    private static void LoadNLogLayoutRenderer(string name, Type type)
    {
      Type outValue;
      var layoutRendererFactory = NLog.Config.ConfigurationItemFactory.Default.LayoutRenderers;

      // Registers only when no renderer of that name exists yet, leaving an existing definition in
      // place.
      if (!layoutRendererFactory.TryGetDefinition(name, out outValue))
      {
        layoutRendererFactory.RegisterDefinition(name, type);
      }
    }
        
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called in release mode")]
    private bool GenerateAndValidateChecksum()
    {
      string basePath = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
      ProcessStartInfo processStartInfo = new ProcessStartInfo(Path.Combine(basePath, "Configuration", "MD5Generator.exe"))
                                          {
                                            CreateNoWindow = true,
                                            UseShellExecute = false,
                                            RedirectStandardOutput = true
                                          };
      string RegistryPath = Constants.RegistryKey + @"\";
      
      string serverConfig = @"SystemServer.exe.config";
      string serverConfigPath = Path.Combine(basePath, serverConfig);
      // The path is quoted so a base folder containing spaces reaches the tool as one argument;
      // its standard output is the value compared below.
      processStartInfo.Arguments = "\"" + serverConfigPath + "\"";
      Process process = Process.Start(processStartInfo);
      Debug.Assert(process != null);
      string output = string.Empty;
      string overrideOutput = string.Empty;

      if (process != null)
      {
        // ReadToEnd blocks until the tool closes its output stream.
        output = process.StandardOutput.ReadToEnd();
      }

      string serverOverrideConfig = @"SystemServer.exe.override.config";
      string serverOverrideConfigPath = Path.Combine(Folders.CommonApplicationData, serverOverrideConfig);

      // The override file is optional; without it overrideOutput stays empty and its comparison is
      // skipped.
      if (File.Exists(serverOverrideConfigPath))
      {
        processStartInfo.Arguments = "\"" + serverOverrideConfigPath + "\"";
        Process processOverride = Process.Start(processStartInfo);

        if (processOverride != null)
        {
          overrideOutput = processOverride.StandardOutput.ReadToEnd();
        }
      }

      string systemServerValue = RegistryHelper.GetRegistryKeyValue(RegistryPath, "ServerConfigKey", false);
      string systemServerOverrideValue = RegistryHelper.GetRegistryKeyValue(RegistryPath, "OverrideServerConfigKey", true);

      // When a service with this exact name is installed, the override value is read again with
      // the flag set to false.
      if (ServiceController.GetServices().Any(s => s.ServiceName == "SE-ServerManager-ElbeViaProcessExpert"))
      {
        systemServerOverrideValue = RegistryHelper.GetRegistryKeyValue(RegistryPath, "OverrideServerConfigKey", false);
      }

      // Comparison is by exact string: startup fails if the base output differs from its registry
      // value, or if override output exists and differs from its value, e.g. no override file
      // means only the base pair is checked.
      if (systemServerValue != output || (overrideOutput.Length != 0 && overrideOutput != systemServerOverrideValue))
      {
        MessageBox.Show(string.Format(JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.CannotStartServerMessage, BrandingResourceMapper.ProductName), string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
        Shutdown();
        return false;
      }
      
      return true;
    }
    

    private void TaskSchedulerOnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
    {
      // Only an initialized handler service marks the exception observed; otherwise a dump is
      // written and the application exits with code 0.
      if (ExceptionHandlerSvc.Initialized)
      {
        ExceptionHandlerSvc.Instance.Handle(unobservedTaskExceptionEventArgs.Exception, ExceptionSeverity.Error);
        unobservedTaskExceptionEventArgs.SetObserved();
      }
      else
      {
        MiniDumpManager.Instance.CreateMiniDump();
        Current.Shutdown(0);
      }
    }

    private void CurrentOnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs)
    {
      if (ExceptionHandlerSvc.Initialized)
      {
        ExceptionHandlerSvc.Instance.Handle(dispatcherUnhandledExceptionEventArgs.Exception, ExceptionSeverity.Error);
        // Marking it handled keeps the dispatcher running after the service has processed it.
        dispatcherUnhandledExceptionEventArgs.Handled = true;
      }
      else
      {
        MiniDumpManager.Instance.CreateMiniDump();
        Current.Shutdown(0);
      }
    }

    private void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
    {
      // Severity is raised to FatalError and a dump is taken only when the runtime reports the
      // process is terminating.
      ExceptionSeverity severity = ExceptionSeverity.Warning;

      if (unhandledExceptionEventArgs.IsTerminating)
      {
        severity = ExceptionSeverity.FatalError;
      }

      ExceptionHandlerSvc.Instance.Handle(unhandledExceptionEventArgs.ExceptionObject as Exception, severity);

      if (unhandledExceptionEventArgs.IsTerminating)
      {
        MiniDumpManager.Instance.CreateMiniDump();
      }
    }
    #endregion    
  }
}
