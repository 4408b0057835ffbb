using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface to expose services exposed by a specific domain/plugin/extension
    /// </summary>
    public interface IDomainObjectService
    {
        /// <summary>
        /// Identifier to link all calls (commands/queries) to a "session" with the server
        /// </summary>
        Guid EditingSessionId { get; }

        /// <summary>
        /// Gets the System that the DomainObjectService belongs to
        /// </summary>
        string System { get; }

        /// <summary>
        /// Gets the Domain that the Domain.
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Gets a list of commands that can be executed for a give command trigger.
        /// </summary>
        /// <param name="sourceModel">The source model.</param>
        /// <param name="sourceViewModel">The source view model.</param>
        /// <param name="context">The context argument.</param>
        /// <param name="trigger">The trigger that specifies which type of commands are to be retrieved</param>
        /// <param name="onlyClientCommands">Flag for client commands only.</param>
        /// <returns>
        /// The list of commands that can be executed for the given trigger and source
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here")]
        IEnumerable<IContextMenuCommand> GetCommandTriggersCommands(object sourceModel, object sourceViewModel, object context, CommandTriggers trigger, bool onlyClientCommands = false);

        /// <summary>
        /// Gets a list of commands that can be executed for a give command trigger.
        /// </summary>
        /// <param name="sourceModel">The source model.</param>
        /// <param name="sourceViewModel">The source view model.</param>
        /// <param name="context">The context argument.</param>
        /// <param name="trigger">The trigger that specifies which type of commands are to be retrieved</param>
        /// <param name="onlyClientCommands">Flag for client commands only.</param>
        /// <param name="execContextName">Name of the execution context.</param>
        /// <returns>
        /// The list of commands that can be executed for the given trigger and source
        /// </returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        IEnumerable<IContextMenuCommand> GetCommandTriggersCommands(object sourceModel, object sourceViewModel, object context, CommandTriggers trigger, bool onlyClientCommands, string execContextName);

        /// <summary>
        /// Gets a list of commands supported by the domain/plugin for a given context
        /// </summary>
        /// <param name="sourceModel">The source model (as return by <see cref="DomainObject.OpenInstance(FoundationEssentials.QualifiedIdentifier)"/></param>
        /// <param name="sourceViewModel">The ViewModel that has triggered the call to this method. Can be <c>null</c> if uponCreation command are retrieved</param>
        /// <param name="context">The context in which commands should be searched. (e.g. a <see cref="IContextMenuFrame"/>)</param>
        /// <param name="onlyClientCommands">if set to <c>true</c> [only client commands].</param>
        /// <returns>A list of commands supported by the domain/plugin for the given context</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here")]
        IEnumerable<IContextMenuCommand> GetContextMenuCommands(object sourceModel, object sourceViewModel, object context = null, bool onlyClientCommands = false);

        /// <summary>
        /// Returns the server commands the domain supports for the given source and trigger; the
        /// trigger arguments carry the context of the request.
        /// </summary>
        IEnumerable<ServerCommand> GetSupportedCommands(
            object sourceModel,
            object sourceViewModel,
            CommandTriggers trigger,
            CommandTriggerArgs args);

        /// <summary>
        /// Looks up a command matching the trigger for the target and runs it if one is found; the
        /// environment tells where the invocation came from.
        /// </summary>
        CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args, CommandInvokingEnvironments commandInvokingContext);

        /// <summary>
        /// Same as the overload above, from any environment.
        /// </summary>
        CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args);

        /// <summary>
        /// Same as the overload above, but the feedback handler is called before and after the
        /// command and receives any feedback requests raised while it runs.
        /// </summary>
        CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args, CommandInvokingEnvironments commandInvokingContext, IFeedbackHandler commandFeedbackHandler);

        /// <summary>
        /// Runs the given command within the current editing session.
        /// </summary>
        CommandInvocation ExecuteCommand(CommandInfo cmd);

        /// <summary>
        /// Runs the given query within the current editing session.
        /// </summary>
        QueryInvocation ExecuteQuery(QueryInfo query);

        /// <summary>
        /// Editing session lifecycle: start a session, then either commit it, save and keep it
        /// open, or roll it back.
        /// </summary>
        void StartEditingSession();
        void CommitEditingSession();
        void SaveAndContinueInEditingSession();
        void RollbackEditingSession();

        /// <summary>
        /// Sends the user's reply to a feedback request raised by a running command.
        /// </summary>
        void PostFeedback(FeedbackReply reply);

        /// <summary>
        /// Selection variant: each pair holds a selected model and its view model, so commands can
        /// be resolved for several items at once.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Supression is OK here")]
        IEnumerable<IContextMenuCommand> GetContextMenuCommandsForSelection(object sourceModel,
            object sourceViewModel,
            IList<KeyValuePair<object, object>> sourceModelAndViewModel,
            object context = null);

        /// <summary>
        /// Returns the server commands supported for the whole selection of models under the given
        /// trigger.
        /// </summary>
        IEnumerable<ServerCommand> GetSupportedCommandsForSelection(object sourceModel,
        object sourceViewModel,
        IList<object> selectedModels,
        CommandTriggers trigger,
        CommandTriggerArgs triggerArgs);

        /// <summary>
        /// Returns only client-side command infos for the trigger; the overload with an execution
        /// context name narrows them to that context.
        /// </summary>
        List<CommandInfo> GetClientSideCommandInfos(object sourceViewModel, CommandTriggers trigger, CommandTriggerArgs args);

        List<CommandInfo> GetClientSideCommandInfos(object sourceViewModel, CommandTriggers trigger, CommandTriggerArgs args, string execContextName);

       /// <summary>
       /// Returns the client command objects themselves, not their infos.
       /// </summary>
       List<ClientCommand> GetClientCommands(object sourceViewModel, CommandTriggers triggers, CommandTriggerArgs args, string execContextName);

        /// <summary>
        /// Multiselection variants take the view models of the whole selection next to the source
        /// view model.
        /// </summary>
        List<CommandInfo> GetClientSideCommandInfosForMultiselection(object sourceViewModel, List<object> selectedViewModels, CommandTriggers trigger, CommandTriggerArgs args);
		
        List<ClientCommand> GetClientSideCommandsForMultiselection(object sourceViewModel, List<object> selectedViewModels, CommandTriggers trigger, CommandTriggerArgs args);

        /// <summary>
        /// Resolves the client command bound to the pressed hotkey; the variants below return the
        /// info or resolve it for a multiselection.
        /// </summary>
        ClientCommand GetClientCommandForKeyInput(object sourceViewModel, CommandTriggerArgs args, KeyInputGesture hotkey);

        CommandInfo GetClientSideCommandInfoForKeyInput(object sourceViewModel, CommandTriggerArgs args, KeyInputGesture hotkey);
        CommandInfo GetClientMultiselectionCommandInfoForKeyInput(object sourceViewModel, List<object> selectedViewModels, CommandTriggerArgs args, KeyInputGesture hotkey);

        ClientCommand GetClientMultiselectionCommandForKeyInput(object sourceViewModel, List<object> selectedViewModels, CommandTriggerArgs args, KeyInputGesture hotkey);

        /// <summary>
        /// Opens the view frame session; TerminateViewFrameSession closes it again, and its flag
        /// defaults to false.
        /// </summary>
        void InitViewFrameSession();

        void TerminateViewFrameSession(bool TerminateViewFrameSession = false);
    }
}
