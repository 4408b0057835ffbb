/*
 * Adapts the CloseWorkFrame command for one frame to WPF's ICommand, passing CanExecute and
 * Execute through and ignoring the command parameter.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Input;
// using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Telerik; (no such namespace; it would hide Telerik inside UIFramework)
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    [DataContract]
    internal class CloseWorkFrameWrapper : ICommand
    {
        private readonly CloseWorkFrame theInnerCommand;

        public CloseWorkFrameWrapper(WorkFrame target)
        {
            theInnerCommand = new CloseWorkFrame { Target = target };
        }

        /// <summary>
        /// Raises this command's own CanExecuteChanged and also asks CommandManager to requery all
        /// commands, so bound controls re-evaluate whether the frame can close now.
        /// </summary>
        internal void InvalidateCanExecute()
        {
            this.OnCanExecuteChanged();
            CommandManager.InvalidateRequerySuggested();
        }

        public bool CanExecute(object parameter)
        {
            return theInnerCommand.CanExecute();
        }

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void Execute(object parameter)
        {
            // The Result returned by the inner command is dropped.
            theInnerCommand.Execute();
        }
    }
}
