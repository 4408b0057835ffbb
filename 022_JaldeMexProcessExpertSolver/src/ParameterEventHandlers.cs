namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Represents the method that handles a parameter value update.
    /// </summary>
    /// <param name="parameter">The updated parameter.</param>
    public delegate void ParameterUpdatedEventHandler(Parameter parameter);

    /// <summary>
    /// Represents the method that handles a parameter value about to be updated.
    /// </summary>
    /// <param name="parameter">The parameter about to be updated.</param>
    /// <param name="newValue">The new value.</param>
    /// <param name="cancel">Set to true to cancel the update.</param>
    public delegate void ParameterUpdatingEventHandler(Parameter parameter, object newValue, ref bool cancel);
}
