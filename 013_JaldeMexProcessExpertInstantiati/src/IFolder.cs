namespace JaldeMex.ProcessExpert.Instantiation
{
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using System.Collections.Generic;
    using System.ServiceModel;

    /// <summary>
    /// Contracts for folder object
    /// </summary>
    [ServiceContract]
    [Persistible]
    public interface IFolder : IEntity, IExternalizable, IDeletor<FolderParameter>
    {
        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        IList<FolderParameter> Parameters { get; }

        /// <summary>
        /// Determines whether [is parameter identifier unique] [the specified parameter].
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <returns>
        /// <c>true</c> if [is parameter identifier unique] [the specified parameter]; otherwise, <c>false</c>.
        /// </returns>
        bool IsParameterIdentifierUnique(FolderParameter parameter, string newIdentifier);

        /// <summary>
        /// Creates the folder parameter.
        /// </summary>
        /// <returns>The created folder parameter.</returns>
        FolderParameter CreateFolderParameter();
    }
}
