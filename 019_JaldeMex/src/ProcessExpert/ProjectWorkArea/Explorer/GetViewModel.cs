using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// A delegate implement by this project <see cref="ProjectExplorerViewModelProvider"/>  that invokes when requested a child view model from a parent view model
    /// This is an internal delegate to assist with wiring up the construction of explorer view model in this project
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="view">The view.</param>
    /// <param name="uiContext">The UI context.</param>
    /// <param name="stateInfo">The state info.</param>
    /// <returns>
    /// </returns>
    public delegate ViewModelBase GetViewModel(object model, IViewFrame view, object uiContext, ViewModelExtraConstructionStateInfo stateInfo);
}
