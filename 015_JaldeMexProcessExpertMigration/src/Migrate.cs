/*
 * Base for the migration commands. It puts them in the "Migration" group and requires a controller
 * by default. It offers completion for a folder path and an optional "-fast" flag. It gives
 * subclasses a timed, bannered runner and a way to run work inside another system's execution
 * scope.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;

namespace JaldeMex.ProcessExpert.Migration
{
    [Export(typeof(Command))]
    public abstract class Migrate : Command
    {
        #region Overrides of Command

        public override string GroupName => "Migration";

        public override Prerequisite Condition => Prerequisite.Controller;

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // With two tokens the folder argument is being completed. At three, the choices are
            // nothing or "-fast", the flag MigrateRepository reads from arguments[1].
            if (currents.Count == 2)
                return new CompletionPath { OnlyFolder = true };
            if (currents.Count == 3)
                return new CompletionList(new List<string>
                {
                    string.Empty,
                    "-fast"
                });

            return null;
        } 
        #endregion

        public void Measure(string name, Action action)
        {
            WriteLine("~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~");
            WriteLine(name);
            WriteLine("~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~-~");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // If the action throws, the exception propagates and no Finished line is written.
            action(); 
            WriteLine("{0} Finished {1}\\n", name, watch.Elapsed);
        }

        protected static void ExecuteInScope(string system, Action action)
        {
            // Each call builds a new scope from the given system name, the current Info, the
            // platform hub and a fresh DataProviderInitializer. ExecuteRequest then runs the
            // action within that scope.
            var context = new SvcExecutionContextScope(system, SvcExecutionContext.Current.Info, PlatformServiceHub.Instance, new DataProviderInitializer());
            context.ExecuteRequest(action);
        }
    }
}
