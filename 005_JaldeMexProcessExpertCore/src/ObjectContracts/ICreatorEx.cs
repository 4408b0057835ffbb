using System;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides methods to create instances of a particular type. Can implement multiple 
    /// instances of this interface to provide creation methods for multiple types. For example:
    /// <code>
    /// interface CompanyCreator : ICreatorEx<Company, CompanyCreator> { }
    /// interface EmployeeCreator : ICreatorEx<Employee, EmployeeCreator> { }
    /// interface EmployerService : CompanyCreator, EmployeeCreator { }
    /// </code>
    /// </summary>
    /// <typeparam name="T">The type to create.</typeparam>
    /// <typeparam name="TSelf">The type that implements this interface.</typeparam>
    public interface ICreatorEx<T, out TSelf>
        where TSelf : ICreatorEx<T, TSelf>
    {
        /// <summary>
        /// Creates an instance of the specified type.
        /// </summary>
        /// <param name="createHandler">An delegate that will construct the <typeparamref name="T"/> from this object.</param>
        /// <returns>The created instance, or the default(<typeparamref name="T"/>) value if the item could not be created.</returns>
        T Create(Func<TSelf, T> createHandler);

        /// <summary>
        /// Determines whether the specified type can be created.
        /// </summary>
        /// <param name="canCreateHandler">The can create handler.</param>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><c>true</c> if the specified type can be created; otherwise, <c>false</c>.</returns>
        bool CanCreate(CanCreateHandler<TSelf, T> canCreateHandler, out string cannotReason);
    }

    /// <summary>
    /// Specifies that the can create handler wants information about why an item cannot be created.
    /// </summary>
    /// <typeparam name="TAggregate">Type of the aggregate</typeparam>
    /// <typeparam name="TCreateType">Type of the create type</typeparam>
    /// <param name="aggregate">The aggregate.</param>
    /// <param name="cannotReason">The reason cannot be created.</param>
    /// <returns>True if the item can be created, false otherwise.</returns>
    public delegate bool CanCreateHandler<in TAggregate, TCreateType>(TAggregate aggregate, out string cannotReason);
}
