/*
 * Imports template library files into an empty database as a local-connection kernel command.
 * Execute may ask for an offline-security password in a modal window on its own STA thread, and
 * without arguments it collects the .sbk files from the configured import folder next to the
 * executing assembly. Import runs one Import command per file against Root.Instance. If a password
 * was entered, it then publishes a conversion message and stores the password, and it records
 * success or failure with the audit provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Threading;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Events;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Commands;
using System.Windows.Threading;
using System.Windows;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Templatization.KernelCommands
{
    [Export(typeof(FoundationEssentials.KernelCommands.Command))]
    public class DashboardImport : FoundationEssentials.KernelCommands.Command
    {
        #region Public Properties

        public override string GroupName
        {
            get { return "Import"; }
        }

        public override string Name
        {
            get { return "Library"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.LocalConnectionOnly; }
        }
        #endregion

        #region Public methods

        public override bool Execute(string[] args)
        {
            // Import needs an empty database, so the presence of any BaseTemplate prints a message
            // and returns false before anything else happens.
            if(SvcExecutionContext.Current.DataProvider.Any<BaseTemplate>())
            {
                WriteLine("To execute the import process you need an empty database.");
                return false;
            }
            // Stays empty unless the password window is shown and closed; Import skips the
            // password steps when it is null or empty.
            string password = string.Empty;
            // Explicit file arguments skip both the password prompt and the folder scan, so such
            // an import never stores a password.
            if (args == null || args.Length == 0)
            {
                if (Core.Helper.OfflinePasswordHelper.IsOfflineSecuritySettingEnabled())
                {
                    // The calling thread waits on this event until the window has closed and the
                    // password has been captured.
                    AutoResetEvent waitevent = new AutoResetEvent(false);
                    Thread t = new Thread(() =>
                    {
                        var gtViewModel = new ManageOfflinePasswordViewModel("Global Templates");
                        var viewModels = new List<ManageOfflinePasswordViewModel>() { gtViewModel };
                        var managePassword = new ManagePassword(viewModels, "The password is used as control constituent password for templates and enables file encryption.");
                        Window window = new Window()
                        {
                            Title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", "Global Templates", "Manage Password"),
                            Content = managePassword,
                            Height = 400,
                            Width = 500,
                            ResizeMode = ResizeMode.NoResize,
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        };
                        window.Closed += (s, e) =>
                        {
                            password = gtViewModel.NewPassword;
                            // Queuing the shutdown lets Dispatcher.Run below return once the
                            // dialog is gone, which ends the thread.
                            Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Background);
                            waitevent.Set();
                        };
                        window.ShowDialog();
                        Dispatcher.Run();
                    });
                    // WPF windows require a single-threaded apartment, and as a background thread
                    // it cannot keep the process alive.
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    t.Start();
                    waitevent.WaitOne();
                }

                var importFolder = SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValue("templates", "import");
                // Path.Combine joins the configured value to the assembly folder, and a rooted
                // value replaces that folder; GetFullPath then resolves segments such as "..".
                var computerDevicesPath = Path.GetFullPath(Path.Combine(AssemblyHelper.GetPath(Assembly.GetExecutingAssembly()), importFolder));
                // A missing folder leaves args as it was. A folder with no .sbk files gives an
                // empty array, which passes the null check, imports nothing and still audits
                // success.
                if (Directory.Exists(computerDevicesPath))
                {
                    var files = Directory.GetFiles(computerDevicesPath, "*.sbk");
                    args = files;
                }
            }
            if (args == null)
            {
                WriteLine("To execute the import process you need a sbk file.");
                return false;
            }
            // If Import throws, the exception leaves Execute, and Measure never prints its
            // finished line.
            Measure("Import Library", () => Import(args, password));
            return true;
        }

        private static void Import(IEnumerable<string> args, string password)
        {
            try
            {
                // The query is deferred, so each Import is built only when the loop below reaches
                // its file.
                var imports = from arg in args
                              select new Import
                              {
                                  Target = Root.Instance,
                                  ImportFile = arg,
                                  KeepFileInMemory = true,
                                  FromServerDashboard = true,
                              };

                foreach (var import in imports)
                {
                    import.Execute();
                }
                // Runs only after every file has imported without throwing.
                if(!string.IsNullOrEmpty(password))
                {
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(Root.Instance, new ConvertMigrationFileAndSaveProjectFile
                    {
                        ApplicationPassword = password
                    });
                    Root.Instance.StoreTemplateOfflineSecurityPassword(password);
                }
            }
            catch (Exception)
            {
                // The failure is audited, and the same exception is rethrown with its stack
                // intact.
                SvcExecutionContext.Current.AuditProvider.Failed();
                throw;
            }
            SvcExecutionContext.Current.AuditProvider.Success();
        }

        private void Measure(string name, Action action)
        {
            WriteLine("~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~");
            WriteLine(name);
            WriteLine("~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~");
            var watch = Stopwatch.StartNew();

            action();
            WriteLine("{0} Finished {1}", name, watch.Elapsed);
        }


        #endregion

        #region ICommand Members

        /// <summary>
        /// Path completion is offered only when exactly two tokens are present; otherwise the
        /// result is null.
        /// </summary>
        public override ICompletion GetCompletion(IList<string> currents)
        {
            return currents.Count == 2 ? new CompletionPath() : null;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Import a templatization Sbk file");
        }

        #endregion
    }
}
