using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// Where a command is asked for: the environment, the trigger and its arguments.
    /// </summary>
    public class CommandContext
    {
        public CommandInvokingEnvironments CallingEnvironment { get; set; }

        public CommandTriggers Triggers { get; set; }

        public string ExecContextName { get; set; }

        public CommandTriggerArgs TriggerArgs { get; set; }
    }

    /// <summary>
    /// The commands of the loaded assemblies by their <see cref="CommandBindingAttribute"/>s.
    /// </summary>
    public class CommandRegistry
    {
        private readonly object gate = new object();
        private int scannedAssemblies;
        private List<Tuple<Type, CommandBindingAttribute>> bindings = new List<Tuple<Type, CommandBindingAttribute>>();

        /// <summary>
        /// New instances of the commands bound to the target for the context's trigger and
        /// environment, and, where the context names an ExecContextName, of those bound to it under
        /// that category whatever their trigger and environment; in their display order, with the
        /// target and the trigger's arguments set.
        /// </summary>
        public IEnumerable<CommandInfo> GetCommands(object target, CommandContext context)
        {
            foreach (var binding in this.Bindings()
                .Where(b => b.Item2.Matches(target, context.Triggers, context.CallingEnvironment)
                    || (!string.IsNullOrEmpty(context.ExecContextName) && b.Item2.Category == context.ExecContextName && b.Item2.TargetType.IsInstanceOfType(target)))
                .OrderBy(b => b.Item2.DisplayCategory).ThenBy(b => b.Item2.DisplayOrder)
                // A binding that names the trigger comes before one bound to every trigger.
                .ThenBy(b => b.Item2.Triggers == CommandTriggers.All))
            {
                var command = (CommandInfo)Activator.CreateInstance(binding.Item1, true);
                command.Target = target;
                var withArgs = command as StaticTargetCommandWithArgs;
                if (withArgs != null)
                {
                    withArgs.Arguments = context.TriggerArgs;
                }

                yield return command;
            }
        }

        private List<Tuple<Type, CommandBindingAttribute>> Bindings()
        {
            lock (this.gate)
            {
                int loaded = AppDomain.CurrentDomain.GetAssemblies().Length;
                if (loaded != this.scannedAssemblies)
                {
                    this.scannedAssemblies = loaded;
                    this.bindings = KnownTypesProvider.LoadedTypes()
                        .Where(t => typeof(CommandInfo).IsAssignableFrom(t) && !t.IsAbstract)
                        .SelectMany(t => t.GetCustomAttributes<CommandBindingAttribute>(false).Select(b => Tuple.Create(t, b)))
                        .ToList();
                }

                return this.bindings;
            }
        }
    }
}
