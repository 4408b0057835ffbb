/*
 * Decides whether an edge may be drawn between two ports on a templatization canvas by returning a
 * yes/no answer from CanConnectPorts. A canvas with no template editor context accepts every pair,
 * while a null port is always rejected. Otherwise the port directions and the PortInterface-ness
 * of both port templates pick the rule that applies: a call to the aggregate view model's
 * CanCreateBinding, or the shared checks that refuse a duplicate edge and then compare the
 * interface and role that the owning models carry. Every helper is stateless and reads only the
 * canvas, its content manager and the port objects it is given.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphManager;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using yWorks.Controls;
using yWorks.Controls.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Helpers
{
    public static class EdgeHelper
    {
        /// <summary>
        /// This method checks whether edge can be created or not.
        /// </summary>
        /// <param name="canvas">Entity of the Template Canvas.</param>
        /// <param name="sourcePortBase">Source port from which was triggered.</param>
        /// <param name="targetPortBase">Target port to which to edge will be connected.</param>
        /// <param name="isMoveBinding">True, is DnD of binding, otherwise false.</param>
        /// <returns>true, if port is valid; false otherwise</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static bool CanConnectPorts(CanvasControl canvas, YPortBase sourcePortBase, YPortBase targetPortBase, bool isMoveBinding = false)
        {
            YGraphTemplatizationControl templateCanvas = canvas as YGraphTemplatizationControl;
            GetTargetDeferredViewModel(templateCanvas, targetPortBase);
            GetSourceDeferredViewModel(templateCanvas, sourcePortBase);
            var editorContext = GetTemplateContext(templateCanvas);
            var isValid = PortCandidateValidity.Valid;
            // With no editor context there is no rule set to consult, so the pair is accepted as
            // it is.
            if (editorContext != null)
            {
                if (ArePortsValid(sourcePortBase, targetPortBase))
                {
                    // Opposite direction means one port is Input and the other is Output, in
                    // either order. Two Inputs or two Outputs take the else branch.
                    var oppositeDir = HasOppositeDirection(sourcePortBase, targetPortBase);
                    var sourceViewModel = sourcePortBase.ViewModel as GraphObject;
                    var sourcePort = sourcePortBase.PortTemplate;
                    var targetViewModel = targetPortBase.ViewModel as GraphObject;
                    var targetPort = targetPortBase.PortTemplate;
                    if (oppositeDir)
                    {
                        // True when exactly one of the two templates is a PortInterface, for
                        // example a PortInterface paired with a plain DefaultPort. Such a mixed
                        // pair is refused in both direction branches.
                        if (ArePortsCompatible(sourcePort, targetPort))
                        {
                            isValid = PortCandidateValidity.Invalid;
                        }
                        else
                        {
                            // Past the mixed check, either both templates are PortInterface or
                            // neither is. Two interface ports go through the duplicate-edge,
                            // exploded and interface/role checks, and any other pair is left to
                            // the aggregate view model.
                            if (HasBothDefaultPorts(sourcePort, targetPort))
                            {
                                isValid = GetPortValidity(targetPort, sourcePortBase, targetPortBase, templateCanvas, isMoveBinding);
                            }
                            else
                            {
                                // The binding args carry the owning view models as GraphObject. An
                                // owner of another type arrives here as null.
                                GraphBindingCreationArgs args = new GraphBindingCreationArgs(sourceViewModel, targetViewModel, sourcePort, targetPort);
                                isValid = editorContext.AggregateViewModel.CanCreateBinding(args) ? PortCandidateValidity.Valid : PortCandidateValidity.Invalid;
                            }
                        }
                    }
                    else
                    {
                        if (ArePortsCompatible(sourcePort, targetPort))
                        {
                            isValid = PortCandidateValidity.Invalid;
                        }
                        else
                        {
                            // Same-direction pairs are accepted only when one template is a
                            // PortMaleNested and the other a PortInterface, and the later checks
                            // also pass.
                            isValid = GetPortValidity(sourcePort, targetPort, sourcePortBase, targetPortBase, templateCanvas, isMoveBinding);
                        }
                    }
                }
                else
                {
                    isValid = PortCandidateValidity.Invalid;
                }
            }
            else
            {
                isValid = PortCandidateValidity.Valid;
            }

            if (isValid == PortCandidateValidity.Valid)
            {
                return true;
            }

            return false;
        }

        private static bool ArePortsValid(YPortBase sourcePortBase, YPortBase targetPortBase)
        {
            return sourcePortBase != null && targetPortBase != null;
        }

        /// <summary>
        /// The null-conditional chain gives a null context when the binder is not a
        /// BaseTemplateEditorBinder or has no editor. CanConnectPorts then treats the canvas as
        /// unrestricted.
        /// </summary>
        private static BaseTemplateEditorContext GetTemplateContext(YGraphTemplatizationControl templateCanvas)
        {
            return (templateCanvas.GraphBinder as BaseTemplateEditorBinder)?.Editor?.Context;
        }

        /// <summary>
        /// Looks up the deferred view model registered in the content manager's DeferredPortManager
        /// for the port's model and direction. It returns null when the port or its view model is
        /// missing.
        /// </summary>
        private static object GetSourceDeferredViewModel(YGraphTemplatizationControl templateCanvas, YPortBase sourcePortBase)
        {
            if (sourcePortBase == null || sourcePortBase.ViewModel == null)
            {
                return null;
            }

            return (templateCanvas.ContentManager as YTemplateContentManager).DeferredPortManager.GetDeferredViewModel((sourcePortBase.ViewModel as ViewModelBase).Model, sourcePortBase.Direction);
        }

        private static object GetTargetDeferredViewModel(YGraphTemplatizationControl templateCanvas, YPortBase targetPortBase)
        {
            if (targetPortBase == null || targetPortBase.ViewModel == null)
            {
                return null;
            }

            return (templateCanvas.ContentManager as YTemplateContentManager).DeferredPortManager.GetDeferredViewModel((targetPortBase.ViewModel as ViewModelBase).Model, targetPortBase.Direction);
        }

        private static bool CanConnectPorts(object sourceDeferredViewModel, object targetDeferredViewModel)
        {
            return (targetDeferredViewModel != null) || (sourceDeferredViewModel != null);
        }

        /// <summary>
        /// Used for an opposite-direction pair of interface ports. The rules are tried in order: an
        /// existing edge between the two ports refuses the pair, then an exploded target interface
        /// refuses it, and only then are interface and role compared.
        /// </summary>
        private static PortCandidateValidity GetPortValidity(DefaultPort targetDefaultPort, YPortBase sourcePortBase, YPortBase targetPortBase, YGraphTemplatizationControl templateCanvas, bool isMoveBinding)
        {
            var isValid = PortCandidateValidity.Invalid;
            if (IsEdgePresent(templateCanvas, sourcePortBase, targetPortBase))
            {
                isValid = PortCandidateValidity.Invalid;
            }
            else if (((targetDefaultPort as PortInterface)).IsExploded)
            {
                isValid = PortCandidateValidity.Invalid;
            }
            else
            {
                isValid = CanConnectInterfaces(templateCanvas, sourcePortBase, targetPortBase, isMoveBinding);
            }

            return isValid;
        }

        /// <summary>
        /// The pairing rule is symmetric, so nested-to-interface and interface-to-nested are
        /// treated alike. Any other combination is Invalid without looking at the edges.
        /// </summary>
        private static PortCandidateValidity GetPortValidity(DefaultPort sourceDefaultPort, DefaultPort targetDefaultPort, YPortBase sourcePortBase, YPortBase targetPortBase, YGraphTemplatizationControl templateCanvas, bool isMoveBinding)
        {
            var isValid = PortCandidateValidity.Invalid;
            if ((sourceDefaultPort is PortMaleNested && targetDefaultPort is PortInterface)
                 || (sourceDefaultPort is PortInterface && targetDefaultPort is PortMaleNested))
            {
                if (IsEdgePresent(templateCanvas, sourcePortBase, targetPortBase))
                {
                    isValid = PortCandidateValidity.Invalid;
                }
                else
                {
                    isValid = CanConnectInterfaces(templateCanvas, sourcePortBase, targetPortBase, isMoveBinding);
                }
            }
            else
            {
                isValid = PortCandidateValidity.Invalid;
            }

            return isValid;
        }

        private static bool HasBothDefaultPorts(DefaultPort sourceDefaultPort, DefaultPort targetDefaultPort)
        {
            return sourceDefaultPort is PortInterface && targetDefaultPort is PortInterface;
        }

        private static bool ArePortsCompatible(DefaultPort sourceDefaultPort, DefaultPort targetDefaultPort)
        {
            return ((sourceDefaultPort is PortInterface) && (!(targetDefaultPort is PortInterface)))
                               || ((!(sourceDefaultPort is PortInterface)) && (targetDefaultPort is PortInterface));
        }

        private static bool HasOppositeDirection(YPortBase sourcePortBase, YPortBase targetPortBase)
        {
            return (sourcePortBase.Direction == PortDirection.Input && targetPortBase.Direction == PortDirection.Output)
                                || (targetPortBase.Direction == PortDirection.Input && sourcePortBase.Direction == PortDirection.Output);
        }

        /// <summary>
        /// Matches edges in both orientations, so an existing edge A→B also blocks a new B→A. This
        /// stops two parallel edges from joining the same pair of ports. Because Count() walks
        /// every matching edge, the cost grows with the number of edges on the canvas.
        /// </summary>
        private static bool IsEdgePresent(YGraphTemplatizationControl canvas, YPortBase sourcePort, YPortBase targetPort)
        {
            var isEdgePresent = false;
            if (canvas.ContentManager.Edges.Where(edge => (edge.SourcePort == sourcePort
                                && edge.TargetPort == targetPort)
                                || (edge.TargetPort == sourcePort
                                && edge.SourcePort == targetPort)).Count() != 0)
            {
                isEdgePresent = true;
            }

            return isEdgePresent;
        }

        private static bool IsSameInterfaceType(DefaultPort sourcePort, DefaultPort targetPort)
        {
            var sourceInterface = EdgeHelper.GetPortInterface(sourcePort);
            var sourceRole = EdgeHelper.GetPortRole(sourcePort);
            var targetInterface = EdgeHelper.GetPortInterface(targetPort);
            var targetRole = EdgeHelper.GetPortRole(targetPort);
            return sourceInterface == targetInterface && sourceRole == targetRole;
        }

        /// <summary>
        /// The rule depends on the pair of models behind the ports' logical owners. An ExtendedPort
        /// paired with a Complex needs the same interface and the same role. Two ExposedPorts need
        /// the same interface but different roles, so two ExposedPorts that share an interface
        /// connect only when their roles differ. Every other pairing falls back to the same
        /// interface and the same role. Each owner must be a ViewModelBase, because Model is read
        /// from the cast result without a null check.
        /// </summary>
        private static PortCandidateValidity CanConnectInterfaces(YGraphTemplatizationControl canvas, YPortBase sourceBase, YPortBase targetBase, bool isMoveBinding = false)
        {
            var sourcePort = sourceBase.PortTemplate;
            var targetPort = targetBase.PortTemplate;
            var sourceViewModel = (sourcePort.LogicalOwner as ViewModelBase).Model;
            var targetViewModel = (targetPort.LogicalOwner as ViewModelBase).Model;
            var sourceInterface = EdgeHelper.GetPortInterface(sourcePort);
            var targetInterface = EdgeHelper.GetPortInterface(targetPort);
            var sourceRole = EdgeHelper.GetPortRole(sourcePort);
            var targetRole = EdgeHelper.GetPortRole(targetPort);
            var isValid = PortCandidateValidity.Invalid;

            // The branches are exclusive and tried in this order, so an ExtendedPort/Complex pair
            // never reaches the fallback rule even when that rule would accept it.
            if (EdgeHelper.IsExtendedPort(sourceViewModel, targetViewModel))
            {
                if (EdgeHelper.HasSameInterfaceAndRole(sourceInterface, targetInterface, sourceRole, targetRole))
                {
                    isValid = PortCandidateValidity.Valid;
                }
            }
            else if (EdgeHelper.IsExposedPort(sourceViewModel, targetViewModel))
            {
                if (EdgeHelper.HasSameInterfaceButDifferentRole(sourceInterface, targetInterface, sourceRole, targetRole))
                {
                    isValid = PortCandidateValidity.Valid;
                }
            }
            else if (EdgeHelper.HasSameInterfaceAndRole(sourceInterface, targetInterface, sourceRole, targetRole))
            {
                isValid = PortCandidateValidity.Valid;
            }

            isValid = isValid == PortCandidateValidity.Valid ? PortCandidateValidity.Valid : PortCandidateValidity.Invalid;

            return isValid;
        }

        private static bool HasSameInterfaceButDifferentRole(Interface sourceInterface, Interface targetInterface, RoleType sourceRole, RoleType targetRole)
        {
            // Both interfaces must be non-null. Two ports whose models expose no interface never
            // match, even though null equals null and their roles may also be equal.
            return sourceInterface != null && targetInterface != null && sourceInterface == targetInterface && sourceRole != targetRole;
        }

        private static bool HasSameInterfaceAndRole(Interface sourceInterface, Interface targetInterface, RoleType sourceRole, RoleType targetRole)
        {
            return sourceInterface != null && targetInterface != null && sourceInterface == targetInterface && sourceRole == targetRole;
        }

        private static bool IsExposedPort(object sourceModel, object targetModel)
        {
            return (sourceModel is ExposedPort && targetModel is ExposedPort);
        }

        /// <summary>
        /// The check is symmetric, so the ExtendedPort may be on either the source or the target
        /// side, as long as the other side is a Complex.
        /// </summary>
        private static bool IsExtendedPort(object sourceModel, object targetModel)
        {
            return ((sourceModel is ExtendedPort && targetModel is Complex)
                        || (sourceModel is Complex && targetModel is ExtendedPort));
        }

        /// <summary>
        /// Reads the interface from the owner's model, testing ExposedPort, ExtendedPort,
        /// ExposedNested and Nested in that order, and the first match wins. Any other model gives
        /// null, which later makes every interface comparison fail.
        /// </summary>
        private static Interface GetPortInterface(DefaultPort port)
        {
            var sourceViewModel = (port.LogicalOwner as ViewModelBase).Model;
            Interface portInterface = null;
            if (sourceViewModel is ExposedPort)
            {
                portInterface = (sourceViewModel as ExposedPort).Interface;
            }
            else if (sourceViewModel is ExtendedPort)
            {
                portInterface = (sourceViewModel as ExtendedPort).Interface;
            }
            else if (sourceViewModel is ExposedNested)
            {
                portInterface = (sourceViewModel as ExposedNested).Interface;
            }
            else if (sourceViewModel is Nested)
            {
                portInterface = (sourceViewModel as Nested).Interface;
            }
            else
            {
                portInterface = null;
            }

            return portInterface;
        }

        /// <summary>
        /// Mirrors GetPortInterface, using the same type order, so the role always comes from the
        /// same model branch as the interface. For any other model it returns the enum's zero
        /// value. That role has no effect, because the null interface already fails the comparison.
        /// </summary>
        private static RoleType GetPortRole(DefaultPort port)
        {
            var sourceViewModel = (port.LogicalOwner as ViewModelBase).Model;
            RoleType portRole = 0;
            if (sourceViewModel is ExposedPort)
            {
                portRole = (sourceViewModel as ExposedPort).Role;
            }
            else if (sourceViewModel is ExtendedPort)
            {
                portRole = (sourceViewModel as ExtendedPort).Role;
            }
            else if (sourceViewModel is ExposedNested)
            {
                portRole = (sourceViewModel as ExposedNested).Role;
            }
            else if (sourceViewModel is Nested)
            {
                portRole = (sourceViewModel as Nested).Role;
            }
            else
            {
                portRole = 0;
            }

            return portRole;
        }
    }
}
