using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;

namespace JaldeMex.ProcessExpert.Kernel
{
    /// <summary>
    /// The server console's shell: learns the console commands (the MEF exports of
    /// <see cref="Command"/> in the server's folder) and runs them for the console's user, who is
    /// a plain terminal user (User) until logged on for maintenance.
    /// </summary>
    public static partial class Shell
    {
        private static readonly object Sync = new object();
        private static readonly SortedDictionary<string, Command> Commands = new SortedDictionary<string, Command>(StringComparer.OrdinalIgnoreCase);
        private static CompositionContainer container;
        private static IWriter writer;

        public static IReader Reader { get; set; }

        public static IWriter Writer
        {
            get { return writer ?? (writer = new ConsoleWriter(Console.Out)); }
            set { writer = value; }
        }

        public static TerminalUserRoles MaintenanceUser { get; private set; } = TerminalUserRoles.User;

        /// <summary>
        /// Collects the commands: those of the started server's extensions, or, before it starts,
        /// those found in the server's folder.
        /// </summary>
        public static void LearnCommands()
        {
            var source = Handler.Container;
            if (source == null)
            {
                source = container ?? (container = new CompositionContainer(Handler.LoadCatalog(AppDomain.CurrentDomain.BaseDirectory)));
            }

            lock (Sync)
            {
                Commands.Clear();
                foreach (var export in source.GetExports<Command>())
                {
                    try
                    {
                        Commands[export.Value.FullName] = export.Value;
                    }
                    catch (Exception ex) when (ex is CompositionException || ex is TypeLoadException || ex is System.IO.FileNotFoundException)
                    {
                        // A command that can't be made here (a part it needs is missing) is left out.
                        Loggers.Server.Warn(ex, "A console command could not be loaded");
                    }
                }
            }
        }

        /// <summary>
        /// Runs the command the words name (group and name, or name), with the words after it;
        /// <paramref name="postExecute"/> runs when it is done, on a pool thread when
        /// <paramref name="runInBackground"/>.
        /// </summary>
        public static bool Execute(string[] args, Action postExecute, bool runInBackground)
        {
            if (runInBackground)
            {
                Task.Factory.StartNew(() => Execute(args, postExecute, false));
                return true;
            }

            try
            {
                int used;
                var command = Find(args, out used);
                if (command == null)
                {
                    if (args != null && args.Length > 0)
                    {
                        Writer.WriteColorLine("Orange", "Unknown command '{0}'", string.Join(" ", args));
                    }

                    return false;
                }

                if (!MayRun(command))
                {
                    return false;
                }

                command.SetReaderWriter(Reader ?? new ConsoleReader(Console.In), Writer);
                try
                {
                    return Run(command, args.Skip(used).ToArray());
                }
                catch (Exception ex)
                {
                    Loggers.Server.Error(ex, "The command {0} failed", command.FullName);
                    Writer.WriteColorLine("OrangeRed", "{0} failed: {1}", command.FullName, ex.Message);
                    return false;
                }
            }
            finally
            {
                postExecute?.Invoke();
            }
        }

        /// <summary>
        /// Completes the line typed so far: the command's name, or its argument being typed. Where
        /// several values fit, they are listed and their common start is returned.
        /// </summary>
        public static string Complete(string[] args)
        {
            args = args ?? new string[0];
            int used = 0;
            var command = args.Length > 1 ? Find(args, out used) : null;
            IEnumerable<string> candidates;
            string typed;
            string line;
            if (command == null)
            {
                typed = string.Join(" ", args);
                line = string.Empty;
                lock (Sync)
                {
                    candidates = Commands.Keys.Where(k => k.StartsWith(typed, StringComparison.OrdinalIgnoreCase)).ToList();
                }
            }
            else
            {
                var words = args.Length > used ? args : args.Concat(new[] { string.Empty }).ToArray();
                typed = words[words.Length - 1];
                line = string.Join(" ", words.Take(words.Length - 1)) + " ";
                var completion = command.GetCompletion(new[] { command.FullName }.Concat(words.Skip(used)).ToList());
                candidates = completion == null ? Enumerable.Empty<string>() : completion.Complete(typed).ToList();
            }

            var list = candidates.ToList();
            if (list.Count == 0)
            {
                return line + typed;
            }

            if (list.Count > 1)
            {
                foreach (var candidate in list)
                {
                    Writer.WriteLine(candidate);
                }
            }

            var common = list.Aggregate((a, b) => new string(a.TakeWhile((c, i) => i < b.Length && char.ToUpperInvariant(b[i]) == char.ToUpperInvariant(c)).ToArray()));
            return line + (common.Length < typed.Length ? typed : common);
        }

