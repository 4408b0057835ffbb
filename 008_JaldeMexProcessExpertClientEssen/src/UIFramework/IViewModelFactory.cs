namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;

    /// <summary>
    /// Creates view models for a frame. It is IDisposable, so the owner must dispose it when the
    /// frame goes away.
    /// </summary>
    public interface IViewModelFactory : IDisposable
    {
        /// <summary>
        /// Creates view model given the model and context.
        /// </summary>
        /// <param name="model">The model data.</param>
        /// <param name="view">The associated view.</param>
        /// <param name="context">The "designation" context.</param>
        /// <param name="stateInfo">Extra state information.</param>
        /// <returns></returns>
        object CreateViewModel(object model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null);

        /// <summary>
        /// Typed form of CreateViewModel. T is constrained to a class, which lets the result be
        /// null when nothing can be created.
        /// </summary>
        T CreateViewModel<T, TModel>(TModel model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null) where T : class;

        /// <summary>
        /// Typed form of CreateViewModel for a model of any type.
        /// </summary>
        T CreateViewModel<T>(object model, IViewFrame view, object context = null, IExtraConstructionStateInfo stateInfo = null) where T : class;


    }
}
