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
    /// Creator requires create method that takes no argument and cannot fail.
    /// </summary>
    ///
    /// <typeparam name="T">
    /// Generic type parameter.
    /// </typeparam>
    ///
    /// <remarks>
    /// Please handle naming convention within Create.
    /// </remarks>
    ///
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class CreateBase<T> : StaticTargetCommand where T : class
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
            // Execute assumes CanExecute passed; a target that is not ICreator fails this cast.
            object item = ((ICreator)this.Target).Create(typeof(T));

            // The created object must be a T, or the cast throws InvalidCastException.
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
            // When Target is null, the message built below throws on Target.GetType() instead of
            // disabling the command.
            ICreator creator = this.Target as ICreator;

            if (creator == null)
            {
                this.ReasonIfDisabled = string.Format(
                    CultureInfo.CurrentCulture,
                    "Cannot create '{0}' under '{1}'",
                    typeof(T).Name,
                    this.Target.GetType().Name);

                return false;
            }

            string cannotReason;

            // The creator decides and supplies the reason shown to the user.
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
            // Uses the current culture, so the name follows the server locale.
            this.DisplayName = string.Format(CultureInfo.CurrentCulture, "Create {0}", typeof(T).Name);
        }
    }
}
