namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    /// <summary>
    /// The interface for a specification pattern based validation.
    /// </summary>
    public interface ISpecification
    {
        /// <summary>
        /// Determines whether the specified container is satisfied by the specification.
        /// </summary>
        /// <param name="validationTarget">The container which needs to be validated.</param>
        /// <param name="validationResult">An object containing results of the validation.</param>
        /// <returns>True if the validation succeeded; else False.</returns>
        bool IsSatisfiedBy(ValidationTarget validationTarget, ValidationResult validationResult);
    }
}
