using System;
using System.Collections.Generic;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Base class of interactive objects meant to be directly used in the GUI.
    /// Exposes an input command and the context menu commands of its model.
    /// </summary>
    public class InteractiveViewModelBase : ViewModelBase, IInteractiveViewModel, IFeedbackHandler
    {
        private string iconResourceKey;
        private string iconBrushKey;

        /// <summary>
        /// The input command is created only when a model is given. The frame-only constructor
        /// leaves it null.
        /// </summary>
        public InteractiveViewModelBase(object model, IViewFrame frame)
            : base(model, frame)
        {
            this.InputCommand = new InputBindingCommand(frame, model, this);
        }

        public InteractiveViewModelBase(IViewFrame frame) : base(frame)
        {
        }

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.Commands"/>
        /// </summary>
        public virtual IEnumerable<ICommand> Commands
        {
            get
            {
                // Gives no context menu commands while the view model has errors.
                if (!HasErrors)
                {
                    return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
                }
                return null;
            }
        }

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.IconResourceKey"/>
        /// </summary>
        public string IconResourceKey
        {
            get
            {
                return this.iconResourceKey;
            }
            set
            {
                if (value != this.iconResourceKey)
                {
                    this.iconResourceKey = value;
                    this.RaiseViewModelPropertyChanged(() => this.IconResourceKey);
                }
            }
        }

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.IconBrushKey"/>
        /// </summary>
        public string IconBrushKey
        {
            get
            {
                return this.iconBrushKey;
            }
            set
            {
                if (value != this.iconBrushKey)
                {
                    this.iconBrushKey = value;
                    this.RaiseViewModelPropertyChanged(() => this.IconBrushKey);
                }
            }
          }


        #region IInteractiveViewModel Interface

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.InputCommand"/>
        /// </summary>
        public ICommand InputCommand { get; set; }

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.BeforeCommandExecution"/>
        /// </summary>
        public virtual void BeforeCommandExecution(IContextMenuCommand command)
        {

        }

        /// <summary>
        /// See Also: <see cref="IFeedbackHandler.ProcessCommandFeedback"/>
        /// </summary>
        public virtual void ProcessCommandFeedback(FoundationEssentials.DataContracts.FeedbackRequest feedback)
        {
            
        }

        /// <summary>
        /// See Also: <see cref="IInteractiveViewModel.AfterCommandExecution"/>
        /// </summary>
        public virtual void AfterCommandExecution(IContextMenuCommand command)
        {

        }

        /// <summary>
        /// Need to override <see cref="CleanUpmanagedResources"/> instead of <see cref="Dispose()"/>
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The command is disposed only if it derives from Disposable. Either way the reference
            // is cleared before the base cleanup runs.
            Disposable command = this.InputCommand as Disposable;
            if (command != null)
            {
                command.Dispose();
            }

            this.InputCommand = null;

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Override this method to provide a different implementation.
        /// </summary>
        public virtual IList<Type> KnownInputCommandEventSourcesToIgnore()
        {
            // By default input from text boxes is ignored, so typing in a text box does not
            // trigger the input command.
            return new List<Type>
            {
                typeof (System.Windows.Controls.TextBox)
            };
        }
        #endregion
        
    }
}
