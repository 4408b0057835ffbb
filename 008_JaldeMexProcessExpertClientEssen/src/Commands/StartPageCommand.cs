/*
 * Base for start page commands: Initialize stores the workspace that subclasses reach through
 * Workspace, and Execute forwards to the abstract ExecuteCommand.
 */
using System;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public abstract class StartPageCommand : ICommand
    {
        #region Public methods

        public void Initialize(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        public StartPageCommand Clone()
        {
            // Creates a new instance of the runtime type through its public parameterless
            // constructor, so each subclass needs one. Info, Name and Workspace are not copied, so
            // a clone needs its own Initialize.
            return Activator.CreateInstance(GetType()) as StartPageCommand;
        }

        #endregion

        #region Properties

        public string Info { get; set; }

        public string Name { get; set; }

        protected IWorkspace Workspace { get; private set; }

        #endregion

        #region ICommand inherited members

        /// <summary>
        /// Stays enabled unless a subclass overrides this.
        /// </summary>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            ExecuteCommand(parameter);
        }

        public event EventHandler CanExecuteChanged;

        protected void OnCanExecuteChanged(EventArgs e)
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public abstract void ExecuteCommand(object parameter);

        #endregion
    }
}
