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
    /// Creates a T under the object wrapped by a transient target of TParent.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CreateTransientBase<TParent, T> : StaticTargetCommand
        where TParent : class
        where T : class
    {
        /// <summary>
        /// Executes the command and returns the result.
        /// </summary>
        ///
        /// <returns>
        /// The outcome of logic executing within the command.
        /// </returns>
        ///
        public override Result Execute()
        {
            // Unwraps the target, then asks its RealObject to create; casts assume CanExecute
            // passed.
            object item = ((ICreator)((ITransientObject<TParent>)this.Target).RealObject).Create(typeof(T));
            return new ResultObject<T>
            {
                Result = (T)item,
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
            ITransientObject<TParent> transientTarget = this.Target as ITransientObject<TParent>;

            // An "as" cast, so a RealObject that is not ICreator disables the command rather than
            // throwing.
            ICreator creator = (transientTarget != null) ? transientTarget.RealObject as ICreator : null;

            if (creator == null)
            {
                // Target.GetType() throws when Target is null.
                this.ReasonIfDisabled = string.Format(
                    CultureInfo.InvariantCulture,
                    "Can't create '{0}' under '{1}'",
                    typeof(T).Name,
                    this.Target.GetType().Name);

                return false;
            }

            string cannotReason;

            if (!creator.CanCreate(typeof(T), out cannotReason))
            {
                this.ReasonIfDisabled = cannotReason;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled/ShowReasonForDisability.
        /// </summary>
        ///
        public override void Initialize()
        {
            this.DisplayName = string.Format(CultureInfo.InvariantCulture, "Create {0}", typeof(T).Name);
        }
    }
}
