/*
 * Serves client queries and tells clients which commands to offer. ExecuteQuery hands the query,
 * with the caller's info, to CommandService.Run. The three command operations all go through
 * Initialize and differ only in how commands are found and whether a selection replaces their
 * targets. Initialize works inside one ServiceHub run of the caller's system and resolves the
 * source model and each command's targets against that run's data provider. It then initializes
 * the command and sets its enabled state and visibility. Every operation is wrapped in
 * CommandService.Fault, and per-call instancing keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// The service the clients send their queries to, and ask which commands they may offer.
    /// </summary>
    [ServiceContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.Services")]
    [ServiceKnownType("GetKnownTypes", typeof(KnownTypesProvider))]
    public interface IQueryService
    {
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        [DataContractFormat, TypeNameResolverBehavior]
        Result ExecuteQuery(QueryInfo query);

        /// <summary>The user commands bound to the model for the trigger, initialized on it.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        [DataContractFormat, TypeNameResolverBehavior]
        Result GetServerCommands(object sourceModel, CommandTriggers trigger, CommandInvokingEnvironments environment, CommandTriggerArgs args);

        /// <summary>The multi-target commands bound to the model for the trigger, initialized on the selection.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        [DataContractFormat, TypeNameResolverBehavior]
        Result GetMultiselectionCommands(object sourceModel, IList<object> selectedModels, CommandTriggers trigger, CommandInvokingEnvironments environment, CommandTriggerArgs args);

        /// <summary>The given commands initialized on their targets, in the same order.</summary>
        [OperationContract]
        [FaultContract(typeof(ServerInternalFault))]
        [DataContractFormat, TypeNameResolverBehavior]
        Result GetInitializeCommands(List<UserCommand> commands);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false, IncludeExceptionDetailInFaults = false)]
    public class QueryService : IQueryService
    {
        [DataContractFormat]
        public Result ExecuteQuery(QueryInfo query)
        {
            return CommandService.Fault(() => CommandService.Run(query, CommandService.CallerInfo(), false), r => r);
        }

        [DataContractFormat]
        public Result GetServerCommands(object sourceModel, CommandTriggers trigger, CommandInvokingEnvironments environment, CommandTriggerArgs args)
        {
            var context = new CommandContext { Triggers = trigger, CallingEnvironment = environment, TriggerArgs = args };
            // Only UserCommand entries are kept, widened to a list of CommandInfo; with no
            // selection, each command keeps its own AllTargets, resolved.
            return Initialize<CommandInfo>(sourceModel, target => ServiceHub.Instance.CommandRegistry.GetCommands(target, context).OfType<UserCommand>().ToList<CommandInfo>(), null);
        }

        [DataContractFormat]
        public Result GetMultiselectionCommands(object sourceModel, IList<object> selectedModels, CommandTriggers trigger, CommandInvokingEnvironments environment, CommandTriggerArgs args)
        {
            var context = new CommandContext { Triggers = trigger, CallingEnvironment = environment, TriggerArgs = args };
            // Only StaticMultitargetCommand entries are kept, and selectedModels replace the
            // AllTargets of every one of them.
            return Initialize<CommandInfo>(sourceModel, target => ServiceHub.Instance.CommandRegistry.GetCommands(target, context).OfType<StaticMultitargetCommand>().ToList<CommandInfo>(), selectedModels);
        }

        [DataContractFormat]
        public Result GetInitializeCommands(List<UserCommand> commands)
        {
            // The client's own commands are returned as given, whatever the target; with no source
            // model, the system is taken from the caller info first.
            return Initialize<UserCommand>(null, target => commands, null);
        }

        /// <summary>
        /// Finds the commands in a transaction of the caller's system, initializes each on its
        /// (reopened) targets and rolls back: asking changes nothing.
        /// </summary>
        private static Result Initialize<T>(object sourceModel, Func<object, List<T>> find, IList<object> selection) where T : CommandInfo
        {
            return CommandService.Fault(() =>
            {
                ContextInfo info = CommandService.CallerInfo();
                var result = new ResultObjectList<T> { IsSuccess = true };
                // The system is the caller's, else the source model's, else the empty string.
                ServiceHub.Instance.Run(info.System ?? CommandService.SystemOf(sourceModel) ?? string.Empty, info, context =>
                {
                    // find receives the source model as resolved by this run's data provider.
                    result.Result = find(CommandService.Resolve(context.DataProvider, sourceModel));
                    foreach (T command in result.Result)
                    {
                        command.Target = CommandService.Resolve(context.DataProvider, command.Target);
                        // A given selection wins over the command's own targets; if both are null,
                        // AllTargets stays null. With three selected models, AllTargets becomes
                        // those three, resolved and in the same order.
                        command.AllTargets = (selection ?? command.AllTargets)?.Select(t => CommandService.Resolve(context.DataProvider, t)).ToList();
                        CommandService.ResolveMembers(context.DataProvider, command);
                        // Initialize runs only after the target, the targets and the members are
                        // resolved, and CanExecute runs only after Initialize. Only CanExecute is
                        // guarded, so a throw from Initialize or ValidateVisibility leaves the
                        // loop and goes to Fault.
                        command.Initialize();
                        command.IsEnabled = Enabled(command);
                        command.ValidateVisibility();
                    }

                    // The false return is what makes Run roll back; result was filled inside the
                    // run and is returned after it.
                    return false;
                });
                return result;
            }, r => r);
        }

        /// <summary>A command that can't tell on the menu's arguments (it throws) is offered disabled, with the reason.</summary>
        private static bool Enabled(CommandInfo command)
        {
            // Catching every exception keeps one faulty command from failing the whole list; a
            // plain false from CanExecute leaves ReasonIfDisabled as the command set it.
            try
            {
                return command.CanExecute();
            }
            catch (Exception ex)
            {
                command.ReasonIfDisabled = ex.Message;
                return false;
            }
        }
    }
}
