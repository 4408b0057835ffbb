using JaldeMex.ProcessExpert.Templatization.Composites;
using System;
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Types;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Defines methods to indicate if a binding can be created.
    /// </summary>
    public static class Bindings
    {
        #region Callback methods

        /// <summary>
        /// Indicates if a binding can be created.
        /// </summary>
        ///<param name="args">The <see cref="GraphBindingCreationArgs"/> instance containing the event data</param>
        public static bool CanCreateBinding(GraphBindingCreationArgs args)
        {
            // Exposed-port pairs are accepted through the interface check alone; every other pair
            // must pass all four later checks. && binds tighter than ||, so the four checks apply
            // only to the non-interface branch.
            return HasValidArguments(args) && (IsInterfaceBinding(args)
                                               || IsCompatibleBinding(args) &&
                                                IsDirectionValid(args) &&
                                                IsConnectionValid(args) &&
                                                IsDestinationAvalaible(args));
        }

        /// <summary>
        /// Determines whether [has valid arguments] [the specified item].
        /// </summary>
        /// <param name="args">The <see cref="GraphBindingCreationArgs"/> instance containing the event data</param>
        /// <returns>
        /// <c>true</c> if [has valid arguments] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasValidArguments(GraphBindingCreationArgs args)
        {
            // Rejects a binding from an item to itself before any graph lookup.
            if (args.Source == args.Destination)
            {
                return false;
            }

            // Checks both directions, so an existing binding in either orientation between the two
            // items blocks a second one.
            bool isBound = args.Context.Graph.Factories.GetBindings(args.Source).Any(b => b.DestinationViewModel.Equals(args.Destination) ||
                                                                                           b.SourceViewModel.Equals(args.Destination));
            if (isBound)
            {
                return false;
            }

            // Group ports cannot be a binding end; a null destination port is allowed and falls
            // through to true.
            if (args.DestinationPort != null && (args.DestinationPort is PortOutputGroup || args.DestinationPort is PortInputGroup))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Determines whether [is direction valid] [the specified item].
        /// </summary>
        /// <param name="args">The <see cref="GraphBindingCreationArgs"/> instance containing the event data</param>
        /// <returns>
        /// <c>true</c> if [is direction valid] [the specified item]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsDirectionValid(GraphBindingCreationArgs args)
        {
            // Items that do not expose a direction fail this check through the null test below
            // rather than throwing.
            var source = args.Source as IDirectionableViewModel;
            var destination = args.Destination as IDirectionableViewModel;

            // Two output-argument ports can never be joined, whatever the item directions say.
            if (args.SourcePort is PortOutputArgument && args.DestinationPort is PortOutputArgument)
            {
                return false;
            }

            // Opposite directions are accepted, and InOut on the source is accepted against any
            // direction. Two In items or two Out items are rejected.
            return source != null && destination != null &&
                (source.Direction != destination.Direction || source.Direction == DirectionType.InOut);
        }

        /// <summary>
        /// Determines wether [is compatible binding] [the specified args].
        /// </summary>
        /// <param name="args">The <see cref="GraphBindingCreationArgs"/> instance containing the event data</param>
        /// <returns></returns>
        private static bool IsCompatibleBinding(GraphBindingCreationArgs args)
        {
            // Exposed ports are handled only by IsInterfaceBinding; this keeps them out of the
            // general path.
            return !(args.Destination is GraphExposedPortViewModel) && !(args.Source is GraphExposedPortViewModel);
        }

        /// <summary>
        /// Same port type on both ends is rejected; if either port is null the check passes.
        /// </summary>
        private static bool IsConnectionValid(GraphBindingCreationArgs args)
        {
            return args.SourcePort == null || args.DestinationPort == null || args.SourcePort.GetType() != args.DestinationPort.GetType();
        }

        /// <summary>
        /// Direct casts are reached only after IsDirectionValid has already confirmed both items
        /// implement IDirectionableViewModel, because &amp;&amp; stops evaluation on the first
        /// false.
        /// </summary>
        private static bool IsDestinationAvalaible(GraphBindingCreationArgs args)
        {
            var source = (IDirectionableViewModel)args.Source;
            var destination = (IDirectionableViewModel)args.Destination;

            // These cases mean the source is the receiving end, so the item checked for incoming
            // bindings becomes the source.
            if ((source.Direction == DirectionType.In && destination.Direction == DirectionType.Out)
                || (source.Direction == DirectionType.In && destination.Direction == DirectionType.InOut)
                || (source.Direction == DirectionType.InOut && destination.Direction == DirectionType.Out)
                || (args.SourcePort is PortInputArgument))
            {
                destination = (IDirectionableViewModel)args.Source;
            }

            var destinationBindable = destination as IBindableObject;

            // A target that already receives a binding is unavailable, so each item takes at most
            // one incoming binding. Non-bindable items are always available.
            return !(destination is GraphExposedPortViewModel)
                && (destinationBindable == null || args.Source.Equals(args.Destination) || !destinationBindable.HasBindings || !destinationBindable.GetBindings().Any(b => b.DestinationViewModel.Equals(destinationBindable)));
        }

        private static bool IsInterfaceBinding(GraphBindingCreationArgs args)
        {
            var sourcePort = args.Source as GraphExposedPortViewModel;
            var destinationPort = args.Destination as GraphExposedPortViewModel;

            // Both ends must share the same interface but play different roles.
            return sourcePort != null && destinationPort != null && sourcePort.Model.Interface.Equals(destinationPort.Model.Interface) && !sourcePort.Role.Equals(destinationPort.Model.Role);
        }

        #endregion
    }
}
