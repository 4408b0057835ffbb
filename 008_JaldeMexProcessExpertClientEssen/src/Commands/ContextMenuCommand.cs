/*
 * Adapts a UserCommand into a WPF ICommand item for a context menu. The constructor copies display
 * data from the command and finds a feedback handler and a view frame on the source view model. A
 * derived class then calls ExplodeSubmenuCommandGroup, which turns the inner commands of a command
 * group into child items through the abstract AddSubmenuCommand factory. CanExecute reads the
 * wrapped command's enabled state, Execute marks the drag-drop service's context menu as closed,
 * and cleanup disposes the child items and drops the held references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public abstract class ContextMenuCommand : Disposable, IContextMenuCommand, ICommand, IIconResourceProvider
    {
        private UserCommand command;
        private IViewFrame frame;
        private IFeedbackHandler feedbackHandler;

        /// <summary>
        /// A null command leaves every property at its default value, and CanExecute then returns
        /// false.
        /// </summary>
        protected ContextMenuCommand(UserCommand command, object sourceViewModel)
        {
            if (command == null) return;
            var multiCommand = command as MultiselectionCommand;
            this.command = command;
            this.Name = command.DisplayName;
            this.ToolTip = command.AdditionalInfo;
            this.Order = command.DisplayOrder;
            this.DisplayCategory = command.DisplayCategory;
            // For a multiselection command that has inner commands, the icon of the first inner
            // command is shown instead of the group's own icon.
            this.IconResource = multiCommand != null && multiCommand.InnerCommands.Any() ?
                multiCommand.InnerCommands[0].IconResourceKey : command.IconResourceKey; 
            // The item becomes the default entry when its command handles double click.
            this.IsDefault = command.Trigger.HasFlag(CommandTriggers.HandleDoubleClick);
            this.IsChecked = command.IsChecked;

            // The feedback handler and the frame are looked up independently, so a source view
            // model may supply both, one or neither.
            var feedback = sourceViewModel as IFeedbackHandler;
            if (feedback != null)
            {
                this.feedbackHandler = feedback;
            }
            // An IViewModel gives its frame directly, otherwise a FrameContent gives its owner;
            // any other source leaves Frame null.
            var viewModel = sourceViewModel as IViewModel;
            if (viewModel != null)
            {
                this.frame = viewModel.Frame;
            }
            else
            {
                var frameContent = sourceViewModel as FrameContent;
                if (frameContent != null)
                {
                    this.frame = frameContent.Owner;
                }
            }

            if (command.Hotkey != null)
            {
                this.HotkeyLabel = command.Hotkey.ToString();
            }

            // A disabled command shows the reason it is disabled as its tooltip, replacing
            // AdditionalInfo.
            if (!this.command.IsEnabled)
            {
                this.ToolTip = this.command.ReasonIfDisabled;
            }

        }

        /// <summary>
        /// Factory for child items; the object passed as the second argument depends on the group
        /// type in ExplodeSubmenuCommandGroup.
        /// </summary>
        protected abstract IContextMenuCommand AddSubmenuCommand(UserCommand cmd, object sourceViewModel);

        /// <summary>
        /// Reads the wrapped command, so it runs after the constructor; it always replaces
        /// SubmenuCommands with a new list, which stays empty when the command is not a
        /// CommandGroup.
        /// </summary>
        protected void ExplodeSubmenuCommandGroup()
        {
            SubmenuCommands = new List<IContextMenuCommand>();

            var commandGroup = this.command as CommandGroup;
            //Submenu commands are represented as separate commands
            if (commandGroup != null)
            {
                //Context menu is displayed with categoryOrder displayed first and instead of 
                //DisplayOrder of that category 
                if (this.command is CommandGroupContext)
                {
                    int? lastAddedCommandCategoryOrder = null;
                    IContextMenuCommand lastAddedCommand = null;
                    // Items are sorted by category and then by order, and the last item of a
                    // category gets a separator when the next item starts another one: categories
                    // 1, 1, 2 mark the second item.
                    foreach (var innerCmd in commandGroup.InnerCommands.OrderBy(c => c.DisplayCategory).ThenBy(c => c.DisplayOrder))
                    {
                        IContextMenuCommand internalCmd = AddSubmenuCommand(innerCmd, this.command.Target);
                        this.SubmenuCommands.Add(internalCmd);
                        // Nothing is marked at the first item, because no category has been seen
                        // yet.
                        if (lastAddedCommandCategoryOrder.HasValue
                            && lastAddedCommandCategoryOrder.Value != innerCmd.DisplayCategory 
                            && lastAddedCommand != null)
                        {
                            lastAddedCommand.HasSeparator = true;
                        }
                        lastAddedCommand = internalCmd;
                        lastAddedCommandCategoryOrder = innerCmd.DisplayCategory;
                    }
                }
                else if (this.command is CommandGroupWithoutFeedback)
                {
                    foreach (var innerCmd in commandGroup.InnerCommands)
                    {
                        this.SubmenuCommands.Add(AddSubmenuCommand(innerCmd, this.UserCommand.Target));
                    }
                }
                else
                {
                    // Other groups hand their children the feedback handler, which is null when
                    // the source view model did not implement IFeedbackHandler.
                    foreach (var innerCmd in commandGroup.InnerCommands)
                    {
                        this.SubmenuCommands.Add(AddSubmenuCommand(innerCmd, this.CommandFeedbackHandler));
                    }
                }
            }

        }


        #region IContextMenuCommand implementation

        public string HotkeyLabel { get; protected set; }

        public string Name { get; protected set; }

        public int Order { get; protected set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// Read live from the wrapped command, unlike ToolTip, which is captured at construction.
        /// </summary>
        public string ReasonIfDisabled
        {
            get
            {
                return this.command.ReasonIfDisabled;
            }
        }

        public int DisplayCategory { get; protected set; }

        public bool HasSeparator { get; set; }

        public bool IsDefault { get; set; }

        public bool IsChecked { get; set; }

        public string IconResource { get; set; }

        public string IconFill { get; protected set; }

        public UserCommand UserCommand
        {
            get
            {
                return this.command;
            }
        }

        public IList<IContextMenuCommand> SubmenuCommands { get; private set; }

        public IFeedbackHandler CommandFeedbackHandler
        {
            get { return this.feedbackHandler; }
        }

        public IViewFrame Frame
        {
            get { return frame; }
        }

        #endregion IContextMenuCommand implementation

        #region ICommand Members

        /// <summary>
        /// Returns false after cleanup, since cleanup clears the command reference.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return this.command != null && this.command.IsEnabled;
        }

        /// <summary>
        /// Records on the drag-drop service that the context menu has closed; derived classes
        /// override this to run their command.
        /// </summary>
        public virtual void Execute(object parameter)
        {
            DragDropService.IsContextMenuClosed = true;
            DragDropService.IsContextMenuOpened = false;
        }

        public event EventHandler CanExecuteChanged;

        protected void OnCanExecuteChanged(EventArgs e)
        {
            var handler = this.CanExecuteChanged;
            if (null != handler)
            {
                handler(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Disposes only child items that derive from Disposable, then clears and nulls the list so
        /// that a second pass skips it.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.command = null;
            this.frame = null;
            this.feedbackHandler = null;

            if (this.SubmenuCommands != null)
            {
                var submenuCommands = this.SubmenuCommands.OfType<Disposable>();
                foreach (var submenuCommand in submenuCommands)
                {
                    submenuCommand.Dispose();
                }
                this.SubmenuCommands.Clear();
                this.SubmenuCommands = null;
            }

            base.CleanUpmanagedResources();
        }
    }
}
