namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Windows;
    using CachingBase;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using Helpers;
    using JaldeMex.ProcessExpert.Core;
    using Resources = CommonResources.Resources.TextResources;

    /// <summary>
    /// Defines an abstract base class for all Client ViewModels.
    /// </summary>
    public abstract class ViewModelBase : ObservableViewModelBase, IViewModel, ITypeNameProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        protected ViewModelBase(object model, IViewFrame frame)
        {
            // Frame and Model are set before subscribing so the handlers can rely on them once
            // events start arriving; either may be null when a single-argument constructor is
            // used.
            Frame = frame;
            Model = model;
            // Subscribing keeps this view model reachable from the model until
            // CleanUpmanagedResources unsubscribes, so every path that creates one must also
            // dispose it.
            var notifyPropertyChanged = Model as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged += OnModelPropertyChanged;
            }

            // Deletion of a cached model is re-raised through ModelDeleted with this view model as
            // sender.
            var cachedObject = Model as ICachable;
            if (cachedObject != null)
            {
                cachedObject.Deleted += OnModelDeleted;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase" /> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        protected ViewModelBase(IViewFrame frame)
            : this(null, frame)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelBase" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        protected ViewModelBase(object model)
            : this(model, null)
        {
        }

        /// <summary>
        /// Occurs when the model is deleted.
        /// </summary>
        public event EventHandler ModelDeleted;

        /// <summary>
        /// Gets the Model for this ViewModel.
        /// </summary>
        public object Model { get; private set; }

        /// <summary>
        /// Gets the Frame this viewmodel is running in.
        /// </summary>
        public IViewFrame Frame { get; private set; }

        /// <summary>
        /// Gets the frame Id that the view would live in.
        /// </summary>
        public Guid FrameId
        {
            get
            {
                // Throws NullReferenceException when the view model was built without a frame or
                // after cleanup has set Frame to null.
                return Frame.FrameId;
            }
        }

        /// <summary>
        /// Updates the category model object with the new value
        /// </summary>
        /// <typeparam name="T">model type</typeparam>
        /// <param name="propertyExpression">expression to get property name from under</param>
        /// <param name="commandInvokingEnvironment">invokingEnvironment</param>
        /// <param name="newPropertyValue">new value</param>
        /// <param name="oldPropertyValue">old value</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Can't nest generic types in member signatures hence Supresing")]
        protected virtual CommandInvocation UpdateProperty<T>(Expression<Func<T>> propertyExpression, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // Only a plain member access such as () => Name is accepted; a conversion, method call
            // or constant body fails here. Only the member name is sent, never its owning object,
            // so () => Other.Name sends "Name".
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            // The update is sent against Model through the frame's domain object service with the
            // OnUpdateAsync trigger, so Frame must be non-null. OldValue defaults to null when the
            // caller omits it.
            return Frame.DomainObjectService.TryExecuteCommandUsingTrigger(Model, CommandTriggers.OnUpdateAsync, new UpdateArgs { Expression = memberExpression.Member.Name, OldValue = oldPropertyValue, NewValue = newPropertyValue }, commandInvokingEnvironment);
        }

        /// <summary>
        /// Updates the category model object with the new value
        /// </summary>
        /// <param name="propertyName">according property name</param>
        /// <param name="commandInvokingEnvironment">invokingEnvironment</param>
        /// <param name="newPropertyValue">new value</param>
        /// <param name="oldPropertyValue">old value</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected virtual CommandInvocation UpdateProperty(string propertyName, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // String overload of the same update. Nothing checks that propertyName names a real
            // member of the model.
            return Frame.DomainObjectService.TryExecuteCommandUsingTrigger(Model, CommandTriggers.OnUpdateAsync, new UpdateArgs { Expression = propertyName, OldValue = oldPropertyValue, NewValue = newPropertyValue }, commandInvokingEnvironment);
        }

        /// <summary>
        /// Override it to handle method on inner command invokation complete.
        /// </summary>
        /// <param name="commandResult">The CommandResult object for that given ICommandInvocation</param>
        protected virtual void OnInnerCommandCompleted(Result commandResult)
        {
        }

        /// <summary>
        /// Handles the fault.
        /// </summary>
        /// <param name="commandResult">
        /// result dictionary for a command
        /// </param>
        protected virtual void HandleFault(Result commandResult)
        {
        }

        /// <summary>
        /// Handles the fault.
        /// </summary>
        /// <param name="commandResult">
        /// result of the command
        /// </param>
        /// <param name="messageCaption">
        /// messageCaption to be shown on the message box
        /// </param>
        /// <param name="stage">
        /// current stage of command
        /// </param>
        protected virtual void HandleFault(Result commandResult, string messageCaption, string stage)
        {
            // An AbortFault ends the operation silently, with no message box.
            if (commandResult.Fault is AbortFault)
            {
                // Aborting gracefully by not displaying any fault to user
                return;
            }

            // A ResourceFault is shown as information and uses ErrorMessageCaption() rather than
            // the caller's messageCaption. Any other fault falls through and is shown as an error.
            if (commandResult.Fault is ResourceFault)
            {
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, commandResult.Fault.Message, ErrorMessageCaption(), stage, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, null, null, false, double.NaN, double.NaN, false);
                return;
            }

            // Any fault that is neither AbortFault nor ResourceFault ends up here.
            // commandResult.Fault must be non-null at this point, or the Message access throws.
            ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, commandResult.Fault.Message, messageCaption, stage, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
        }

        /// <summary>
        /// Executes a command on the server using the frame's communication channel.
        /// </summary>
        /// <param name="userCommand">The command to execute</param>
        /// <returns>
        /// A commandInvocation object that provides a callback to complete the command execution asynchronously later.
        /// </returns>
        public virtual CommandInvocation ExecuteServerCommand(UserCommand userCommand)
        {
            return Frame.DomainObjectService.ExecuteCommand(userCommand);
        }

        /// <summary>
        /// Executes a command on the server using the frame's communication channel.
        /// </summary>
        /// <param name="userCommand">The command to execute</param>
        /// <param name="proceedWithCallback">callback which is invoked after successful server side command Execution</param>
        /// <returns>
        /// A commandInvocation object that provides a callback to complete the command execution asynchronously later.
        /// </returns>
        public virtual CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action proceedWithCallback)
        {
            // The callback is attached after ExecuteCommand returns. Whether it still runs when
            // the command has already finished depends on ProceedWith.
            var inv = Frame.DomainObjectService.ExecuteCommand(userCommand);
            inv.ProceedWith(proceedWithCallback);
            return inv;
        }

        /// <summary>
        /// Executes a command on the server using the frame's communication channel.
        /// </summary>
        /// <param name="userCommand">The command to execute</param>
        /// <param name="proceedWithResultCallback">callback which is invoked after successful server side command Execution</param>
        /// <returns>
        /// A commandInvocation object that provides a callback to complete the command execution asynchronously later.
        /// </returns>
        public virtual CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action<Result> proceedWithResultCallback)
        {
            var inv = Frame.DomainObjectService.ExecuteCommand(userCommand);
            inv.ProceedWith(proceedWithResultCallback);
            return inv;
        }

        /// <summary>
        /// Errors the message caption.
        /// </summary>
        /// <returns>
        /// string for caption
        /// </returns>
        protected virtual string ErrorMessageCaption()
        {
            return string.Empty;
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Detaches exactly the handlers the constructor attached, in the same two checks, so
            // the model no longer keeps this view model alive. Model is cleared only after both
            // handlers are removed.
            var notifyPropertyChanged = Model as INotifyPropertyChanged;
            if (notifyPropertyChanged != null)
            {
                notifyPropertyChanged.PropertyChanged -= OnModelPropertyChanged;
            }

            var cachedObject = Model as ICachable;
            if (cachedObject != null)
            {
                cachedObject.Deleted -= OnModelDeleted;
            }

            Model = null;
            Frame = null;
        }

        /// <summary>
        /// Event handler for Model Deleted event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void OnModelDeleted(object sender, EventArgs args)
        {
            // Copying the delegate first avoids a null call if the last subscriber detaches
            // between the check and the call.
            EventHandler handler = ModelDeleted;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Gets a text representation for the type of the model this view model wraps.
        /// </summary>
        public virtual string DisplayTypeName
        {
            get
            {
                return string.Empty;
            }
        }
    }
}
