namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Specifies <see cref="IPersistenceProvider"/> behaviours required to be implemented by the
    /// service to persist and restore various data.
    /// </summary>
    public interface IPersistenceProvider
    {
        /// <summary>
        /// Persists the given value.
        /// </summary>
        /// <param name="persitenceType">This parameter specifies the persitence type <see cref="PersistenceType"/>. 
        /// Caller will always hold some object which can adhere to requirements <co cref="IPersistenceProviderAcceptable">
        /// This object can implement the <see cref="IPersistenceProviderAcceptable"/> or derived classes of this interface.</co>.
        /// Caller wont always implement the <see cref="IPersistenceProviderAcceptable"/>.<br/> e.g. Scenario: some cases people would 
        /// use chained objects like grid item holds instance of column object. Syntax is like item.column. In this case caller
        /// wont derive from <see cref="IPersistenceProviderAcceptable"/> since its type is determined at run time.</param>
        /// <param name="context">This parameter holds the information about the context for which the changes persisted on the object.
        /// It can hold null value, but it should specify a proper context on which it can identify the storage. e.g. LayoutId from which it is used.</param>
        /// <param name="key">Key which the caller wants to persist</param>
        /// <param name="value">Value of the key which is to be persisted</param>
        /// <remarks>
        /// Provider can rely upon the two factors, as indicated by the parameter description. it can use the key and context to generate
        /// the unique key. It is advisable to use the key and persitence type, in some cases context is not available but the settings 
        /// are to be persisted. e.g. Context is not available when the user is migrating from pre-V7 systems.
        /// </remarks>
        void SetValue(PersistenceType persitenceType, string context, string key, string value);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="persitenceType">This parameter specifies the persitence type <see cref="PersistenceType"/>. 
        /// Caller will always hold some object which can adhere to requirements <co cref="IPersistenceProviderAcceptable">
        /// This object can implement the <see cref="IPersistenceProviderAcceptable"/> or derived classes of this interface.</co>.</param>
        /// <param name="context">This parameter holds the information about the context from which the values need to be retrieved.
        /// It can hold null value, but it should specify a proper context on which it can identify the storage. e.g. LayoutId from which it is used</param>
        /// <param name="key">Key which the caller wants to retrieve</param>
        /// <returns>
        /// retuns the value of key.
        /// </returns>
        /// <remarks>
        /// Provider may need to re-construct a context to retieve the value. it can use the key and context to generate
        /// the unique key. It is advisable to use the key and persitence type, in some cases context is not available but the settings 
        /// are to be persisted. e.g. Context is not available when the user is migrating from pre-V7 systems.
        /// </remarks>
        string GetValue(PersistenceType persitenceType, string context, string key);
    }
}
