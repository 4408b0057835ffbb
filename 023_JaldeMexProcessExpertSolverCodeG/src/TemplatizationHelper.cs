/*
 * Extension methods that walk the template model: following bindings forward from a pin through
 * transforms, finding the transform that feeds a pin, collecting the far ends of an extended
 * port's bindings, and mapping transform subclasses to TransformationType values. They also build
 * dotted hierarchical paths for members by climbing their Complex chain, starting each segment
 * from the identifier an exposed entity had before renaming. The methods keep no state and read
 * bindings, owners and identifiers from the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Transformations;
using Interface = JaldeMex.ProcessExpert.Templatization.Interface;
using Function = JaldeMex.ProcessExpert.Templatization.Function;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    public static class TemplatizationHelper
    {
        /// <summary>
        /// Uses the first binding whose source is the pin. If the destination pin belongs to a
        /// Transform, the search continues from that transform's first Out pin, so a chain of
        /// transforms is skipped until a pin outside any transform is reached. Returns null when
        /// some pin on the way has no outgoing binding. First throws InvalidOperationException if a
        /// transform has no Out pin.
        /// </summary>
        public static Pin FindDependentPin(this Interface @interface, Pin sourcePin)
        {
            var binding = @interface.Bindings.FirstOrDefault(b => b.Source == sourcePin);
            if (binding == null)
            { return null; }

            var destPin = (Pin)binding.Destination;

            var transform = destPin.Owner as Transform;
            if (transform == null)
            { return destPin; }

            var nextSourcePin = transform.Collect<Pin>().First(pin => pin.Direction == DirectionType.Out);
            return @interface.FindDependentPin(nextSourcePin);
        }

        /// <summary>
        /// Recurses up the Complex chain, prefixing parent paths through Utils.BuildIncludePath.
        /// </summary>
        public static string GetHierarchicalPath(this Member member)
        {
            string hierarchicalPath = member.GetOriginalIdentifier();

            Compartment compartment = member.Complex as Compartment;

            // A compartment that is one of a Function's extensions is named by its 1-based
            // position; for example, a member "x" in the second extension gives "x.2". This branch
            // uses Identifier, not the original identifier. If the compartment is not among the
            // extensions, the path stays the member's original identifier.
            if (compartment != null)
            {
                Function function = compartment.Owner as Function;

                if (function != null)
                {
                    int nExtensionIndex = function.Extensions.ToList().IndexOf(compartment);

                    if (nExtensionIndex != -1)
                    {
                        hierarchicalPath = member.Identifier + "." + (nExtensionIndex + 1);
                    }
                }
                else
                {
                    // For a compartment not owned by a Function, the compartment itself adds no
                    // segment; only the path of its own parent is prefixed.
                    if (member.Complex.Complex != null)
                    {
                        hierarchicalPath = Utils.BuildIncludePath(member.Complex.Complex.GetHierarchicalPath(), hierarchicalPath);
                    }
                }
            }
            else if (member.Complex != null)
            {
                // For an exposed elementary parent, the parent's identifier is appended after the
                // member's, and the grandparent path (or an empty string when there is none) is
                // prefixed.
                if (member.Complex is ExposedElementary)
                {
                    string exposedSource = string.Empty;
                    if (member.Complex.Complex != null)
                    { exposedSource = member.Complex.Complex.GetHierarchicalPath(); }
                    hierarchicalPath = Utils.BuildIncludePath(exposedSource, hierarchicalPath + "." + member.Complex.Identifier);
                }
                else
                {
                    hierarchicalPath = Utils.BuildIncludePath(member.Complex.GetHierarchicalPath(), hierarchicalPath);
                }
            }

            return hierarchicalPath;
        }

        /// <summary>
        /// Gets the original identifier of an entity. A user can rename an exposed port, so when resolving an extended 
        /// parameter which is not a source of an hardwired param, we need to get the original identifier in order to 
        /// be able to find the right parameter object in the solvers hierarchy.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public static string GetOriginalIdentifier(this IIdentifiable entity)
        {
            // Renamed identifiers are only looked through when the exposed entity targets a
            // deferred entity; otherwise the current Identifier is returned.
            string originalId = entity.Identifier;

            IExposed<IEntity> exposed = entity as IExposed<IEntity>;
            if (exposed != null && exposed.Target is IDeferred<IEntity>)
            {
                ExposedPort port = exposed as ExposedPort;

                if (port != null)
                {
                    // Unwraps nested DeferredPort targets until reaching a port that is not
                    // deferred, whose identifier is taken as the original.
                    while (port.Target is DeferredPort)
                    { port = ((DeferredPort)port.Target).Target; }
                    originalId = port.Identifier;
                }
                else
                {
                    // Origin is resolved at run time through dynamic, so a type without an Origin
                    // member raises a RuntimeBinderException here.
                    originalId = ((dynamic)exposed).Origin.Identifier;
                }
            }

            return originalId;
        }

        /// <summary>
        /// Returns true with the parent's hierarchical path when the member's parent is an
        /// ExposedPort or an ExposedNested; otherwise it returns false and path is left empty.
        /// </summary>
        public static bool IsPartOfExposedPort(this Member exposedElementary, out string path)
        {
            path = string.Empty;

            var port = exposedElementary.Complex as ExposedPort;
            if (port != null)
            {
                path = port.GetHierarchicalPath();
                return true;
            }

            var exposedNested = exposedElementary.Complex as ExposedNested;
            if (exposedNested != null)
            {
                path = exposedNested.GetHierarchicalPath();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an enumerable with all destinations that are connected directly or indirectly to an extended port.
        /// Indirect means that the bindings are been anchored by an unobtrusive transformation. <see cref="DeferredPort"/>
        /// </summary>
        public static IEnumerable<ExposedPort> Destinations(this ExtendedPort port)
        {
            var exposedPorts = new List<ExposedPort>();
            // Takes the opposite end of every matching binding. Because of the as casts, an end
            // that is not an ExposedPort is added as a null entry.
            foreach (var binding in port.Owner.Bindings.Where(b => b.Match(port)))
            {
                if (binding.Source == port)
                {
                    exposedPorts.Add(binding.Destination as ExposedPort);
                }
                else
                {
                    exposedPorts.Add(binding.Source as ExposedPort);
                }
            }

            return exposedPorts;
        }

        /// <summary>
        /// Finds the source transform for the given pin.
        /// </summary>
        public static Transform FindSourceTransform(this BaseTemplate @interface, Pin pin)
        {
            // Returns null when no binding targets the pin, or when the bound source pin's owner
            // is not a Transform.
            var binding = @interface.Bindings.FirstOrDefault(b => b.Destination == pin);
            if (binding == null)
            {
                return null;
            }

            var sourcePin = (Pin)binding.Source;
            return sourcePin.Owner as Transform;
        }

        /// <summary>
        /// Returns the transform type.
        /// </summary>
        public static TransformationType Type(this Transform transform)
        {
            // Checks run in this order and the first match wins; List maps to Vectorization, and
            // any other transform maps to None.
            if (transform is Concat)
            { return TransformationType.Concat; }

            if (transform is ElemCount)
            { return TransformationType.ElemCount; }

            if (transform is IfCount)
            { return TransformationType.IfCount; }

            if (transform is List)
            { return TransformationType.Vectorization; }

            if (transform is Max)
            { return TransformationType.Max; }

            if (transform is Min)
            { return TransformationType.Min; }
            
            if (transform is Sum)
            { return TransformationType.Sum; }

            return TransformationType.None;
        }
    }
}
