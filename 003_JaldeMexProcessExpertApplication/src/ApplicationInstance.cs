/*
 * Models an application instance as a data-contract entity built on Instance. It adds a hierarchy
 * flag, a progress state, a usage-count link and three reference collections. Most internal
 * setters raise PropertyChanged only when the value changes. Reload pulls state from another
 * ApplicationInstance: collections through ApplyChanges, scalars through the setters so that
 * notifications fire, and the usage-count key through UpdateOneToOneRelationship. FlushEventsQueue
 * and OnDelete pass the same calls on to the three collections, after the base call in the first
 * and before it in the second.
 */
namespace JaldeMex.ProcessExpert.Application {
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Instantiation;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [DataContract(Name = "ApplicationInstance", Namespace = "JaldeMex.ProcessExpert.Application")]
    public class ApplicationInstance : Instance, IIdentifiable, IProgressable {

        private bool _ishierarchical;
        private string _progressstate;
        private InstanceUsageCount _usagecountk__eagerbackingproperty;
        private References<LinkedInstancePosition> _nodeinstancespositions;
        private References<InstanceFacet> _facets;
        /// <summary>
        /// The field itself is the serialized member, and UsageCount below has no DataMember and
        /// only reads through it. The wire name UsageCount therefore maps to this Reference
        /// wrapper.
        /// </summary>
        [DataMember(Name = "UsageCount")]
        private Reference<InstanceUsageCount> _usagecount;
        private References<InstanceParameterInfo> _modifiedinstanceparameters;

        #region Properties

        [DataMember(Name = "IsHierarchical")]
        public bool IsHierarchical {
            get { 
                return _ishierarchical; 
            }
            internal set {
                if (_ishierarchical != value) {
                    _ishierarchical = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsHierarchical"));
                }
            }
        }

        [DataMember(Name = "ProgressState")]
        public virtual string ProgressState {
            get { 
                return _progressstate; 
            }
            internal set {
                // Strings compare by value here, so assigning an equal but distinct string raises
                // nothing.
                if (_progressstate != value) {
                    _progressstate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ProgressState"));
                }
            }
        }

        [DataMember(Name = "UsageCountk__EagerBackingProperty")]
        public InstanceUsageCount UsageCountk__EagerBackingProperty {
            get { 
                return _usagecountk__eagerbackingproperty; 
            }
            // Unlike the other setters, this one neither compares values nor raises
            // PropertyChanged, so listeners are not told when Reload replaces it.
            internal set {
                _usagecountk__eagerbackingproperty = value;
            }
        }

        [DataMember(Name = "NodeInstancesPositions")]
        public References<LinkedInstancePosition> NodeInstancesPositions {
            get { 
                return _nodeinstancespositions; 
            }
            internal set {
                if (_nodeinstancespositions != value) {
                    _nodeinstancespositions = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("NodeInstancesPositions"));
                }
            }
        }

        [DataMember(Name = "Facets")]
        public References<InstanceFacet> Facets {
            get { 
                return _facets; 
            }
            internal set {
                if (_facets != value) {
                    _facets = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Facets"));
                }
            }
        }

        public InstanceUsageCount UsageCount {
            get {
                // Yields null when the wrapper is absent, for example after deserializing data
                // that has no UsageCount member; otherwise returns the wrapper's Value.
                return (_usagecount == null ? null : _usagecount.Value);
            }
        }

        [DataMember(Name = "ModifiedInstanceParameters")]
        public References<InstanceParameterInfo> ModifiedInstanceParameters {
            get { 
                return _modifiedinstanceparameters; 
            }
            internal set {
                if (_modifiedinstanceparameters != value) {
                    _modifiedinstanceparameters = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ModifiedInstanceParameters"));
                }
            }
        }

        #endregion

        /// <summary>
        /// Base events are flushed first, then those of each collection; the three collections must
        /// be non-null, since they are dereferenced without a check.
        /// </summary>
        public override void FlushEventsQueue() {
            base.FlushEventsQueue();
            NodeInstancesPositions.FlushEventsQueue();
			Facets.FlushEventsQueue();
            ModifiedInstanceParameters.FlushEventsQueue();
        }

        public override void Reload(object newValue) {
            base.Reload(newValue);
            // A newValue of any other type gives null, so only the base reload runs and this
            // class's own state is left as it was.
            ApplicationInstance a = newValue as ApplicationInstance;
            if (a != null) {
                // Collections are updated in place from the other object's collections instead of
                // being replaced, so the collection objects held here stay the same.
                NodeInstancesPositions.ApplyChanges(a.NodeInstancesPositions);
                Facets.ApplyChanges(a.Facets);
                IsHierarchical = a.IsHierarchical;
                // The key is synced only when the wrapper is present on both objects.
                if (a._usagecount != null && _usagecount != null) {
                    // The override below dereferences _usagecount without a check, and
                    // a._usagecount supplies the Key passed to it.
                    UpdateOneToOneRelationship("UsageCount", a._usagecount.Key);
                }
                ProgressState = a.ProgressState;
                ModifiedInstanceParameters.ApplyChanges(a.ModifiedInstanceParameters);
                UsageCountk__EagerBackingProperty = a.UsageCountk__EagerBackingProperty;
            }
        }

        public override void OnDelete() {
            NodeInstancesPositions.ClearReferences();
            Facets.ClearReferences();
            ModifiedInstanceParameters.ClearReferences();
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) {
            // Matches ordinally ignoring case, so "usagecount" also takes this branch, and the
            // event then carries the caller's spelling instead of "UsageCount".
            if (string.Compare(relationship, "UsageCount", StringComparison.OrdinalIgnoreCase) == 0) {
                // Notifies only when Update reports true; a null _usagecount would throw at this
                // point.
                if (_usagecount.Update(relatedObjectId)) {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            } else {
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
            }
        }

    }
}
