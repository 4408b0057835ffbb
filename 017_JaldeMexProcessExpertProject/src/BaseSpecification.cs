namespace JaldeMex.ProcessExpert.Project
{
    using JaldeMex.ProcessExpert.Project.Interfaces;

    /// <summary>
    ///     Represents BaseSpecification.
    /// </summary>
    public abstract class BaseSpecification : ISpecification
    {
        /// <summary>
        ///     Determines whether specification is satisfied by entity.
        /// </summary>
        /// <param name="validationTarget">Entity.</param>
        /// <param name="validationResult">Cache.</param>
        /// <returns>True if specification is satisfied, false otherwise.</returns>
        public abstract bool IsSatisfiedBy(ValidationTarget validationTarget, ValidationResult validationResult);
    }
}
