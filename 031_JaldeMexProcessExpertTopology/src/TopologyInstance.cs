/*
 * Keeps one TopologyElement for each ParticipantElement found across all facets of the instance's
 * SolverInstance, with each pair matched through FullPath. Instances are built only through
 * Create, because the constructor is private; the constructor fills the element list straight
 * away, and Create then sets the $Name parameter. When the template is modified, the list is
 * reconciled: existing elements are kept, elements without a participant are removed and evicted,
 * and new participants get new elements. Syncing copies each participant's parent enabled state
 * onto its element, and Evict empties the list before the base eviction runs.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using Template = JaldeMex.ProcessExpert.Solver.Template;

#endregion

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Defines the instance of a topology template.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class TopologyInstance : Instance
    {
        /// <summary>
        /// Owned list that all internal code changes directly, because callers only ever see the
        /// read-only view from Elements.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Elements")]
        private References<TopologyElement> elements;

        #region Constructors

        private TopologyInstance(string templateIdentifier, string templateVersion)
            : base(templateIdentifier, templateVersion)
        {
            // Must run before CreateTopologyElements, since that method adds to this field and
            // needs it to exist.
            Elements = new List<TopologyElement>();
            CreateTopologyElements();
        }

        #endregion

        #region Read Only Properties

        /// <summary>
        /// Gets the list of topology elements.
        /// </summary>
        [ExposeAsReadOnly]
        [Persistent]
        public IList<TopologyElement> Elements
        {
            get
            {
                // Each call builds a new read-only wrapper over the live list, so callers see
                // later changes but cannot add or remove elements.
                return new ReadOnlyCollection<TopologyElement>(this.elements);
            }
            private set
            {
                if (this.elements != value)
                {
                    IList<TopologyElement> oldValue = this.elements;
                    // Wraps the given list in a References owned by this instance under the name
                    // "Elements", then reports the old and new values.
                    this.elements = new References<TopologyElement>(value, this, "Elements", false);
                    OnModified("Elements", value, oldValue);
                }
            }
        }

        #endregion

        #region Methods

        #region Element Methods

        /// <summary>
        /// Gets the element.
        /// </summary>
        /// <param name="elementFullPath">the element full path.</param>
        /// <returns>the element.</returns>
        public TopologyElement GetElement(string elementFullPath)
        {
            // Searches in order and returns null when no element has that full path.
            return this.elements.FirstOrDefault(e => e.FullPath == elementFullPath);
        }


        #endregion

        protected override void UpdateExtendedHybridModelForTemplateModification()
        {
            base.UpdateExtendedHybridModelForTemplateModification();

            // Reconciliation runs after the base update, so it uses the facets as they stand after
            // that step.
            CreateOrDeleteTopologyElementsForUpdateTemplate();
        }

        private void CreateOrDeleteTopologyElementsForUpdateTemplate()
        {
            Dictionary<string, TopologyElement> existingElements = new Dictionary<string, TopologyElement>();
            List<TopologyElement> newElements = new List<TopologyElement>();
    
            // Classifies each participant by full path; two participants sharing one full path
            // would make the dictionary Add throw.
            foreach (var element in SolverInstance.Facets.SelectMany(facet => facet.ParticipantElements))
            {
                // Retrieve existing topology element
                var topologyElement = GetElement(element.FullPath);
        
                // Add it to the collection
                if (topologyElement != null)
                {
                    existingElements.Add(element.FullPath, topologyElement);
                }
                else
                {
                    newElements.Add(new TopologyElement(element, this));
                }
            }

            // The snapshot is needed because elements are removed while the query over this same
            // list is being read. For example, with elements A, B, C and participants A, C, D, B
            // is removed and evicted here and D is added below.
            foreach (var toBeDeletedTopologyElement in this.elements.Where(e => !existingElements.ContainsKey(e.FullPath)).ToList())
            {
                // Remove from elements
                this.elements.Remove(toBeDeletedTopologyElement);
                toBeDeletedTopologyElement.Evict();
            }

            // New elements are added only after the deletions, so the deletion pass never looks at
            // them.
            foreach (var newElement in newElements)
                this.elements.Add(newElement);
        }

        #region extension of the hybrid model points

        private void CreateTopologyElements()
        {
            // Create TopologyElements for all the ParticipantElements.
            foreach (ParticipantElement element in
                this.SolverInstance.Facets.SelectMany<Template, ParticipantElement>(
                    facet => facet.ParticipantElements))
            {
                this.elements.Add(new TopologyElement(element, this));
            }
        }

        protected override void SyncExtendedHybridModelData()
        {
            base.SyncExtendedHybridModelData();

            SyncTopologyElements();
        }

        private void SyncTopologyElements()
        {
            foreach (TopologyElement element in this.elements)
            {
                // Looks up the participant by the element's full path; IsParentEnabled is true
                // when the participant has no parent or its parent is enabled.
                ParticipantElement p = SolverInstance.GetObject<ParticipantElement>(element.FullPath);
                element.IsParentEnabled = p.Parent == null || p.Parent.IsEnabled;
            }
        }

        #endregion

        /// <summary>
        /// Create a new topology instance
        /// </summary>
        /// <param name="name">Name of this instance</param>
        /// <param name="templateIdentifier">Name of the template for this instance</param>
        /// <param name="templateVersion">Version identifier of the instance's template.</param>
        /// <returns></returns>
        public static TopologyInstance Create(string name, String templateIdentifier, string templateVersion)
        {
            // The constructor has already created the elements, so they exist before the name
            // parameter is set.
            TopologyInstance instance = new TopologyInstance(templateIdentifier, templateVersion);
            instance.SetParameterValue(@"$Name", name);
            return instance;
        }
        #endregion

        #region Evict
        public override void Evict()
        {
            // Works on a snapshot so the list can be changed inside the loop; each element is
            // removed before it is evicted, and base.Evict runs last.
            foreach (TopologyElement element in this.elements.ToList())
            {
                this.elements.Remove(element);
                element.Evict();
            }
            base.Evict();
        }
        #endregion
    }

}
