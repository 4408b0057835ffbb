/*
 * Base class for start page operations: Initialize supplies the workspace, and Execute forwards to
 * the subclass's ExecuteCommand.
 */
using System;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public abstract class StartPageOperationCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public string Info { get; set; }

        public string Name { get; set; }

        protected IWorkspace Workspace { get; private set; }

        public void Initialize(IWorkspace workspace)
        {
            this.Workspace = workspace;
        }

        /// <summary>
        /// Creates a fresh instance through the runtime type's parameterless constructor; Info,
        /// Name and Workspace are not copied, so the clone needs its own Initialize call.
        /// </summary>
        public StartPageOperationCommand Clone()
        {
            return Activator.CreateInstance(GetType()) as StartPageOperationCommand;
        }

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            this.ExecuteCommand(parameter);
        }

        public abstract void ExecuteCommand(object parameter);

        protected void OnCanExecuteChanged(EventArgs e)
        {
            var handler = this.CanExecuteChanged;
            if (null != handler)
            {
                handler(this, e);
            }
        }
    }
}
