/*
 * Base for editor context-menu entries that satisfy both the menu-item contract and WPF's
 * ICommand, tied to the DefaultPort given at construction. Caption, tooltip, icon and state flags
 * are plain settable properties, while Order and DisplayCategory are fixed. Execution is a no-op
 * and CanExecute is always true until a subclass overrides them, and subclasses call
 * OnCanExecuteChanged to make bound controls requery.
 */
using System;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public class BaseContextMenuCommand : IContextMenuCommand, ICommand
    {
        #region IContextMenuCommand Implementation

        /// <summary>
        /// Only the constructor assigns this, so the port stays fixed for the command's lifetime.
        /// </summary>
        public DefaultPort Context { get; private set; }

        public string HotkeyLabel { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Fixed at 1 for every instance, like DisplayCategory, and neither is virtual, so a
        /// derived entry cannot change them by overriding.
        /// </summary>
        public int Order
        {
            get { return 1; }
        }

        public int DisplayCategory
        {
            get { return 1; }
        }

        public bool HasSeparator { get; set; }

        public string ToolTip { get; set; }

        public string ReasonIfDisabled { get; set; }

        public bool IsDefault { get; set; }

        public bool IsChecked { get; set; }

        public string IconResource { get; set; }

        public string IconFill { get; }

        public UserCommand UserCommand { get; }

        public IFeedbackHandler CommandFeedbackHandler { get; }

        public IViewFrame Frame { get; }

        public IList<IContextMenuCommand> SubmenuCommands
        {
            get;
            private set;
        }

        #endregion

        #region ICommand Implementation

        public event EventHandler CanExecuteChanged;

        #endregion

        #region Constructors

        public BaseContextMenuCommand(DefaultPort dataContext)
        {
            Context = dataContext;
        }

        #endregion

        /// <summary>
        /// Default allows execution with any parameter, including null.
        /// </summary>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public virtual void Execute(object parameter)
        {
        }

      
        /// <summary>
        /// Raises CanExecuteChanged with this command as sender, and the null check skips raising
        /// when nothing has subscribed.
        /// </summary>
        protected virtual void OnCanExecuteChanged(EventArgs e)
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, e);
            }
        }
    }
}
