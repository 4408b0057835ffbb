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
    /// Creates a T through a target that is itself ICreatorEx, using this command's Create and
    /// CanCreate as callbacks.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class CreateExBase<T, TAggregate> : StaticTargetCommand
        where T : class
        where TAggregate : ICreatorEx<T, TAggregate>
    {
        /// <summary>
        /// Executes the command and returns the result.
        /// The base implemnetation derives from ICreatorEx implmenetation
        /// </summary>
        ///
        /// <returns>
        /// The outcome of logic executing within the command.
        /// </returns>
        ///
        public override Result Execute()
        {
            // Direct cast; Execute relies on CanExecute having confirmed the target type.
            ICreatorEx<T, TAggregate> creator = (ICreatorEx<T, TAggregate>)(this.Target);

            // The aggregate calls this.Create to build the item.
            T item = creator.Create(this.Create);

            return new ResultObject<T>
            {
                Result = item,
                IsSuccess = true
            };
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        ///
        /// <returns>
        /// true if the command can be executed
        /// - The command target must be a ICreatorEx which implmenets CanCreate testing specific CreationContext without side effects.
        /// </returns>
        ///
        public override bool CanExecute()
        {
            ICreatorEx<T, TAggregate> aggregate = this.Target as ICreatorEx<T, TAggregate>;

            if (aggregate == null)
            {
                // Target.GetType() throws when Target is null.
                this.ReasonIfDisabled = string.Format(
                    CultureInfo.CurrentCulture,
                    "Cannot create '{0}' under '{1}'",
                    typeof(T).Name,
                    this.Target.GetType().Name);

                return false;
            }

            string cannotReason;

            // The aggregate calls this.CanCreate and passes its reason back.
            if (!aggregate.CanCreate(this.CanCreate, out cannotReason))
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
            // Uses the current culture, so the name follows the server locale.
            this.DisplayName = string.Format(CultureInfo.CurrentCulture, "Create {0}", typeof(T).Name);
        }

        /// <summary>
        /// Create a T object.
        /// </summary>
        /// <param name="aggregate">The aggregate object.</param>
        /// <returns>The T object that has been created.</returns>
        protected abstract T Create(TAggregate aggregate);

        /// <summary>
        /// Determines whether T can be created.
        /// </summary>
        /// <param name="aggregate"></param>
        /// <param name="cannotReason"></param>
        /// <returns>Whether T can be created.</returns>
        protected abstract bool CanCreate(TAggregate aggregate, out string cannotReason);
    }
}
