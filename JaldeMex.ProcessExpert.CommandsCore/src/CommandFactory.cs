// The client's command factory: the commands bound ([CommandBinding]) to an object for a trigger
// and environment, from the command registry of the loaded assemblies, made ready for a menu.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.CommandsCore
{
    public interface ICommandFactory
    {
        /// <summary>
        /// New commands bound to the target for the context's trigger and environment, initialized
        /// and validated, in display order.
        /// </summary>
        List<CommandInfo> GetCommands(object target, CommandContext context);

        /// <summary>
        /// The multi-target commands bound to the source, aimed at the selected items.
        /// </summary>
        List<CommandInfo> GetCommands(object source, List<object> selectedItems, CommandContext context);

        /// <summary>
        /// The given (server) commands as shown for the view model: display overrides applied,
        /// those not visible left out.
        /// </summary>
        List<CommandInfo> ApplyFiltersFromObject(object viewModel, List<CommandInfo> commands, CommandContext context);

        /// <summary>
        /// A later call for the same target and command type replaces the earlier metadata.
        /// </summary>
        void OverrideMetadata(Type targetType, Type commandType, CommandMetadata metadata);
    }

    public class CommandFactory : ICommandFactory
    {
        /// <summary>
        /// Keyed by target type and command type; the concurrent dictionary lets overrides be added
        /// while ApplyOverride enumerates it.
        /// </summary>
        private readonly ConcurrentDictionary<Tuple<Type, Type>, CommandMetadata> overrides = new ConcurrentDictionary<Tuple<Type, Type>, CommandMetadata>();

        private readonly CommandRegistry registry = new CommandRegistry();

        public List<CommandInfo> GetCommands(object target, CommandContext context)
        {
            return this.Create(target, context, null);
        }

        public List<CommandInfo> GetCommands(object source, List<object> selectedItems, CommandContext context)
        {
            return this.Create(source, context, selectedItems);
        }

        /// <summary>
        /// Changes the given commands in place and filters on IsVisible as it stands, without
        /// validating again.
        /// </summary>
        public List<CommandInfo> ApplyFiltersFromObject(object viewModel, List<CommandInfo> commands, CommandContext context)
        {
            foreach (var command in commands)
            {
                this.ApplyOverride(viewModel, command);
            }

            // Sorted by category, then order: (1,5), (0,9), (1,2) come out as (0,9), (1,2), (1,5).
            return commands.Where(c => c.IsVisible).OrderBy(c => c.DisplayCategory).ThenBy(c => c.DisplayOrder).ToList();
        }

        public void OverrideMetadata(Type targetType, Type commandType, CommandMetadata metadata)
        {
            this.overrides[Tuple.Create(targetType, commandType)] = metadata;
        }

        private List<CommandInfo> Create(object target, CommandContext context, List<object> selectedItems)
        {
            var result = new List<CommandInfo>();
            // A null target or context gives an empty list, not an exception.
            if (target == null || context == null)
            {
                return result;
            }

            var keyContext = context as KeyInputCommandContext;
            // Materialized once, so the anti-commands filtered below and the loop work on the same
            // instances.
            var bound = this.registry.GetCommands(target, context).ToList();
            // The filter sets up each anti-command as it tests it; only those that can execute
            // void other command types.
            var antiCommands = bound.OfType<AntiCommand>().Where(a =>
            {
                a.Target = target;
                a.Initialize();
                return a.CanExecute();
            }).ToList();
            foreach (var command in bound)
            {
                var type = command.GetType();
                // Anti-commands are never offered themselves.
                if (command is AntiCommand || antiCommands.Any(a => a.Voids(type)))
                {
                    continue;
                }

                bool multi = command is StaticMultitargetCommand;
                // Multi-target commands come only from the call with selected items, single-target
                // ones only from the other; with a hotkey, a command must also declare that
                // gesture.
                if ((selectedItems != null) != multi
                    || (keyContext != null && keyContext.Hotkey != null && !IsBoundToGesture(type, keyContext.Hotkey)))
                {
                    continue;
                }

                // A menu offers the commands bound for its trigger, not all those of its frame's category.
                var binding = type.GetCustomAttributes<CommandBindingAttribute>(false)
                    .FirstOrDefault(b => b.Matches(target, context.Triggers, context.CallingEnvironment));
                if (binding == null)
                {
                    continue;
                }

                // A single target still gets a one-item list.
                command.AllTargets = selectedItems ?? new List<object> { target };
                command.Trigger = context.Triggers;
                command.DisplayCategory = binding.DisplayCategory;
                command.DisplayOrder = binding.DisplayOrder;
                if (keyContext != null)
                {
                    command.Hotkey = keyContext.Hotkey;
                }

                // The override comes before Initialize, so values Initialize sets itself are not
                // overwritten by it.
                this.ApplyOverride(target, command);
                command.Initialize();
                command.ValidateVisibility();
                // Only visible commands are checked for CanExecute and kept, so a returned command
                // may still be disabled.
                if (command.IsVisible)
                {
                    command.ValidateCanExecute();
                    result.Add(command);
                }
            }

            return result.OrderBy(c => c.DisplayCategory).ThenBy(c => c.DisplayOrder).ToList();
        }

        private static bool IsBoundToGesture(Type commandType, KeyInputGesture gesture)
        {
            // Inherited gesture attributes count too; a match needs the same modifiers and the
            // same keys in the same order.
            return commandType.GetCustomAttributes<KeyInputGestureBindingAttribute>(true).Any(a =>
                a.Gesture.Modifiers == gesture.Modifiers && a.Gesture.Keys.SequenceEqual(gesture.Keys));
        }

        private void ApplyOverride(object target, CommandInfo command)
        {
            if (target == null)
            {
                return;
            }

            foreach (var entry in this.overrides)
            {
                // An override for a base type applies to derived targets, but the command type
                // must match exactly; where several match, the last enumerated wins, and a
                // ConcurrentDictionary's order is not fixed.
                if (entry.Key.Item2 == command.GetType() && entry.Key.Item1.IsInstanceOfType(target))
                {
                    command.DisplayCategory = (int)entry.Value.DisplayCategory;
                    command.DisplayOrder = entry.Value.DisplayOrder;
                    // Category and order are always overwritten; a null name keeps the command's
                    // own.
                    if (entry.Value.DisplayName != null)
                    {
                        command.DisplayName = entry.Value.DisplayName;
                    }
                }
            }
        }
    }
}
