namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Creates an instance of <typeparamref name="TOut"/> from the given input.
    /// </summary>
    /// <typeparam name="TIn">The type of the input.</typeparam>
    /// <typeparam name="TOut">The type to create.</typeparam>
    public interface ICreator<in TIn, out TOut>
    {
        /// <summary>
        /// Creates an instance from the specified input.
        /// </summary>
        /// <param name="create">The input.</param>
        /// <returns>The created instance.</returns>
        TOut Create(TIn create);
    }
}
