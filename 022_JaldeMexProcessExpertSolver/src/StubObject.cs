namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;

    /// <summary>
    /// Represents both functions and solver objects.
    /// </summary>
    public abstract class SolverObject : SolverItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SolverObject"/> class.
        /// </summary>
        protected SolverObject()
            : base()
        {
            // Keys are unique, so each identifier maps to one parameter.
            IdentifierToParameterMap = new Dictionary<string, Parameter>();
            Elements = new List<Element>();
        }

        /// <summary>
        /// All child elements of this type.
        /// </summary>
        public IList<Element> Elements { get; set; }

        /// <summary>
        /// Gets the full path for this solver object.
        /// </summary>
        public override string FullPath
        {
            get
            {
                // The path joins ancestor identifiers with "|" and leaves out the root. For root R
                // > A > this B, it gives "A|B".
                var textPath = new StringBuilder(Identifier);
                var localParent = Parent;

                // An object without a parent has an empty path, not its own identifier.
                if (localParent == null)
                {
                    return string.Empty;
                }

                while (localParent.Parent != null)
                {
                    textPath.Insert(0, localParent.Identifier + "|");
                    localParent = localParent.Parent;
                }

                return textPath.ToString();
            }
        }

        /// <summary>
        /// The full path without itself.
        /// </summary>
        public override string ParentPath
        {
            get
            {
                string path = string.Empty;
                if (Parent != null)
                {
                    path = Parent.FullPath;
                }

                return path;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// Inputs and outputs can be optional.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        public ICollection<Parameter> Parameters
        {
            get
            {
                // Returns a copied array, so changes to it do not touch the map.
                var list = new Parameter[IdentifierToParameterMap.Values.Count];
                IdentifierToParameterMap.Values.CopyTo(list, 0);
                return list;
            }
        }

        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        public ReferenceType Parent { get; internal set; }

        /// <summary>
        /// Gets the root parent.
        /// </summary>
        public ReferenceType RootParent
        {
            // Walks up to the topmost parent; an object with no parent is its own root.
            get { return Parent != null ? Parent.RootParent : this as ReferenceType; }
        }

        /// <summary>
        /// Gets the invalid parameters for this variable.
        /// </summary>
        public virtual IList<Parameter> InvalidParameters
        {
            get { return IdentifierToParameterMap.Values.Where(parameter => !parameter.IsValid).ToList(); }
        }

        /// <summary>
        /// Gets the identifier to parameter map.
        /// </summary>
        protected Dictionary<string, Parameter> IdentifierToParameterMap { get; private set; }

        /// <summary>
        /// Gets a parameter given the identifier
        /// </summary>
        /// <param name="identifier">The name.</param>
        /// <returns>The parameter</returns>
        public virtual Parameter GetParameter(string identifier)
        {
            Parameter parameter;
            this.IdentifierToParameterMap.TryGetValue(identifier, out parameter);

            // "$IsConnected.X" parameters are created on first request, then cached in the map.
            // Only the second dot-separated segment names the target, so "$IsConnected.Out.a"
            // looks up "Out".
            if (parameter == null && identifier.StartsWith("$IsConnected.", StringComparison.Ordinal))
            {
                string targetParameterIdentifier = identifier.Split('.')[1];
                // The indexer throws KeyNotFoundException if the target identifier is not in the
                // map.
                var interfaceParameter = this.IdentifierToParameterMap[targetParameterIdentifier] as InterfaceParameter;
                // Only Output interface parameters get an IsConnected companion; for anything else
                // this returns null.
                if (interfaceParameter != null &&
                    interfaceParameter.Direction == DirectionType.Output)
                {
                    parameter = new IsConnectedParameter(identifier);
                    this.IdentifierToParameterMap.Add(parameter.Identifier, parameter);
                    parameter.Parent = this;
                    // Makes the companion recompute when its target output changes.
                    interfaceParameter.AddDependent(parameter);
                }
            }

            return parameter;
        }

        /// <summary>
        /// Gets the type of the parameter.
        /// </summary>
        /// <param name="identifier">The name.</param>
        /// <returns>The type</returns>
        public CanonicalType GetParameterType(string identifier)
        {
            var parameter = this.GetParameter(identifier);
            if (parameter != null)
            {
                return parameter.Type;
            }

            return CanonicalType.Unspecified;
        }

        /// <summary>
        /// <para>Gets the value of the specified parameter for REFERENCE TYPES</para>
        /// <para>    For non-struct solver types, this is the equivalent of
        ///   GetP(identifier).GetString(), which will return the canonical value if present, 
        ///   or the current if not.</para>
        /// <para>    For struct variables, this will return the composite value of its subchildren.</para>
        /// <para>    For composite outputs of functions (currently just visibility objects), 
        ///   we iterate over the parameter's composite renderers until we find one that gives
        ///   a non-null return for GetValueAfterLogic.</para>
        /// </summary>
        /// <param name="identifier">The identifier of the parameter whose value is wanted</param>
        /// <returns>The string-valued, but canonical, post-logic value of the requested parameter</returns>
        public string GetParameterValue(string identifier)
        {
            Parameter parameter = GetParameter(identifier);
            if (parameter != null)
            {
                return parameter.GetStringValue();
            }

            return null;
        }

        /// <summary>
        /// SetParameterValue is a helper to set a parameter of the object using its explicit string value and explicit incoming type
        /// </summary>
        public void SetParameterValue(string identifier, string value, CanonicalType incomingType)
        {
            // The identifier must resolve to a parameter, or the call throws on null.
            Parameter parameter = GetParameter(identifier);
            parameter.SetValue(value, incomingType);
        }

        /// <summary>
        /// SetParameterValue is a helper to set a parameter of the object using its explicit string value,
        /// assuming it is a value in terms of the canonical representation of the parameter.
        /// </summary>
        public void SetParameterValue(string identifier, string value)
        {
            Parameter parameter = GetParameter(identifier);
            parameter.SetValue(value);
        }

        /// <summary>
        /// Adds parameter to the associated identifier bag
        /// </summary>
        /// <param name="parameter">Instance of parameter that will be added</param>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public void AddParameter(Parameter parameter)
        {
            // Add throws on a duplicate identifier.
            this.IdentifierToParameterMap.Add(parameter.Identifier, parameter);
            // Order is 1-based insertion order: the first parameter gets 1.
            parameter.Order = IdentifierToParameterMap.Count;
            parameter.Parent = this;
            // A "$FullName" parameter depends on Name, but only if Name was added earlier;
            // otherwise ?. skips the link.
            if (parameter.FullPath.EndsWith("$FullName", StringComparison.OrdinalIgnoreCase))
            {
                this.GetParameter("Name")?.AddDependent(parameter);
            }
        }
    }

    /// <summary>
    /// A class that represents a solver struct variable object.
    /// </summary>
    public abstract class Struct : SolverObject
    {
        protected Struct()
        {
            // Structs start enabled.
            IsEnabled = true;
        }
    }
}
