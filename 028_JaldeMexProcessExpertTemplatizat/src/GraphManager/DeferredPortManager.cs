using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Styles;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager
{
    /// <summary>
    /// This delegate is called to notify that a deferred port has been created
    /// </summary>
    internal delegate void GraphDeferredPortCreated(DeferredPortManager sender, YPortBase deferredPort);

    /// <summary>
    /// A manager for handling deferred ports
    /// </summary>
    public class DeferredPortManager : IDisposable
    {
        /// <summary>
        /// The canvas the manager is working for
        /// </summary>
        private YGraphTemplatizationControl Canvas { get; set; }

        /// <summary>
        /// The deferred view models
        /// </summary>
        private DeferredPortDictionary DeferredViewModels = new DeferredPortDictionary();

        /// <summary>
        /// This event is triggered to notify that a deferred port has been created
        /// </summary>
        internal event GraphDeferredPortCreated DeferredPortCreated;

        /// <summary>
        /// The default constructor
        /// </summary>
        /// <param name="canvas">The canvas that this manager is to work for</param>
        public DeferredPortManager(YGraphTemplatizationControl canvas)
        {
            Canvas = canvas;
        }

        /// <summary>
        /// Adds a deferred view model to the dictionary
        /// </summary>
        /// <param name="element">Element to which connection is established</param>
        /// <param name="viewModel">View model which participates in connection</param>
        public void AddDeferredViewModel(object element, GraphElementViewModel viewModel)
        {
            // The first view model registered for an element wins; later registrations for the
            // same element are ignored, not replaced.
            if (!DeferredViewModels.ContainsKey(element))
                DeferredViewModels.Add(element, viewModel);
        }

        /// <summary>
        /// Returns deferred view model which can be connected to a given port
        /// </summary>
        /// <param name="element">Element to which connection is established</param>
        /// <param name="portDirection">Port direction</param>
        /// <returns>Deferred view model if any other was found, null otherwise</returns>
        public GraphElementViewModel GetDeferredViewModel(object element, PortDirection portDirection)
        {
            GraphElementViewModel deferredViewModel = null;
            if (DeferredViewModels.ContainsKey(element))
            {
                var graphElementViewModel = DeferredViewModels[element];
                // This assumes every stored view model implements IDirectionableViewModel, because
                // a failed cast would give null here and the property access would throw.
                var modelDirection = (graphElementViewModel as IDirectionableViewModel).Direction;

                var targetModel = GetTargetModel(graphElementViewModel);
                // A match needs a non-null target, compatible directions, and a target whose
                // runtime type is exactly the element's type, so a subclass instance does not
                // match.
                if (targetModel != null && IsDirectionsMatched(portDirection, modelDirection) && targetModel.GetType() == element.GetType())
                {
                    deferredViewModel = graphElementViewModel;
                }
            }
            return deferredViewModel;
        }

        /// <summary>
        /// Check if directions are matched
        /// </summary>
        /// <param name="portDirection">Port direction</param>
        /// <param name="modelDirection">Model Direction</param>
        private bool IsDirectionsMatched(PortDirection portDirection, DirectionType modelDirection)
        {
            bool isMatched = false;
            switch (modelDirection)
            {
                // An InputOutput model only connects to in-ports; an out-port never matches it.
                case DirectionType.Input:
                case DirectionType.InputOutput:
                    if (portDirection == PortDirection.InPort)
                        isMatched = true;
                    break;
                case DirectionType.Output:
                    if (portDirection == PortDirection.OutPort)
                        isMatched = true;
                    break;
                // Any other direction value never matches.
                default:
                    isMatched = false;
                    break;
            }
            return isMatched;
        }

        /// <summary>
        /// Retrieves target model from view model
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <returns>Return target model</returns>
        private object GetTargetModel(GraphElementViewModel viewModel)
        {
            object targetModel = null;

            // The checks are not exclusive. If a view model were more than one of these types, the
            // last matching cast would set the target.
            GraphDeferredParameterViewModel deferredParameterViewModel = viewModel as GraphDeferredParameterViewModel;
            if (deferredParameterViewModel != null)
            {
                targetModel = deferredParameterViewModel.Target;
            }
            GraphDeferredPortViewModel deferredPortViewModel = viewModel as GraphDeferredPortViewModel;
            if (deferredPortViewModel != null)
            {
                targetModel = deferredPortViewModel.Target;
            }
            GraphDeferredSelectionViewModel deferredSelectionViewModel = viewModel as GraphDeferredSelectionViewModel;
            if (deferredSelectionViewModel != null)
            {
                targetModel = deferredSelectionViewModel.Target;
            }
            return targetModel;
        }

        /// <summary>
        /// Checks whether the deffered node is created and removes it from viewmodels
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <param name="ports">List of existing ports</param>
        public void RemoveDeferredNode(object nodeObject, List<YPortBase> ports)
        {
            var linkViewModel = nodeObject as GraphLinkElementViewModel;
            if (linkViewModel != null)
            {
                // The link is deselected before it is detached, so it does not stay selected once
                // it is gone.
                linkViewModel.IsSelected = false;

                // The port bound to this view model through its Tag goes back to the empty style.
                var deferredPort = ports.FirstOrDefault(port => port.Port != null && port.Port.Tag == nodeObject);
                if (deferredPort != null)
                {
                    deferredPort.SetEmptyPortStyle();
                }
                var deferredParameterViewModel = nodeObject as GraphDeferredParameterViewModel;
                // Entries are keyed by Target, the same key used in CreateDeferredNode, so removal
                // needs the target and not the view model.
                if (deferredParameterViewModel != null && DeferredViewModels.ContainsKey(deferredParameterViewModel.Target))
                {
                    DeferredViewModels.Remove(deferredParameterViewModel.Target);
                }
                var deferredPortViewModel = nodeObject as GraphDeferredPortViewModel;
                if (deferredPortViewModel != null && DeferredViewModels.ContainsKey(deferredPortViewModel.Target))
                {
                    DeferredViewModels.Remove(deferredPortViewModel.Target);
                }
                var deferredSelectionViewModel = nodeObject as GraphDeferredSelectionViewModel;
                if (deferredSelectionViewModel != null && DeferredViewModels.ContainsKey(deferredSelectionViewModel.Target))
                {
                    DeferredViewModels.Remove(deferredSelectionViewModel.Target);
                }
            }
        }

        /// <summary>
        /// Checks whether the deffered node is created and updates it for every view models
        /// </summary>
        /// <param name="nodeObject">GraphLinkElementViewModel</param>
        /// <param name="ports">List of existing ports</param>
        public void CreateDeferredNode(object nodeObject, List<YPortBase> ports)
        {
            // Only one of the three branches is expected to apply. If several did, the port
            // returned by the last one would be the one reported.
            var deferredParameterViewModel = nodeObject as GraphDeferredParameterViewModel;
            YPortBase deferredPort = null;
            if (deferredParameterViewModel != null && deferredParameterViewModel.Target != null)
            {
                // The cast assumes a parameter view model's Target is always an ExposedParameter;
                // any other type throws InvalidCastException.
                deferredParameterViewModel.Direction = ((ExposedParameter)deferredParameterViewModel.Target).Direction;
                // The target is registered before the style update so later lookups by target find
                // this view model.
                AddDeferredViewModel(deferredParameterViewModel.Target, deferredParameterViewModel);
                deferredPort = UpdateDeferredPortStyle(deferredParameterViewModel.Target, ports, deferredParameterViewModel);
            }

            var deferredPortViewModel = nodeObject as GraphDeferredPortViewModel;
            if (deferredPortViewModel != null && deferredPortViewModel.Target != null)
            {
                deferredPortViewModel.Direction = ((ExposedPort)deferredPortViewModel.Target).Direction;
                AddDeferredViewModel(deferredPortViewModel.Target, deferredPortViewModel);
                deferredPort = UpdateDeferredPortStyle(deferredPortViewModel.Target, ports, deferredPortViewModel);
            }

            var deferredSelectionViewModel = nodeObject as GraphDeferredSelectionViewModel;
            if (deferredSelectionViewModel != null && deferredSelectionViewModel.Target != null)
            {
                deferredSelectionViewModel.Direction = ((Selection)deferredSelectionViewModel.Target).Direction;
                AddDeferredViewModel(deferredSelectionViewModel.Target, deferredSelectionViewModel);
                deferredPort = UpdateDeferredPortStyle(deferredSelectionViewModel.Target, ports, deferredSelectionViewModel);
            }

            // The event fires only when a canvas port wrapping the target exists. The port's style
            // and tag may not have been updated if its Port is null.
            if (deferredPort != null)
                DeferredPortCreated?.Invoke(this, deferredPort);
        }

        /// <summary>
        /// Updates port style,sets tag and connects two viemodels
        /// </summary>
        /// <param name="target">The target for which to update the deferred port style</param>
        /// <param name="ports">List of existing ports</param>
        /// <param name="viewModel">Deferred view model to set as the port tag</param>
        /// <returns>The port whose view model wraps the target, null otherwise</returns>
        public YPortBase UpdateDeferredPortStyle(object target, List<YPortBase> ports, object viewModel)
        {
            // A port whose ViewModel is not a ViewModelBase makes this lambda throw, so the list
            // must contain only such ports. The first port whose model is the target is used.
            var deferredPort = ports.FirstOrDefault(p => (p.ViewModel as ViewModelBase).Model == target);
            if (deferredPort != null && deferredPort.Port != null)
            {
                PortControlStyleBase style = deferredPort.GetPortStyle();
                deferredPort.ApplyPortStyle(style);
                // The Tag now points to the deferred view model, which is what RemoveDeferredNode
                // looks for to find and reset the port.
                deferredPort.Port.Tag = viewModel;
            }
            return deferredPort;
        }

        /// <summary>
        /// Free all used resources
        /// </summary>
        public void Dispose()
        {
            Canvas = null;
            // After Dispose the dictionary is null, so any further call to this manager's methods
            // throws.
            DeferredViewModels.Clear();
            DeferredViewModels = null;
        }
    }
}
