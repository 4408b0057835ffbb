/*
 * Builds and runs commands, queries and sessions for one view frame, or for the Global system when
 * no frame is given. Each instance holds the frame's system, domain, frame id, execution context
 * name and environment, and passes work to the shared ClientContext host. Commands and queries
 * become invocations, each dispatched under a new transaction built from a ViewContext. The
 * editing session id is the one piece of changing state: StartEditingSession sets it, Commit and
 * Rollback clear it, and the shared Context is kept in step. Command lists combine server commands
 * from the query service with client commands from the command factory. Well-known commands are
 * initialized in one batched server query, and context-menu separators are then applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Utilities.CodeContract;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <inheritdoc/>
    /// <threadsafety static="true" instance="false"/>
    public class DomainObjectService : IDomainObjectService
    {
        /// <summary>
        /// Gets the query service
        /// </summary>
        private IQueryService QueryProxy => ClientContext.Instance.Host.CommunicationObject.GetService<IQueryService>(System, Domain, EditingSessionId);

        #region Public Members

		/// <inheritdoc />
		public event EventHandler Disposed;

        /// <inheritdoc/>
        public Guid EditingSessionId { get; private set; }

        /// <inheritdoc/>
        public string System { get; private set; }

        /// <inheritdoc/>
        public string Domain { get; private set; }

        /// <inheritdoc/>
        public Guid FrameId { get; private set; }

        /// <inheritdoc/>
        public CommandInvokingEnvironments EnvironmentType { get; private set; }

        /// <inheritdoc/>
        public string ExecutionContextName { get; private set; }

        /// <inheritdoc/>
        public ViewContext Context { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectService" /> class for the Global system, outside any frame.
        /// </summary>
        public DomainObjectService()
            : this("Global", "Global", Guid.Empty, string.Empty, CommandInvokingEnvironments.Server)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectService" /> class.
        /// </summary>
        /// <param name="frame">View frame</param>
        public DomainObjectService(IViewFrame frame)
            : this(frame.System, frame.Domain, frame.FrameId, frame.InternalName, frame.Content.EnvironmentType)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectService" /> class.
        /// </summary>
        /// <param name="frame">View frame.</param>
        /// <param name="environments">The CommandInvokingEnvironments.</param>
        public DomainObjectService(IViewFrame frame, CommandInvokingEnvironments environments)
            : this(frame.System, frame.Domain, frame.FrameId, frame.InternalName, environments)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectService" /> class.
        /// </summary>
        /// <param name="system">Owner system</param>
        /// <param name="domain">Owner domain</param>
        /// <param name="ownerFrameId">Owner frame identifier</param>
        /// <param name="frameInternalName">View frame internal name</param>
        /// <param name="environmentType">Owner environment type</param>
        public DomainObjectService(
            string system,
            string domain,
            Guid ownerFrameId,
            string frameInternalName,
            CommandInvokingEnvironments environmentType)
        {
            // The identity values are set only here and never change afterwards. Only
            // EditingSessionId changes later; it starts as Guid.Empty, which every session method
            // treats as "no session open".
            System = system;
            Domain = domain;
            FrameId = ownerFrameId;
            EnvironmentType = environmentType;
            ExecutionContextName = frameInternalName;
            EditingSessionId = Guid.Empty;

            // Context is created once and reused by InitViewFrameSession,
            // TerminateViewFrameSession and the trigger overloads. The session methods update its
            // EditingSessionId in place so it always matches the property.
            Context = new ViewContext(FrameId, ExecutionContextName, System, Domain)
            {
                EditingSessionId = EditingSessionId
            };
        }
        #endregion

        #region IDomainObjectService Members

        /// <inheritdoc/>
        public void PostFeedback(FeedbackReply reply)
        {
            // The reply goes straight to the host communication object; no frame, domain or
            // session data from this instance is added to it.
            ClientContext.Instance.Host.CommunicationObject.PostFeedbackReply(reply);
        }

        /// <inheritdoc/>
        public CommandInvocation ExecuteCommand(CommandInfo cmd)
        {
            // A new ViewContext is built for each call from the current property values. The
            // command therefore takes the session id current at the time of the call, and a later
            // Commit or Rollback does not change the context this invocation already holds.
            var viewContext = new ViewContext(FrameId, ExecutionContextName, System, Domain) { EditingSessionId = EditingSessionId };
            var invocation = new CommandInvocation(ClientContext.Instance.Host.TransactionManager.CreateNew(viewContext), cmd, viewContext);
            // Dispatch runs before the invocation is returned, so the caller receives an
            // invocation that has already been dispatched, not one it must start itself.
            invocation.Dispatch();
            return invocation;
        }

        /// <inheritdoc/>
        public QueryInvocation ExecuteQuery(QueryInfo query)
        {
            // Same pattern as ExecuteCommand: a ViewContext made per call with the current editing
            // session id, its own transaction, and dispatch before return.
            var viewContext = new ViewContext(FrameId, ExecutionContextName, System, Domain) { EditingSessionId = EditingSessionId };
            var invocation = new QueryInvocation(ClientContext.Instance.Host.TransactionManager.CreateNew(viewContext), query, viewContext);
            invocation.Dispatch();
            return invocation;
        }

        /// <inheritdoc/>
        public void StartEditingSession()
        {
            // Calling this while a session is open does nothing and keeps the existing id, so a
            // second call never requests a second in-memory edition.
            if (EditingSessionId == Guid.Empty)
            {
                // The server issues the session id for System only. Both the property and the
                // shared Context take it, so QueryProxy and the trigger invocations use it from
                // this point on.
                EditingSessionId = ClientContext.Instance.Host.CommunicationObject.Session.InitInMemoryLongEdition(System);
                Context.EditingSessionId = EditingSessionId;
            }
        }

        /// <inheritdoc/>
        public void CommitEditingSession()
        {
            // Commit, SaveAndContinue and Rollback all do nothing when EditingSessionId is
            // Guid.Empty.
            if (EditingSessionId != Guid.Empty)
            {
                ClientContext.Instance.Host.CommunicationObject.Session.CommitInMemoryLongEdition(System, Domain, EditingSessionId, FrameId);
                // Clearing both the property and Context ends the session on the client. Later
                // Commit or Rollback calls then do nothing until StartEditingSession runs again.
                EditingSessionId = Guid.Empty;
                Context.EditingSessionId = Guid.Empty;
            }
        }

        /// <inheritdoc/>
        public void SaveAndContinueInEditingSession()
        {
            if (EditingSessionId != Guid.Empty)
            {
                // Unlike commit, the id is kept here, so the same editing session stays open for
                // further changes.
                ClientContext.Instance.Host.CommunicationObject.Session.SaveAndContinueInMemoryLongEdition(System, Domain, EditingSessionId, FrameId);
            }
        }

        /// <inheritdoc />
        public void InitViewFrameSession()
        {
            // Registration runs as a GenericInvocation under a new transaction built from the
            // shared Context, with the private overload below as its work.
            var invocation = new GenericInvocation(ClientContext.Instance.Host.TransactionManager.CreateNew(Context), InitViewFrameSession);
            invocation.Dispatch();
        }

        /// <inheritdoc />
        private void InitViewFrameSession(CancellationToken token)
        {
            // The frame is registered by frame id, system and execution context name; the token is
            // not read.
            ClientContext.Instance.Host.CommunicationObject.Session.RegisterViewFrameSession(FrameId, System, ExecutionContextName);
        }

		/// <inheritdoc />
		public void TerminateViewFrameSession(bool isMultiViewFrameSession = false)
		{
			// A single transaction carries whichever unregister call the flag selects: the
			// multi-view variant when it is true, the single-frame one otherwise.
			var transaction = ClientContext.Instance.Host.TransactionManager.CreateNew(Context);
			var invocation = isMultiViewFrameSession ? new GenericInvocation(transaction, this.TerminateMultiViewFrameSession) : new GenericInvocation(transaction, this.TerminateViewFrameSession);
			invocation.Dispatch();
            // Disposed is raised, with null event args, from the completion callback. Subscribers
            // are therefore notified only after the unregister invocation completes.
            invocation.OnInvocationCompleted(() => { Disposed?.Invoke(this, null); });
        }

		/// <inheritdoc />
		private void TerminateViewFrameSession(CancellationToken token)
        {
            // Only the frame id is sent to the server for unregistering.
            ClientContext.Instance.Host.CommunicationObject.Session.UnregisterViewFrameSession(this.FrameId);
        }

		/// <summary>
		/// Tells the server to terminate the frame session.
		/// </summary>
		/// <param name="token"></param>
		private void TerminateMultiViewFrameSession(CancellationToken token)
		{
            // Chosen when TerminateViewFrameSession is called with isMultiViewFrameSession set to
            // true; like the single-frame variant, it is keyed only by frame id.
            ClientContext.Instance.Host.CommunicationObject.Session.UnregisterMulitViewFrameSession(this.FrameId);
        }

        /// <inheritdoc/>
        public void RollbackEditingSession()
        {
            // Rollback sends only System and the session id. Both copies of the id are then
            // cleared, as CommitEditingSession does.
            if (EditingSessionId != Guid.Empty)
            {
                ClientContext.Instance.Host.CommunicationObject.Session.RollbackInMemoryLongEdition(System, EditingSessionId);
                EditingSessionId = Guid.Empty;
                Context.EditingSessionId = Guid.Empty;
            }
        }

        /// <inheritdoc/>
        public CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args, CommandInvokingEnvironments commandInvokingContext)
        {
            // Uses the shared Context, so the command carries whatever editing session is open at
            // call time. commandInvokingContext is passed to the invocation unchanged.
            var invocation =
                new CommandInvocation(
                    ClientContext.Instance.Host.TransactionManager.CreateNew(Context),
                    Context,
                    target,
                    cmdTrigger,
                    args,
                    commandInvokingContext);
            invocation.Dispatch();
            return invocation;
        }
        /// <inheritdoc/>
        public CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args)
        {
            // This overload passes CommandInvokingEnvironments.All as the environment.
            return this.TryExecuteCommandUsingTrigger(target, cmdTrigger, args, CommandInvokingEnvironments.All);
        }

        /// <inheritdoc/>
        public CommandInvocation TryExecuteCommandUsingTrigger(object target, CommandTriggers cmdTrigger, CommandTriggerArgs args, CommandInvokingEnvironments commandInvokingContext, IFeedbackHandler commandFeedbackHandler)
        {
            // Built exactly like the four-argument overload; the only addition is the feedback
            // subscription below.
            var invocation =
               new CommandInvocation(
                   ClientContext.Instance.Host.TransactionManager.CreateNew(Context),
                   Context,
                   target,
                   cmdTrigger,
                   args,
                   commandInvokingContext);
            
            invocation.Dispatch();

            // Sends the invocation's feedback to the supplied handler. commandFeedbackHandler must
            // be non-null, because its method is bound to a delegate here.
            invocation.Subscribe(commandFeedbackHandler.ProcessCommandFeedback);

            return invocation;
        }


        #endregion
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public IEnumerable<IContextMenuCommand> GetCommandTriggersCommands(object sourceModel, object sourceViewModel, object context, CommandTriggers trigger, bool onlyClientCommands = false)
        {
            // Starts as an empty list, so while a context menu is already shown the caller gets an
            // empty sequence, not null.
            IEnumerable<IContextMenuCommand> result = new List<IContextMenuCommand>();

            // Need to find out if this is caused by a context menu
            if (!ViewModelHelper.IsContextMenuShown(sourceViewModel))
            {
                // Passes this instance's ExecutionContextName; the overload below takes the name
                // explicitly, so callers can supply a different one.
                result = GetCommandTriggersCommands(sourceModel, sourceViewModel, context, trigger, onlyClientCommands, ExecutionContextName);
            }

            return result;
        }

        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        public IEnumerable<IContextMenuCommand> GetCommandTriggersCommands(object sourceModel, object sourceViewModel, object context, CommandTriggers trigger, bool onlyClientCommands, string execContextName)
        {
            // The list is built in a local function that runs through
            // PresentationHelper.ExecuteActionWithMouseBusy. The function writes its result into
            // orderedResult only at its end, so the initial empty list remains if it throws before
            // then.
            IEnumerable<IContextMenuCommand> orderedResult = new List<IContextMenuCommand>();
            void action()
            {
                var result = new List<IContextMenuCommand>();
                // When onlyClientCommands is true, the server query is skipped entirely.
                if (!onlyClientCommands)
                {
                    // Server commands are added first, so they come before client commands in the
                    // final list; trigger args are passed as null.
                    result.AddRange(GetSupportedCommands(sourceModel, sourceViewModel, trigger, null));
                }

                var clientCommandInfos = GetClientSideCommandInfos(sourceViewModel, trigger, null, execContextName);
                if (clientCommandInfos != null)
                {
                    // Each client command info is wrapped as a ClientCommand bound to the source
                    // view model and added after the server commands.
                    result.AddRange(clientCommandInfos.Select(commandInfo => new ClientCommand(commandInfo as UserCommand, sourceViewModel)));
                }

                foreach (var command in result)
                {
                    // Submenus get their separators first; the top-level list is handled last, in
                    // the next step.
                    if (command.SubmenuCommands.Count > 0)
                    {
                        ContextMenuHelper.SetSeparatorForContextMenuCommands(command.SubmenuCommands);
                    }
                }

			    // The helper's return value becomes the top-level result and replaces the empty
			    // default. For the submenus above, its return value is not kept.
			    orderedResult = ContextMenuHelper.SetSeparatorForContextMenuCommands(result);
            }

            try
            {
                // Only ServiceNotAvailableException is caught and reported at SystemInformation
                // severity, and the empty list is returned in that case. Any other exception
                // propagates to the caller.
                PresentationHelper.ExecuteActionWithMouseBusy(action);
            }
            catch (ServiceNotAvailableException ex)
            {
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);
            }

            return orderedResult;
        }
        
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public IEnumerable<IContextMenuCommand> GetContextMenuCommands(object sourceModel, object sourceViewModel, object context = null, bool onlyClientCommands = false)
        {
            // Entry point for context menus: it runs the Menu trigger through the same path,
            // including the check that returns nothing while a context menu is already shown.
            return this.GetCommandTriggersCommands(sourceModel, sourceViewModel, context, CommandTriggers.Menu, onlyClientCommands);
        }

        /// <summary>
        /// Get commands for the given model, this type of context menu is multiselection.
        /// </summary>
        /// <param name="sourceModel">Model which will provided the commands.</param>
        /// <param name="sourceViewModel">View Model which will provided the commands.</param>
        /// <param name="sourceModelAndViewModel">Selected models and their view models from context menu. </param>
        /// <param name="context">Context menu args.</param>
        /// <returns>IEnumerable with UserCommands.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Supression is OK here")]
        public IEnumerable<IContextMenuCommand> GetContextMenuCommandsForSelection(object sourceModel, object sourceViewModel, IList<KeyValuePair<object, object>> sourceModelAndViewModel, object context = null)
        {
            // Stays null if any step fails, because every exception is caught below. Callers must
            // therefore accept a null result here, unlike the single-selection path, which returns
            // an empty list.
            IEnumerable<IContextMenuCommand> result = null;
            try
            {
                //For very light or very complex scenarios the server side query needs: 60ms-2.5sec, so instead of changing the cursor only after 1 sec
                //which means you don't see feedback for 60ms scenarios and you see it unnecessary for 2.5 sec scenarios, we set waitcursor showing immediatelly
                //and remove it when we are done..
                global::System.Windows.Input.Mouse.OverrideCursor = global::System.Windows.Input.Cursors.Wait;
                List<IContextMenuCommand> resultList = new List<IContextMenuCommand>();
                // The server side receives the selected models (the pair Keys) and the client side
                // receives their view models (the Values). Each pair must therefore keep a model
                // together with its own view model.
                resultList.AddRange(this.GetSupportedCommandsForSelection(sourceModel, sourceViewModel, sourceModelAndViewModel.Select(i => i.Key).ToList(), CommandTriggers.Menu, null));
                var clientCommandInfos = this.GetClientSideCommandInfosForMultiselection(sourceViewModel, sourceModelAndViewModel.Select(i => i.Value).ToList(), CommandTriggers.Menu, null);
                if (clientCommandInfos != null)
                {
                    resultList.AddRange(clientCommandInfos.Select(commandInfo => new ClientCommand(commandInfo as UserCommand, sourceViewModel)));
                }

                // Separators are set on the top-level list here; submenus are not processed as
                // they are in GetCommandTriggersCommands.
                result = ContextMenuHelper.SetSeparatorForContextMenuCommands(resultList);
            }
            catch (Exception ex)
            {
                // Any exception, not only ServiceNotAvailableException, is reported at
                // SystemInformation severity, and the finally block still resets the cursor.
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);
            }
            finally
            {
                //We don't want to show cursor as busy if something goes wrong
                global::System.Windows.Input.Mouse.OverrideCursor = null;
            }

            return result;
        }

        /// <inheritdoc/>
        public IEnumerable<ServerCommand> GetSupportedCommands(object sourceModel, object sourceViewModel, CommandTriggers trigger, CommandTriggerArgs args)
        {
            // Returns an empty list when the query fails, reports a fault, or returns something
            // other than a ResultObjectList<CommandInfo>.
            var commands = new List<ServerCommand>();

            // The server is asked through QueryProxy, and so within the current editing session,
            // for the model's commands for this trigger and this instance's environment.
            var result = this.QueryProxy.GetServerCommands(sourceModel, trigger, this.EnvironmentType, args);
            if (result.IsSuccess && result.Fault == null)
            {
                // The context describes the caller (environment, trigger, execution context name,
                // args) so the command factory can filter the server's list against the view
                // model.
                var ctx = new CommandContext
                {
                    CallingEnvironment = this.EnvironmentType,
                    Triggers = trigger,
                    ExecContextName = ExecutionContextName,
                    TriggerArgs = args
                };

                var cmdInfos = result as ResultObjectList<CommandInfo>;
                if (cmdInfos != null)
                {
                    // Filtering replaces the Result list. Only UserCommand entries become
                    // ServerCommand wrappers, and each wrapper holds a reference back to this
                    // service.
                    cmdInfos.Result = ClientContext.Instance.Host.CommandFactory.ApplyFiltersFromObject(sourceViewModel, cmdInfos.Result.ToList(), ctx);
                    commands.AddRange(cmdInfos.Result.OfType<UserCommand>().Select(commandInfo => new ServerCommand(commandInfo, sourceViewModel, this)));
                }
            }

            return commands;
        }

        public IEnumerable<ServerCommand> GetSupportedCommandsForSelection(object sourceModel, object sourceViewModel, IList<object> selectedModels, CommandTriggers trigger, CommandTriggerArgs triggerArgs)
        {
            var commands = new List<ServerCommand>();
            // The multiselection query receives the selected models and null trigger args;
            // triggerArgs is used only in the filter context below.
            var result = this.QueryProxy.GetMultiselectionCommands(sourceModel, selectedModels, trigger, this.EnvironmentType, null);
            if (result.IsSuccess && result.Fault == null)
            {
                var ctx = new CommandContext
                {
                    CallingEnvironment = EnvironmentType,
                    Triggers = trigger,
                    ExecContextName = ExecutionContextName,
                    TriggerArgs = triggerArgs
                };

                var cmdInfos = result as ResultObjectList<CommandInfo>;
                if (cmdInfos != null)
                {
                    // Same filtering and UserCommand wrapping as in GetSupportedCommands.
                    cmdInfos.Result = ClientContext.Instance.Host.CommandFactory.ApplyFiltersFromObject(sourceViewModel, cmdInfos.Result.ToList(), ctx);
                    commands.AddRange(cmdInfos.Result.OfType<UserCommand>().Select(ci => new ServerCommand(ci, sourceViewModel, this)));
                }
            }

            return commands;
        }



        /// <summary>
        /// Get Client Commands
        /// </summary>
        /// <param name="sourceViewModel">Source view model</param>
        /// <returns></returns>
        public List<ClientCommand> GetClientCommands(object sourceViewModel, CommandTriggers triggers, CommandTriggerArgs args, string execContextName)
        {
            // commandInfos is not null here, because GetClientSideCommandInfos returns its empty
            // list when the service is unavailable.
            var commandInfos = this.GetClientSideCommandInfos(sourceViewModel, triggers, args, execContextName);

            // Capacity is set from the info count, but infos that are not UserCommand are dropped,
            // so the list may end up shorter.
            var clientCommands = new List<ClientCommand>(commandInfos.Count);
            clientCommands.AddRange(
                commandInfos.OfType<UserCommand>()
                    .Select(commandInfo => new ClientCommand(commandInfo, sourceViewModel)));

            return clientCommands;
        }
        
        /// <inheritdoc/>
        public List<CommandInfo> GetClientSideCommandInfos(object sourceViewModel, CommandTriggers trigger, CommandTriggerArgs args)
        {
            // Uses this instance's ExecutionContextName as the default execution context.
            return GetClientSideCommandInfos(sourceViewModel, trigger, args, ExecutionContextName);
        }

        public List<CommandInfo> GetClientSideCommandInfos(object sourceViewModel, CommandTriggers trigger, CommandTriggerArgs args, string execContextName)
        {
            var result = new List<CommandInfo>();
            try
            {
                // Here the factory receives the execution context name the caller passed, which
                // may differ from ExecutionContextName; the server command paths always use the
                // instance's own name.
                var ctx = new CommandContext
                {
                    CallingEnvironment = EnvironmentType,
                    ExecContextName = execContextName,
                    TriggerArgs = args,
                    Triggers = trigger
                };

                // The factory returns the commands for the view model. Well-known holders, both
                // top-level and inside aggregates, are then initialized in one batched server
                // query before visibility is filtered.
                var commands = ClientContext.Instance.Host.CommandFactory.GetCommands(sourceViewModel, ctx);
                List<AggregateUserCommand> aggregateCommands;
                var allCommands = GetAllWellKnownCommands(commands, out aggregateCommands);

                InitializeWellKnownCommands(allCommands, aggregateCommands);

                // The list is passed through CommandGroup.ExplodeCommandGroups after
                // initialization, which has already run ValidateVisibility, and only items with
                // IsVisible set are kept.
                result = CommandGroup.ExplodeCommandGroups(commands).Where(item => item.IsVisible).ToList();
            }
            catch (ServiceNotAvailableException ex)
            {
            
                // When the service is unavailable the error is reported and the empty list is
                // returned. Because result is assigned only on the last step, a failure partway
                // through also yields the empty list.
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);   
            }

            return result;
        }

        /// <inheritdoc/>
        public ClientCommand GetClientCommandForKeyInput(object sourceViewModel, CommandTriggerArgs args, KeyInputGesture hotkey)
        {
            var commandInfo = this.GetClientSideCommandInfoForKeyInput(sourceViewModel, args, hotkey);

            // A null info, or one that is not a UserCommand, yields null instead of a command.
            var userCommand = commandInfo as UserCommand;
            if (userCommand == null)
            {
                return null;
            }
            else
            {
                var clientCommand = new ClientCommand(userCommand, sourceViewModel);
                return clientCommand;
            }
        }

        /// <inheritdoc/>
        public CommandInfo GetClientSideCommandInfoForKeyInput(object sourceViewModel, CommandTriggerArgs args, KeyInputGesture hotkey)
        {
            CommandInfo result = null;
            try
            {
                // A KeyInputCommandContext passes the hotkey to the factory and always uses the
                // KeyInput trigger, whatever the caller's usual trigger is.
                var ctx = new KeyInputCommandContext
                {
                    CallingEnvironment = EnvironmentType,
                    ExecContextName = ExecutionContextName,
                    TriggerArgs = args,
                    Triggers = CommandTriggers.KeyInput,
                    Hotkey = hotkey
                };

                var commands = ClientContext.Instance.Host.CommandFactory.GetCommands(sourceViewModel, ctx);
                List<AggregateUserCommand> aggregateCommands;
                var allCommands = GetAllWellKnownCommands(commands, out aggregateCommands);

                InitializeWellKnownCommands(allCommands, aggregateCommands);

                // Only the first visible info is taken. If several visible commands share the
                // gesture, the factory's order decides which one is returned.
                result = CommandGroup.ExplodeCommandGroups(commands).FirstOrDefault(item => item.IsVisible);
            }
            catch (ServiceNotAvailableException ex)
            {
                // When the service is unavailable the result stays null, so the caller gets no
                // command.
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);
            }

            return result;
        }

        /// <inheritdoc/>
        public List<ClientCommand> GetClientSideCommandsForMultiselection(object sourceViewModel, List<object> selectedViewModels, CommandTriggers trigger, CommandTriggerArgs args)
        {
            // commandInfos is not null, because the called method returns its empty list on
            // service failure.
            var commandInfos = this.GetClientSideCommandInfosForMultiselection(sourceViewModel, selectedViewModels, trigger, args);

            var clientCommands = new List<ClientCommand>(commandInfos.Count);
            clientCommands.AddRange(
                commandInfos.OfType<UserCommand>()
                    .Select(commandInfo => new ClientCommand(commandInfo, sourceViewModel)));

            return clientCommands;
        }

        /// <inheritdoc/>
        public List<CommandInfo> GetClientSideCommandInfosForMultiselection(object sourceViewModel, List<object> selectedViewModels, CommandTriggers trigger, CommandTriggerArgs args)
        {
            var result = new List<CommandInfo>();
            try
            {
                var ctx = new CommandContext
                {
                    CallingEnvironment = EnvironmentType,
                    ExecContextName = ExecutionContextName,
                    TriggerArgs = args,
                    Triggers = trigger
                };

                // The multiselection overload of the factory receives the selected view models
                // together with the source view model.
                var commands = ClientContext.Instance.Host.CommandFactory.GetCommands(sourceViewModel, selectedViewModels, ctx);
                List<AggregateUserCommand> aggregateCommands;
                var allCommands = GetAllWellKnownCommands(commands, out aggregateCommands);

                InitializeWellKnownCommands(allCommands, aggregateCommands);

                result = CommandGroup.ExplodeCommandGroups(commands).Where(item => item.IsVisible).ToList();
            }
            catch (ServiceNotAvailableException ex)
            {
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);
            }

            return result;
        }

        /// <inheritdoc/>
        public ClientCommand GetClientMultiselectionCommandForKeyInput(object sourceViewModel, List<object> selectedViewModels, CommandTriggerArgs args, KeyInputGesture hotkey)
        {
            var commandInfo = this.GetClientMultiselectionCommandInfoForKeyInput(sourceViewModel, selectedViewModels, args, hotkey);

            // A direct cast is used here; a null info still casts to null, so the method returns
            // null when no visible command matched.
            var userCommand = (UserCommand)commandInfo;
            if (userCommand == null)
            {
                return null;
            }
            else
            {
                var clientCommand = new ClientCommand(userCommand, sourceViewModel);
                return clientCommand;
            }
        }

        /// <inheritdoc/>
        public CommandInfo GetClientMultiselectionCommandInfoForKeyInput(object sourceViewModel, List<object> selectedViewModels, CommandTriggerArgs args, KeyInputGesture hotkey)
        {
            CommandInfo result = null;
            try
            {
                var ctx = new KeyInputCommandContext
                {
                    CallingEnvironment = EnvironmentType,
                    ExecContextName = ExecutionContextName,
                    TriggerArgs = args,
                    Triggers = CommandTriggers.KeyInput,
                    Hotkey = hotkey
                };

                // Same key-input context as the single-selection method, but the factory also
                // receives the selected view models.
                var commands = ClientContext.Instance.Host.CommandFactory.GetCommands(sourceViewModel, selectedViewModels, ctx);
                List<AggregateUserCommand> aggregateCommands;
                var allCommands = GetAllWellKnownCommands(commands, out aggregateCommands);

                InitializeWellKnownCommands(allCommands, aggregateCommands);

                result = CommandGroup.ExplodeCommandGroups(commands).FirstOrDefault(item => item.IsVisible);
            }
            catch (ServiceNotAvailableException ex)
            {
                ClientContext.Instance.ExceptionHandler.Handle(ex, ExceptionSeverity.SystemInformation);
            }

            return result;
        }

        /// <summary>
        /// Collects holders from two levels: top-level commands that implement
        /// IWellKnownCommandHolder, then the inner commands of each AggregateUserCommand. Top-level
        /// holders come first, and this order carries through to the server results matched in
        /// InitializeCommand. Example: [H1, A{H2, X}], where H are holders and X is not, gives
        /// holders [H1, H2] and aggregates [A].
        /// </summary>
        private static List<IWellKnownCommandHolder> GetAllWellKnownCommands(List<CommandInfo> uicommands, out List<AggregateUserCommand> aggregateCommands)
        {
            var allCommands = new List<IWellKnownCommandHolder>(uicommands.OfType<IWellKnownCommandHolder>());
            // The aggregates are returned separately so they can be validated after their inner
            // commands are initialized.
            aggregateCommands = new List<AggregateUserCommand>(uicommands.OfType<AggregateUserCommand>());

            allCommands.AddRange(
                aggregateCommands.SelectMany(aggregateUserCommand => aggregateUserCommand.InnerCommands).OfType<IWellKnownCommandHolder>());

            return allCommands;
        }

        private void InitializeWellKnownCommands(List<IWellKnownCommandHolder> commands, List<AggregateUserCommand> aggregateUserCommands)
        {
            // The server query is skipped when there are no holders, but the aggregates are still
            // validated below.
            if (commands.Count > 0)
            {
                // The inner command of every holder is sent to the server in a single batch
                // through QueryProxy.
                var serverSideUserCommands = commands.Select(w => w.InnerCommand).ToList();

                var initResult = this.QueryProxy.GetInitializeCommands(serverSideUserCommands);
                if (initResult.IsSuccess && initResult.Fault == null)
                {
                    // A failed or faulted query leaves the holders unchanged and unvalidated. A
                    // result of another type arrives in InitializeCommand as null, and nothing is
                    // done with it.
                    var initializedCommand = initResult as ResultObjectList<UserCommand>;
                    InitializeCommand(commands, initializedCommand);
                }
            }

            // Aggregates are validated last, after their inner holders have received the server's
            // initialized commands.
            foreach (UserCommand item in aggregateUserCommands)
            {
                item.ValidateCanExecute();
                item.ValidateVisibility();
            }
        }

        private static void InitializeCommand(List<IWellKnownCommandHolder> commands, ResultObjectList<UserCommand> initializedCommand)
        {
            if (initializedCommand != null)
            {
                // We assume the order is respected in the result.
                foreach (var pair in commands.Zip(initializedCommand.Result, (cmdHolder, innerCmd) => new { Holder = cmdHolder, Inner = innerCmd }))
                {
                    // Each holder is cast to UserCommand for validation. Zip stops at the shorter
                    // sequence: with 3 holders and 2 results, only the first two are updated and
                    // validated, and the third keeps its old inner command.
                    var userCmd = (UserCommand)pair.Holder;
                    // The initialized command from the server replaces the holder's inner command
                    // before validation, so ValidateCanExecute and ValidateVisibility run against
                    // the new state.
                    pair.Holder.InnerCommand = pair.Inner;

                    userCmd.ValidateCanExecute();
                    userCmd.ValidateVisibility();
                }
            }
        }
    }
}
