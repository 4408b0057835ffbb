namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    #region Using directives.

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using Telerik.Windows.Controls.Docking;
    using JaldeMex.ProcessExpert.ClientEssentials.Controls.RadControlBase;
    using JaldeMex.ProcessExpert.ClientEssentials.Controls;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.Workspaces.Controls;
    using JaldeMex.ProcessExpert.Controls;
    using JaldeMex.ProcessExpert.Controls.MainBar;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
    using ClientEssentials.UIFramework.Design;
    using ClientEssentials.UIFramework.Explorer.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using ClientEssentials.Services;
    using ClientEssentials.Commands;
    using Templatization.Contract.Resources;

    #endregion

    #region Input Commands

    /// <summary>
    /// Multiselection commands for Graph Editor classes
    /// </summary>
    public class ExplorerInputCommand : MultiItemsInputBindingCommand
    {
        /// <summary>
        /// Get Template Explorer context
        /// </summary>
        public TemplateExplorerContext Context
        {
            // The frame must provide a TemplateExplorerContext as its context info; any other
            // context makes this cast throw.
            get { return (TemplateExplorerContext)((IContextProvider)ViewFrame).ContextInfo; }
        }

        /// <summary>
        /// Create new instance of command
        /// </summary>
        /// <param name="frame">target view frame</param>
        /// <param name="sourceModel">target model</param>
        /// <param name="sourceViewModel">target viewmodel</param>
        public ExplorerInputCommand(IViewFrame frame, object sourceModel, object sourceViewModel, string execContext)
            : base(frame, sourceModel, sourceViewModel, execContext)
        {
        }

        /// <summary>
        /// Get client command based on the command context
        /// </summary>
        /// <param name="context">command context</param>
        /// <returns>Client command</returns>
        protected override ClientCommand GetClientCommand(CommandContext context)
        {
            // get multiple selection command
            KeyInputCommandContext commandContext = context as KeyInputCommandContext;
            // Key input is resolved through the hotkey alone, while every other trigger goes
            // through the general command lookup below.
            if (commandContext != null)
            {
                // Key input looks up a single command for the hotkey on the bound view model; the
                // explorer binding does not consult a selection stack here.
                return ViewFrame.DomainObjectService.GetClientCommandForKeyInput(SourceViewModel, context.TriggerArgs, commandContext.Hotkey);
            }

            // get single selection command
            return ViewFrame.DomainObjectService.GetClientCommands(
                SourceViewModel,
                context.Triggers,
                context.TriggerArgs,
                String.IsNullOrEmpty(context.ExecContextName) ? ViewFrame.InternalName : context.ExecContextName)
            .FirstOrDefault();
        }
    }

    /// <summary>
    /// OpenExplorer command
    /// </summary>
    [CommandBinding(
    typeof(MainBarViewModel),
    CommandTriggers.CommandKey,
    CommandInvokingEnvironments.None,
    "AppToolBar",
    DisplayOrder = 20,
    DisplayCategory = 7)]
    public class MainBarOpenAboutCommand : MainBarCommand
    {
        /// <summary>
        /// Initialize MainBarOpenAboutCommand
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxLibraryxMainBar";
            // The same localized description serves as both the label and the tooltip.
            DisplayName =  AdditionalInfo = Strings.TemplateExplorer_Description;
            base.Initialize();
        }

        /// <summary>
        /// Open Template Explorer on main bar command execute
        /// </summary>
        protected override void Handle()
        {
            // The explorer always opens in the main view frame's default workspace with no folder
            // preselected.
            TemplatizationContext.InitializeExplorer(
                ((MainBarViewModel)Target).MainViewFrame.ViewModel.DefaultWorkspace,
                null,
                null);
        }

        /// <summary>
        /// Returns the explorer frame for the given area, built on demand with no context
        /// arguments, and always sets title, icon and closability on whatever frame the area
        /// returns.
        /// </summary>
        internal static IViewFrame GetOrCreateSystemExplorerFrame(IWorkArea area)
        {
            // The factory delegate is used only when the area has to create a new frame of this
            // type.
            FrameCreationParameters parameters = Helper.GetFrameCreationParameters(
                typeof(TemplateExplorer),
                null,
                () => new TemplateExplorer(null, null));
            IViewFrame frame = area.OpenFrame(parameters);
            frame.ViewTitle = TextResources.LabelTemplateExplorer;
            frame.IconResourceKey = "Library";
            frame.IsClosable = true;

            return frame;
        }

        /// <summary>
        /// Returns false if the Global Templates action  is removed from the current user instance.
        /// If not, the command is always activated.
        /// </summary>
        /// <returns>True if the command is activated, otherwise false.</returns>
        [SuppressMessage(
           "Microsoft.Design",
           "CA1031:DoNotCatchGeneralExceptionTypes",
           Justification = "This catch is OK here")]
        public override bool CanExecute()
        {
            try
            {
                // Without a logon service or a logged-in user the main bar entry is disabled.
                if (ClientContext.Instance.Host.LogonService == null || ClientContext.Instance.Host.LogonService.LoggedInUser == null)
                {
                    return false;
                }
                else
                {
                    List<String> lstActions = new List<string>();
                    lstActions = ClientContext.Instance.Host.LogonService.LoggedInUser.Actions;
                    // Access is granted only when the user's action list holds this exact,
                    // case-sensitive action name.
                    return (lstActions.Contains("Global Templates"));
                }
                
            }
            catch (Exception)
            {
                return true;
            }
        }
    }


    #region VVL

    /// <summary>
    /// Opens explorer with aggregate of current work frame
    /// </summary>
    [CommandBinding(typeof(SearchGroupViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.InteractiveUser, "", DisplayOrder = 2, DisplayCategory = 1)]
    public class SearchGroupOpenExplorerCommand : OpenExplorer
    {
        /// <summary>
        /// Initializes the command according to the environment and sets its properties
        /// </summary>
        public override void Initialize()
        {
            // The target must be a SearchGroupViewModel; a model that is not a Group leaves the
            // folder null and the explorer opens without one.
            SearchGroupViewModel target = (SearchGroupViewModel)Target;
            DisplayName = TextResources.ActionOpen;
            Folder = target.Model as Group;
            // The frame is stored because Execute uses its owner as the default work area.
            Frame = target.Frame;
        }
    }


    /// <summary>
    /// Opens view mode for the current reference
    /// </summary>
    [CommandBinding(typeof(SearchReferenceViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.InteractiveUser, "", DisplayOrder = 50, DisplayCategory = 75)]
    public class SearchReferenceOpenViewModeCommand : ReferenceOpenCommand
    {
        /// <summary>
        /// Initializes target and sets command properties
        /// </summary>
        public override void Initialize()
        {
            // The base initialization runs first so the mode, name and reference set here override
            // its values.
            base.Initialize();
            // The search result opens read-only.
            Mode = EditorMode.ReadOnly;
            DisplayName = Strings.ViewMode;
            Reference = ((SearchReferenceViewModel)Target).Reference;
        }

        public override Result Execute()
        {
            return base.Execute();
        }
    }

    /// <summary>
    /// Opens edit mode for the current model
    /// </summary>
    [CommandBinding(typeof(SearchReferenceViewModel), CommandTriggers.KeyInput, CommandInvokingEnvironments.InteractiveUser, "", DisplayOrder = 51, DisplayCategory = 75)]
    public class SearchReferenceOpenEditModeCommand : ReferenceOpenCommand
    {
        /// <summary>
        /// Initializes target and sets command properties
        /// </summary>
        public override void Initialize()
        {
            // The base initialization runs first so the name, mode and reference set here override
            // its values.
            base.Initialize();
            DisplayName = Strings.EditMode;
            // The search result opens for editing.
            Mode = EditorMode.Edit;
            Reference = ((SearchReferenceViewModel)Target).Reference;
        }

        public override Result Execute()
        {
            return base.Execute();
        }
    }

    #endregion VVL

    /// <summary>
    /// Command used in Template Explorer tree for Copy operation
    /// </summary>
    [CommandBinding(typeof(GraphGroup), CommandTriggers.KeyInput | CommandTriggers.ButtonOrMenuClick, CommandInvokingEnvironments.InteractiveUser, null, SharedBehaviorGroup = "ExplorerCopyCommand", DisplayOrder = 10, DisplayCategory = 85)]
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.KeyInput | CommandTriggers.ButtonOrMenuClick, CommandInvokingEnvironments.InteractiveUser, null, SharedBehaviorGroup = "ExplorerCopyCommand", DisplayOrder = 10, DisplayCategory = 85)]
    [KeyInputGestureBinding(ModifierKeys.Control, new[] { KeyData.C })]
    public class ExplorerCopyCommand : MultiCommand
    {
        /// <summary>
        /// Initialize command content like name and ToolTip
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxCopy";
            // The same text serves as both the label and the tooltip.
            DisplayName = AdditionalInfo = TextResources.ActionCopy;
        }

        /// <summary>
        /// Implement Copy command
        /// </summary>
        protected override void Handle()
        {
            // send list of models to context
            Context.Copy(AllTargets.OfType<ViewModelBase>().Select(v => v.Model).ToList());
        }

        /// <summary>
        /// Returns true if there are no Root groups in selection.
        /// </summary>
        /// <returns>True, if can execute the command</returns>
        public override bool CanExecute()
        {
            // Copy is blocked as soon as any selected item is a root group, even if other items
            // could be copied.
            return !AllTargets.OfType<GraphRoot>().Any();
        }

        /// <summary>
        /// Returns true if there are no Root groups in selection.
        /// </summary>
        /// <returns>True, if visible</returns>
        protected override bool IsVisibleCommand()
        {
            // Visibility follows the same rule as CanExecute, so the menu entry disappears instead
            // of showing greyed out when a root is selected.
            return !AllTargets.OfType<GraphRoot>().Any();
        }

        /// <summary>
        /// Execute the copy command after checking if one of the selected item is locked if it is the case we don't execute the command.
        /// </summary>
        /// <returns>True if there is not locked item, false if one of the item is locked.</returns>
        public override Result Execute()
        {
            // Only the primary target is checked for a lock; further selected items are not
            // examined here.
            ListBaseTemplate template = Target as ListBaseTemplate;

            // A locked template stops the copy before Handle runs, so nothing is sent to the
            // context.
            if (template != null && template.IsTemplateLockedForEditing())
            {
                return new Result() { IsSuccess = false };
            }

            return base.Execute();
        }
    }

    /// <summary>
    /// Opens settings
    /// </summary>
    [CommandBinding(typeof(GraphGroup), CommandTriggers.KeyInput | CommandTriggers.ButtonOrMenuClick, CommandInvokingEnvironments.InteractiveUser, null, SharedBehaviorGroup = "ExplorerSettingsCommand", DisplayOrder = 50, DisplayCategory = 2147483647)]
    public class ExplorerSettingsCommand : MultiCommand
    {
        /// <summary>
        /// Initialize command content like name and ToolTip
        /// </summary>
        public override void Initialize()
        {
            // The same text serves as both the label and the tooltip.
            DisplayName = AdditionalInfo = "Settings";
        }

        protected override bool IsVisibleCommand()
        {
            // Settings are offered only when the selection includes a root group, the inverse of
            // the copy rule.
            return AllTargets.OfType<GraphRoot>().Any();
        }

        public override Result Execute()
        {
            // The primary target must be a GraphGroup, otherwise this cast throws.
            GraphGroup model = (GraphGroup)Target;
            // The context receives both the underlying model and its view model.
            Context.Settings(model.Model, model);
            return new Result() { IsSuccess = true };
        }
    }

