using System;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Non-generic version of <see cref="ICreatorEx{T, TSelf}"/>, must provide an implementation of the creator for each creatable type.
    /// </summary>
    public interface ICreator
    {
        /// <summary>
        /// Creates an instance of the specified type
        /// </summary>
        /// <param name="type">The type to create.</param>
        /// <returns>The created instance.</returns>
        object Create(Type type);

        /// <summary>
        /// Determines whether the specified type can be created.
        /// </summary>
        /// <param name="type">The type of item to create.</param>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><c>true</c> if the specified type can be created; otherwise, <c>false</c>.</returns>
        bool CanCreate(Type type, out string cannotReason);
    }
}
