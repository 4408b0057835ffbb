namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System.Globalization;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    #endregion

    /// <summary>
    /// Provide a command to delete a specified object
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Delete : StaticTargetCommand
    {
        #region Methods

        public override Result Execute()
        {
            // Dynamic dispatch: GetDeletor and Delete are bound at run time, so a missing member
            // throws RuntimeBinderException.
            dynamic target = this.Target;

            dynamic deletor = target.GetDeletor();
            deletor.Delete(target);

            return new Result
            {
                IsSuccess = true
            };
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
            // A null Target fails the "is" test too, which the message below handles.
            if (this.Target is IDeletable == false)
            {
                this.ReasonIfDisabled = (this.Target == null) ? "Command Target is null" : string.Format(CultureInfo.InvariantCulture, "Delete not supported on type '{0}'", this.Target.GetType().Name);
                return false;
            }

            string cannotReason = string.Empty;
            dynamic entity = this.Target;
            dynamic deletor = entity.GetDeletor();

            // A null deletor disables the command with an empty reason.
            this.IsEnabled = (deletor == null) ? false : deletor.CanDelete(entity, out cannotReason);
            this.ReasonIfDisabled = cannotReason;
            return this.IsEnabled;
        }

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled/ShowReasonForDisability.
        /// </summary>
        ///
        public override void Initialize()
        {
            this.DisplayName = "Delete";
            // Enabled state is computed here, which may query the deletor.
            this.IsEnabled = ((CommandInfo)this).CanExecute();
        }
        #endregion Methods
    }
}