#endregion Input Commands

    #region TE Commands

    /// <summary>
    /// Base Template Explorer command
    /// </summary>
    public abstract class ExplorerCommand : Command
    {
        /// <summary>
        /// Get Template Explorer context
        /// </summary>
        public new TemplateExplorerContext Context
        {
            // The context is looked up in this order: the target's own context, then the frame of
            // a view model target, then the owner of frame content.
            get
            {
                // get context from graph editor context provider
                IContextualizedObject contextual = Target as IContextualizedObject;
                // A target that is neither contextualized nor a view model is assumed to be frame
                // content, and the cast below throws for anything else.
                if (contextual == null)
                {
                    // if target is not context provider get it from owner or frame
                    IViewModel model = Target as IViewModel;
                    if (model == null)
                    {
                        FrameContent content = (FrameContent)Target;
                        return (TemplateExplorerContext)((IContextProvider)content.Owner).ContextInfo;
                    }
                    else
                    {
                        return (TemplateExplorerContext)((IContextProvider)model.Frame).ContextInfo;
                    }
                }

                // A contextualized target must carry a TemplateExplorerContext here, unlike the
                // base Command, which accepts any TemplatizationContext.
                return (TemplateExplorerContext)contextual.Context;
            }
        }
    }

    #endregion TE Commands

    /// <summary>
    /// This class is used to handle common behavior for Template Explorer and Editor multiple selection commands
    /// </summary>
    public abstract class MultiCommand : StaticMultitargetCommand
    {
        /// <summary>The bound target, called late as its command binding types it.</summary>
        public new dynamic Target { get { return base.Target; } set { base.Target = value; } }

        /// <summary>
        /// Get Template Explorer context
        /// </summary>
        public TemplatizationContext Context
        {
            // The same three-step context lookup as in ExplorerCommand, typed to the general
            // TemplatizationContext.
            get
            {
                // get context from graph editor context provider
                IContextualizedObject contextual = Target as IContextualizedObject;
                if (contextual == null)
                {
                    // if target is not context provider get it from owner or frame
                    IViewModel model = Target as IViewModel;
                    if (model == null)
                    {
                        // Any target that is neither contextualized nor a view model must be frame
                        // content, or this cast throws.
                        FrameContent content = (FrameContent)Target;
                        return (TemplatizationContext)((IContextProvider)content.Owner).ContextInfo;
                    }
                    else
                    {
                        return (TemplatizationContext)((IContextProvider)model.Frame).ContextInfo;
                    }
                }
                return contextual.Context;
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>The result of the command execution</returns>
        public override Result Execute()
        {
            try
            {
                // Subclasses put their work in Handle; this override wraps it so exceptions do not
                // leave Execute.
                Handle();
            }
            catch (Exception ex)
            {
                return new Result() { IsSuccess = false, ReasonForFailure = ex.Message };
            }

            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Handle command actions
        /// </summary>
        protected virtual void Handle()
        {
        }

        /// <summary>
        /// Command can always be executed
        /// </summary>
        /// <returns>True if the command can be executed</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Show command depend on its visibility rules
        /// </summary>
        public override void ValidateVisibility()
        {
            // Visibility is recomputed from the overridable rule each time the platform validates
            // it.
            IsVisible = IsVisibleCommand();
        }

        /// <summary>
        /// Show command always by default
        /// </summary>
        /// <returns>True if the command is visible</returns>
        protected virtual bool IsVisibleCommand()
        {
            return true;
        }
    }

    /// <summary>
    /// This class is used to handle common behavior for Template Explorer and Editor server commands
    /// </summary>
    public abstract class MultiServerCommand : MultiCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Inner command from server
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Handle command execution
        /// </summary>
        protected override void Handle()
        {
            // execute inner command
            Context.Execute(InnerCommand);
        }
    }

    #region Editor commands

    /// <summary>
    /// Base Editor command
    /// </summary>
    public abstract class Command : StaticTargetCommand
    {
        /// <summary>The bound target, called late as its command binding types it.</summary>
        public new dynamic Target { get { return base.Target; } set { base.Target = value; } }

        /// <summary>
        /// Get Template Explorer context
        /// </summary>
        public TemplatizationContext Context
        {
            // The same three-step context lookup as in MultiCommand, for single-target editor
            // commands.
            get
            {
                // get context from graph editor context provider
                IContextualizedObject contextual = Target as IContextualizedObject;
                if (contextual == null)
                {
                    // if target is not context provider get it from owner or frame
                    IViewModel model = Target as IViewModel;
                    if (model == null)
                    {
                        // Any target that is neither contextualized nor a view model must be frame
                        // content, or this cast throws.
                        FrameContent content = (FrameContent)Target;
                        return (TemplatizationContext)((IContextProvider)content.Owner).ContextInfo;
                    }
                    else
                    {
                        return (TemplatizationContext)((IContextProvider)model.Frame).ContextInfo;
                    }
                }
                return contextual.Context;
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>True if the command is safely executed</returns>
        public override Result Execute()
        {
            // handle command
            Handle();
            // Exceptions from Handle are not caught here and propagate to the caller.
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Handle command actions
        /// </summary>
        protected virtual void Handle()
        {
        }

        /// <summary>
        /// Show command depend on its visibility rules
        /// </summary>
        public override void ValidateVisibility()
        {
            // Visibility is recomputed from the overridable rule each time the platform validates
            // it.
            IsVisible = IsVisibleCommand();
        }

        /// <summary>
        /// Command can always be executed
        /// </summary>
        /// <returns>True if the command can be executed</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Show command always by default
        /// </summary>
        /// <returns>True if the command is visible</returns>
        protected virtual bool IsVisibleCommand()
        {
            return true;
        }
    }

    /// <summary>
    /// This class is used to handle common behavior for Template Explorer and Editor server commands
    /// </summary>
    public abstract class ServerCommand : Command, IWellKnownCommandHolder
    {
        /// <summary>
        /// Inner command from server
        /// </summary>
        public UserCommand InnerCommand { get; set; }

        /// <summary>
        /// Specifies whether the command can be executed or not in the current context.
        /// </summary>
        /// <returns>True if the command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            // The enabled state is taken from the server-supplied command, so InnerCommand must be
            // set before this is queried.
            return InnerCommand.IsEnabled;
        }

        /// <summary>
        /// Handle command execution
        /// </summary>
        protected override void Handle()
        {
            // execute inner command
            Context.Execute(InnerCommand);
        }
    }

    #endregion Editor commands

    #region Input Commands

    /// <summary>
    /// Multiselection commands for Graph Editor classes
    /// </summary>
    public class TargetInputCommand : InputBindingCommand
    {
        /// <summary>
        /// Get Template Explorer context
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            // The frame must provide a BaseTemplateEditorContext, which is also where the
            // selection stack is read from.
            get { return (BaseTemplateEditorContext)((IContextProvider)ViewFrame).ContextInfo; }
        }

        /// <summary>
        /// Create new instance of command
        /// </summary>
        /// <param name="frame">target view frame</param>
        /// <param name="sourceModel">target model</param>
        /// <param name="sourceViewModel">target viewmodel</param>
        public TargetInputCommand(IViewFrame frame, object sourceModel, object sourceViewModel, string execContext = null)
            : base(frame, sourceModel, sourceViewModel, execContext)
        {
        }

        /// <summary>
        /// Get client command based on the command context
        /// </summary>
        /// <param name="context">command context</param>
        /// <returns>Client command</returns>
        protected override ClientCommand GetClientCommand(CommandContext context)
        {
            // get multiple selection command
            ClientCommand command = null;
            KeyInputCommandContext commandContext = context as KeyInputCommandContext;
            if (commandContext != null)
            {
                // get single selection command
                object source = Context.Editor.SelectionStack.Count > 1 ? (object)Context.Editor.SelectionStack.FirstOrDefault() : SourceViewModel;
                // With more than one item selected, the key input is resolved as a multiselection
                // command whose source is the first entry of the selection stack and whose target
                // list is the whole stack; with zero or one item, the single-item lookup uses the
                // view model this binding belongs to.
                command = Context.Editor.SelectionStack.Count > 1 ?
                    ViewFrame.DomainObjectService.GetClientMultiselectionCommandForKeyInput(source, Context.Editor.SelectionStack.Cast<object>().ToList(), context.TriggerArgs, commandContext.Hotkey) :
                    ViewFrame.DomainObjectService.GetClientCommandForKeyInput(source, context.TriggerArgs, commandContext.Hotkey);
            }
            else
            {
                // Non-key triggers ask for all matching commands and take the first; an empty
                // match gives null and no command runs.
                command = ViewFrame.DomainObjectService.GetClientCommands(
                    SourceViewModel,
                    context.Triggers,
                    context.TriggerArgs,
                    String.IsNullOrEmpty(context.ExecContextName) ? ViewFrame.InternalName : context.ExecContextName)
                .FirstOrDefault();
            }

            return command;
        }
    }

    /// <summary>
    /// This class is used to open explorer with the given aggregate
    /// </summary>
    public class OpenExplorer : OpenWorkFrame
    {
        /// <summary>
        /// Gets or sets the folder that is going to be opened in the explorer
        /// </summary>
        public Group Folder { get; set; }

        /// <summary>
        /// Get or set the frame where we are opening the explorer
        /// </summary>
        public IViewFrame Frame { get; set; }

        /// <summary>
        /// Opens a new TemplateExplorer in a new work frame.
        /// </summary>
        /// <returns>The result of the command execution</returns>
        public override Result Execute()
        {
            // The explorer opens in the work area that owns the current frame unless the
            // invocation arguments name a different work area.
            IWorkArea area = this.Frame.Owner;
            OpenFrameArgs openFrameArg = this.Arguments as OpenFrameArgs;
            if (openFrameArg != null)
            {
                area = openFrameArg.WorkArea;
            }

            // The folder may be null, in which case no particular group is opened.
            TemplatizationContext.InitializeExplorer(area, this.Folder, null);            
            
            return new Result() { IsSuccess = true };
        }

        /// <summary>
        /// Specifies whether the command can be executed or not in the current context.
        /// </summary>
        /// <returns>True if the command can be executed, otherwise false.</returns>
        public override bool CanExecute()
        {
            return true;
        }
    }

    /// <summary>
    /// Platform command with sub commands
    /// </summary>
    public class CreateByCommand : CommandGroupWithoutFeedback
    {
        private readonly List<GraphicDesign> participantTypes;

        /// <summary>
        /// Execute constructor
        /// </summary>
        /// <param name="target">target context</param>
        /// <param name="types">types of command</param>
        public CreateByCommand(object target, List<GraphicDesign> types)
        {
            Target = target;
            // The list is kept by reference, so changes the caller makes before PopulateGroup runs
            // are reflected in the sub commands.
            this.participantTypes = types;
        }

        /// <summary>
        /// Initialize command
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // The group is enabled regardless of what the base initialization sets.
            this.IsEnabled = true;
        }

        /// <summary>
        /// Populate command group
        /// </summary>
        public override void PopulateGroup()
        {
            // A null or empty type list leaves the group with no sub commands rather than failing.
            if (participantTypes == null || !participantTypes.Any())
            {
                return;
            }

            // Sub commands are listed alphabetically by display name, whatever order the caller
            // passed the types in.
            foreach (GraphicDesign element in participantTypes.OrderBy(e => e.Name))
            {
                // Each entry becomes one sub command, labeled and iconed from its design, carrying
                // the design type as a string for the server side.
                CreateTemplateCommand command = new CreateTemplateCommand(Target, element.Type.ToString()) { DisplayName = element.Name, IconResourceKey = element.GraphicResourceKey };
                this.InnerCommands.Add(command);
            }
        }
    }

    /// <summary>
    /// Command for processing Create Template command.
    /// </summary>
    public class CreateTemplateCommand : ShowInnerContentCommand<CreateTemplate>
    {
        /// <summary>
        /// Gets or sets the type of template.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Create a new instance of Create Template command.
        /// </summary>
        /// <param name="target">The target of the command.</param>
        /// <param name="type">The template type.</param>
        public CreateTemplateCommand(object target, string type)
        {
            this.Target = target;
            this.Type = type;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
            // The base initialization has to run first because it provides InnerCommand, which the
            // following lines cast and fill.
            base.Initialize();
            ((CommandInfo)InnerCommand).IsEnabled = true;
            CreateTemplate cc = (CreateTemplate)InnerCommand;
            // The aggregate is taken from the target's model, so the target must be an IViewModel
            // whose model is an Entity, or this cast throws during initialization.
            cc.Aggregate = (Entity)((IViewModel)Target).Model;
            cc.Type = Type;
            // The command is enabled regardless of what the base initialization sets.
            IsEnabled = true;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>The result of the command execution.</returns>
        public override Result Execute()
        {
            // The target is either a group in the tree or the explorer frame content itself; in
            // the second case the template is created under the explorer's aggregate view model.
            GraphGroup model = Target as GraphGroup ?? ((TemplateExplorer)Target).AggregateViewModel;
            model.ExplorerContext.CreateTemplate(model, Type);
            return null;
        }
    }

    #endregion Input Commands
}
