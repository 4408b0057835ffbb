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
    /// Like CreateExBase, but the target is a transient wrapper and the work goes to its RealObject
    /// as the aggregate.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class CreateExTransientBase<T, TAggregate> : StaticTargetCommand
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
            // Both casts assume CanExecute succeeded; a wrong target type throws here.
            var creator = (ITransientObject<TAggregate>)this.Target;
            // The aggregate calls back into this.Create to build the item.
            T item = ((ICreatorEx<T, TAggregate>)creator.RealObject).Create(this.Create);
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
            ITransientObject<TAggregate> transientTarget = this.Target as ITransientObject<TAggregate>;

            // The direct cast throws when RealObject is not ICreatorEx, instead of yielding null.
            ICreatorEx<T, TAggregate> aggregate = (transientTarget != null) ? ((ICreatorEx<T, TAggregate>)transientTarget.RealObject) : null;

            if (aggregate == null)
            {
                // When Target is null, Target.GetType() throws here.
                this.ReasonIfDisabled = string.Format(
                    CultureInfo.InvariantCulture,
                    "Cannot create '{0}' under '{1}'",
                    typeof(T).Name,
                    this.Target.GetType().Name);

                return false;
            }

            string cannotReason;

            // this.CanCreate is handed to the aggregate, which decides how to call it.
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
            this.DisplayName = string.Format(CultureInfo.InvariantCulture, "Create {0}", typeof(T).Name);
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
