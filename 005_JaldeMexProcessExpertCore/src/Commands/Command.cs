namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    #endregion

    /// <summary>
    /// Provides a base class for commands that exposes the executing command
    /// through Current and optionally reports the progress of the execution.
    /// </summary>
    /// 
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class Command : StaticTargetCommand
    {
        #region Fields

        /// <summary>
        /// One slot per thread, so two commands running at once on different threads each see their
        /// own Current.
        /// </summary>
        [ThreadStatic]
        private static Command current;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the current context.
        /// </summary>
        ///
        /// <value>
        /// The current context.
        /// </value>
        ///
        public static Command Current
        {
            get
            {
                return Command.current;
            }
        }

        /// <summary>
        /// Gets the notification sent when the command is executed.
        /// </summary>
        ///
        /// <value>
        /// The notification, or null if none is sent.
        /// </value>
        ///
        protected virtual TransientNotification Notification
        {
            get
            {
                return null;
            }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled.
        /// </summary>
        ///
        public override void Initialize()
        {
            base.IsEnabled = true;
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        ///
        /// <returns>
        /// true if the command can be executed
        /// </returns>
        ///
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Execute the command and return the result.
        /// </summary>
        ///
        /// <returns>
        /// execution result.
        /// </returns>
        ///
        public sealed override Result Execute()
        {
            // Set before the notification and ExecuteResult run, so code reached from them can
            // read Current; it is never cleared and keeps pointing at this command after return.
            Command.current = this;

            Result result = null;

            // Notification is read several times here, so an override should return the same
            // object on each read.
            if (null != Notification)
            {
                NotificationHelper.SendNotification(Notification.Action, Notification.Path, Notification.Message, Notification.EntityType, Notification.LongOperation);

                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                try
                {
                    result = this.ExecuteResult();
                }
                catch (Exception)
                {
                    // Logs the failure, then rethrows so the caller still sees the original
                    // exception.
                    SvcExecutionContext.Current.AuditProvider.Progress("Not successful");

                    throw;
                }

                // ExecuteResult must not return null on this path, or reading
                // CompletedWithWarnings throws.
                if (result.CompletedWithWarnings)
                {
                    SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
                }
                else
                {
                    SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                }
            }
            else
            {
                // Without a notification no progress is reported at all.
                result = this.ExecuteResult();
            }

            return result;
        }


        /// <summary>
        /// Derived classes implement this method instead of Execute()
        /// </summary>
        ///
        protected abstract Result ExecuteResult();

        #endregion Methods
    }
}
