using System;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents a helper class that provides a set of static methods that allows to evaluate and obtain values associated with a StatefullPortViewModel and deferred bindings.
    /// </summary>
    public static class GraphDeferrableExtension
    {
        #region Methods

        /// <summary>
        /// Retrieves the alternative port of an specific viewmodel.
        /// </summary>
        /// <remarks>
        /// Implemented to hepl homogenize functionalities of sibling Deferred* ViewModels.
        /// In case of exposed ports it happens that input exposed ports use left ports while outpu exposed ports use right ones
        /// and processing Deferred port as in OutputHook (right ones) Deferred port could happend to belong to the left port.
        /// This function will provide the alternative port in case one of the left/right ports is passed by. 
        /// we mean to say if we call FindPortAlternative in left one, we will get right one, while if called it with right one the answer will be left one.
        /// We check if the port is left or right one in case left port does not have any connector or parent does not contain port, then
        /// we must understand that the EP is being used by a right EP, being the parent a GraphExposedPortViewModel
        /// and left port HAS to belong here too. 
        /// On the other hand if the port is not left/right port, we will try to check the parent port otherwise we must understand
        /// the EP is being consumed by some DeferredPort or DeferredParameter, thus we will force to consider it side.
        /// </remarks>
        /// <param name="sender">The graph member view model that contains information and towns an specific port.</param>
        /// <param name="port">The requried port to process</param>
        /// <returns>An instance of a DefaultPort in case the graph member can address the port, returns parent port otherwise null.</returns>
        public static DefaultPort GetAlternativePort(GraphMemberViewModel sender, DefaultPort port)
        {
            // The alternative port is looked up only when the port is not one of this member's own
            // sides with bindings, when it is an output argument, or when no deferred view model
            // is bound; otherwise null is returned.
            IDeferredViewModel deferredViewModel;
            if (!((port.Equals(sender.LeftPort) || port.Equals(sender.RightPort)) && sender.HasBindings) || (port is PortOutputArgument) || !GetDeferredViewModel(sender, out deferredViewModel))
            {
                // A member with no graphical parent has no alternative, so null is returned in
                // that case.
                var parent = sender.GraphParent as IGraphicalMember;
                // Any port that is not the very same left port instance maps to the parent's right
                // port, so a foreign port also resolves to the right side.
                return parent == null ? null : (!ReferenceEquals(port, sender.LeftPort) ? parent.RightPort : parent.LeftPort);
            }

            return null;
        }

        /// <summary>
        /// Retrieves the deferred view model, in case exists.
        /// </summary>
        /// <param name="sender">The graph member vierw model that contains information and towns an specific port..</param>
        /// <param name="deferredViewModel">An out variable that will hold the reference to the DeferredViewModel, in case it has any.</param>
        /// <returns><c>True</c> in case view model has bindings and it corresponds to an DeferredPort type, otherwise <c>False</c>./></returns>
        public static bool GetDeferredViewModel(GraphMemberViewModel sender, out IDeferredViewModel deferredViewModel)
        {
            // Bindings are read only when the member reports bindings and has a model, which
            // avoids querying the factories for an unbound or detached member.
            var bindings = sender.HasBindings && sender.Model != null ? sender.GetBindings().Where(b => b.SourceViewModel is IDeferredViewModel).ToList() : null;
            // If several deferred sources are bound, only the first one is used; an empty list
            // gives null.
            deferredViewModel = bindings != null && bindings.Any() ? bindings.First().SourceViewModel as IDeferredViewModel : null;
            return deferredViewModel != null;
        }

        /// <summary>
        /// Updates the state of the deferred view model.
        /// </summary>
        /// <param name="sender">The graphmmeber view model.</param>
        /// <param name="value"><c>True</c> in case view model has bindings and it corresponds to an DeferredPort type, otherwise <c>False</c> .</param>
        public static void UpdateDeferred(this GraphMemberViewModel sender, bool value)
        {
            IDeferredViewModel deferredViewModel;
            // Members with no deferred source are skipped silently, so callers need not check
            // first.
            if (GetDeferredViewModel(sender, out deferredViewModel))
            {
                deferredViewModel.OnDeferrableStateChange(value);
            }
        }

        #endregion Methods
    }
}