        /// <summary>
        /// Stops the server if it runs.
        /// </summary>
        public static void Stop()
        {
            if (Handler.State != ServerStatus.Stopped && Handler.State != ServerStatus.StoppedUnsuccessfully)
            {
                Handler.Stop();
            }
        }

        public static void LogOffCurrentUser()
        {
            MaintenanceUser = TerminalUserRoles.User;
        }

        /// <summary>
        /// Enters maintenance with the password of the "shell" section's maintenancePassword; without
        /// one configured, no password is right.
        /// </summary>
        public static bool LoginUser(string password)
        {
            var expected = new ReadOnlyConfiguration().GetParameterValue("shell", "maintenancePassword", null);
            if (string.IsNullOrEmpty(expected) || password != expected)
            {
                return false;
            }

            MaintenanceUser = TerminalUserRoles.Support;
            return true;
        }

        /// <summary>
        /// Runs the command; one that works on the data store (online, on the domain, a database)
        /// runs in a transaction of the global system of the started server, committed when the
        /// command succeeds, under the server's own session. Its live trail runs meanwhile and ends
        /// Completed or Error.
        /// </summary>
        private static bool Run(Command command, string[] args)
        {
            var onData = Prerequisite.Online | Prerequisite.DataProvider | Prerequisite.DatabaseRequired | Prerequisite.Domain | Prerequisite.InProject | Prerequisite.Repository;
            var hub = FoundationServices.PlatformServiceHub.Instance;
            bool done = false;
            var trail = Data.Context.StartLiveTrail(Guid.NewGuid(), command.FullName);
            try
            {
                if ((command.Condition & onData) == Prerequisite.None || hub.DataProviderFactory == null)
                {
                    return done = command.Execute(args);
                }

                var info = new ContextInfo(hub.SystemSession, Data.Context.GlobalName, null, new FoundationEssentials.DataContracts.InvocationInfo { InvocationId = Guid.NewGuid() }, Guid.Empty, Guid.Empty, Environment.MachineName);
                hub.Run(Data.Context.GlobalName, info, context => done = command.Execute(args));
                return done;
            }
            finally
            {
                Data.Context.UpdateLiveTrail(trail, done ? Data.TrailState.Completed : Data.TrailState.Error);
            }
        }

        private static Command Find(string[] args, out int used)
        {
            used = 0;
            if (args == null || args.Length == 0)
            {
                return null;
            }

            Command command;
            lock (Sync)
            {
                if (args.Length > 1 && Commands.TryGetValue(args[0] + " " + args[1], out command))
                {
                    used = 2;
                    return command;
                }

                used = 1;
                return Commands.TryGetValue(args[0], out command) ? command : null;
            }
        }

        /// <summary>
        /// A command runs for the roles its permission allows (any role without one), when the
        /// server is in the state its condition asks for.
        /// </summary>
        private static bool MayRun(Command command)
        {
            var permissions = command.GetType().GetCustomAttributes<KernelCommandPermissionAttribute>(true).ToList();
            if (permissions.Count > 0 && !permissions.Any(p => p.Allows(MaintenanceUser)))
            {
                Writer.WriteColorLine("Orange", "You do not have enough permissions to execute {0}!", command.FullName);
                return false;
            }

            var started = Handler.State == ServerStatus.Started;
            if (command.Condition.HasFlag(CommandCondition.RequiredServerStop) && Handler.State != ServerStatus.Stopped)
            {
                Writer.WriteColorLine("Orange", "{0} needs server to be stopped", command.FullName);
                return false;
            }

            var needsServer = Prerequisite.ServiceRunning | Prerequisite.Logged | Prerequisite.Kernel | Prerequisite.DataProvider | Prerequisite.DatabaseRequired
                | Prerequisite.Online | Prerequisite.Domain | Prerequisite.InProject | Prerequisite.Repository;
            if ((command.Condition & needsServer) != Prerequisite.None && !started)
            {
                Writer.WriteColorLine("Orange", "{0} needs server to be started", command.FullName);
                return false;
            }

            return true;
        }
    }
}
