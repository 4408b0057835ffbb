namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// All non-facet templates should derive from this class.
    /// Modeling Guidelines/Coding Convention:
    ///   Classify templates that contain objects as composites.
    ///   regardless of what these objects (facet, reference, and so on) the resulting template is a composite.
    /// </summary>
    public abstract class Composite : Template
    {
        #region Fields

        /// <summary>
        /// Templates whose deferred roles or parameters are passed up through this composite; each
        /// one is stored once.
        /// </summary>
        private List<Template> deferredInterfaceParents;
        private List<Template> deferredParameterParents;

        #endregion Fields
      

        #region Constructors

        protected Composite(IExternalSolver solver, string identifier, long id)
            : base(solver, identifier, id)
        {
            Init();
        }

        protected Composite(string identifier)
            : base(identifier)
        {
            Init();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// Gets all interfaces that were added as deferred interfaces.
        /// </summary>
        /// <returns>
        /// A list of interfaces that were added as deferred interfaces.
        /// </returns>
        [SuppressMessage(
            "StyleCop.CSharp.CsParser",
            "SA0102:SyntaxException",
            Justification = "StyleCop does not support c#6 ?. syntax")]
        public IList<Role> DeferredInterfaces
        {
            get
            {
                // Roles are collected only from registered parents that are still among
                // AllReferenceType and that are flagged IsDeferred.
                return
                    AllReferenceType.OfType<Template>().Where(template => deferredInterfaceParents.Contains(template))
                        .SelectMany(template => template.Objects.OfType<Role>(), (template, role) => new { template, role })
                        .Where(p => p.role.IsDeferred)
                        .Select(p => p.role)
                        .ToList();
            }
        }

        /// <summary>
        /// Gets all parameters that were added as deferred parameters.
        /// </summary>
        /// <returns>
        /// A list of parameters that were added as deferred parameters.
        /// </returns>
        public IList<Parameter> DeferredParameters
        {
            get
            {
                // Only parameters flagged IsDeferred are returned, so while the composite has no
                // instance id this is empty.
                return deferredParameterParents.SelectMany(
                    template => template.Parameters.Where(p => p.IsDeferred))
                    .ToList();
            }
        }

        /// <summary>
        /// Gets the set of all components that are direct parents of the deferred parameters 
        /// and their transitive parents.
        /// </summary>
        /// <returns> set of all components that are direct parents of the deferred parameters 
        /// and their transitive parents.</returns>
        public IList<Template> ExposedElementsForParameter
        {
            get { return GetExposedElements(true); }
        }

        /// <summary>
        /// Gets the set of all components that are direct parents of the deferred interfaces 
        /// and their transitive parents.
        /// </summary>
        /// <returns> set of all components that are direct parents of the deferred interfaces 
        /// and their transitive parents.</returns>
        public IList<Template> ExposedElementsForInterface
        {
            get { return GetExposedElements(false); }
        }

        public override IList<DocumentLinkElement> AllDocumentLinkElements
        {
            get
            {
                var retValue = new List<DocumentLinkElement>(Objects.OfType<DocumentLinkElement>());
                foreach (var referenceType in AllReferenceType)
                {
                    retValue.AddRange(referenceType.Objects.OfType<DocumentLinkElement>());
                }

                return retValue;
            }
        }

        public override IList<Role> ExposedInterfaces
        {
            get
            {
                var list = new List<Role>();
                list.AddRange(base.ExposedInterfaces);
                list.AddRange(DeferredInterfaces);
                return list.AsReadOnly();
            }
        }

        public override IList<Parameter> ExposedParameters
        {
            get
            {
                var list = new List<Parameter>();
                list.AddRange(base.ExposedParameters);
                list.AddRange(DeferredParameters);
                return list.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets an ordered, ready to be enumerated collection of all facets of this component.
        /// Please avoid calling it too often as it will need to enumerate over facets 
        /// each time it is called.
        /// </summary>
        /// <value>The facets.</value>
        public override IList<Template> Facets
        {
            get
            {
                var list = new List<Template>();

                // Children are taken in Order, and nested composites add their own facets, which
                // gives a flat depth-first list.
                var orderedElements = Objects.OfType<Template>().OrderBy(x => x.Order);
                foreach (var item in orderedElements)
                {
                    var composite = item as Composite;
                    if (composite != null)
                    {
                        list.AddRange(composite.Facets);
                    }
                    else if (item is Facet)
                    {
                        list.Add(item);
                    }
                }

                return list.AsReadOnly();
            }
        }

        protected IList<SelectionParameter> DefaultElementSelection { get; private set; }
        #endregion Public Properties

        #region Public Methods

        public void AddDeferredInterface(Role @interface, string alias)
        {
            // The owner must be a Template, or the cast throws.
            var parent = (Template)@interface.Parent;
            if (!deferredInterfaceParents.Contains(parent))
            {
                deferredInterfaceParents.Add(parent);
            }

            if (!string.IsNullOrEmpty(alias))
            {
                @interface.Alias = alias;
            }

            // The IsDeferred flag is set only on an instantiated composite (id above zero); the
            // parent is still recorded otherwise.
            if (this.InstanceId > 0)
            {
                @interface.IsDeferred = true;
            }
        }

        public void AddDeferredParameter(Parameter parameter)
        {
            var parent = (Template)parameter.Parent;

            if (!deferredParameterParents.Contains(parent))
            {
                deferredParameterParents.Add(parent);
            }

            if (this.InstanceId > 0)
            {
                parameter.IsDeferred = true;
            }
        }

        /// <summary>
        /// Children are handled first, then the defaults of this level; defaults apply only to
        /// selections with no dependencies.
        /// </summary>
        public void SetDefaultValueForElementSelection()
        {
            foreach (var solverObject in Objects)
            {
                var composite = solverObject as Composite;
                if (composite != null)
                {
                    composite.SetDefaultValueForElementSelection();
                }
            }
            
            foreach (var selectionParameter in DefaultElementSelection)
            {
                if (selectionParameter.Dependencies.Count == 0)
                {
                    selectionParameter.SetValue(selectionParameter.IsSelectedByDefault.ToString(CultureInfo.InvariantCulture), SelectionParameter.Type);
                }
            }
        }

        protected void AddDefaultValueForElementSelection(ReferenceType include, bool value)
        { 
            // Includes that are not templates are ignored.
            var template = include as Template;
            if (template != null)
            {
                template.SelectionParameter.IsSelectedByDefault = value;
                DefaultElementSelection.Add(template.SelectionParameter);
            }       
        }


        #endregion Public Methods

        /// <summary>
        /// Walks each parent upwards and stops where the path has already been added; the topmost
        /// template that has no parent is left out.
        /// </summary>
        private IList<Template> GetExposedElements(bool isForParameter)
        {
            var parents = isForParameter ? deferredParameterParents : deferredInterfaceParents;
            var list = new List<Template>();
            foreach (var parent in parents)
            {
                var current = parent;
                Template next;
                do
                {
                    if (list.Contains(current))
                    {
                        break;
                    }

                    list.Add(current);
                    next = (Template)current.Parent;
                    current = next;
                }
                while (next != null && current.Parent != null);
            }

            return list;
        }

        /// <summary>
        /// Shared by both constructors, so the lists are never null.
        /// </summary>
        private void Init()
        {
            deferredParameterParents = new List<Template>();
            deferredInterfaceParents = new List<Template>();
            DefaultElementSelection = new List<SelectionParameter>();
        }
    
    }
}
