/*
 * Represents a persisted, exportable application instance built from a template, whose facets and
 * identifier parameters are taken from its solver instance. During hybrid-model sync it copies
 * solver state into those facets and identifier parameters and registers changed identifier values
 * with IdentifierManager. That pass also records blank and conflicting identifiers in per-sync
 * fields, which OnHybridModelUpdated reads afterwards, so the sync must run first. Updates arrive
 * as UpdateArgs and are routed on their Expression label. ProgressState is a stored enum name that
 * moves from Created to Edited and then to assignment states derived from which enabled facets are
 * in use.
 */
namespace JaldeMex.ProcessExpert.Application
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Application.Commands;
    using JaldeMex.ProcessExpert.Application.Licensing;
    using JaldeMex.ProcessExpert.Application.Notifications;
    using JaldeMex.ProcessExpert.Application.Transient;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Core.Exceptions;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Instantiation.Notifications;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.Solver;
    using JaldeMex.ProcessExpert.Systems;
    using JaldeMex.ProcessExpert.Templatization;
    using IFormatter = JaldeMex.ProcessExpert.Data.Externalization.IFormatter;
    using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;
    using Helper = JaldeMex.ProcessExpert.Systems.Helper;
    using Utils = JaldeMex.ProcessExpert.Solver.Utils;
    using Facet = JaldeMex.ProcessExpert.Solver.Facet;

    /// <summary>
    /// The two non-persisted fields nonUniqueIdentifierParameters and emptyIdentifiers are shared
    /// state between SyncInternalIdentifiers, which rebuilds them, and OnHybridModelUpdated, which
    /// reads them, so they hold results of the latest sync only.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    [Persistible]
    public class ApplicationInstance : Instance, IUpdatable, IDeletable<ApplicationInstance>, IMultiExportable, IProvideMultitargetDeleteInputHandler, IProgressable
    {
        /// <summary>
        /// UpdateInstance compares an UpdateArgs Expression against this label to route to
        /// SetHierarchical, and IsHierarchical passes it as the property name to OnModified.
        /// </summary>
        internal const string IsHierarchicalLabel = "IsHierarchical";
        internal const string DollerIsHierarchicalLabel = "$IsHierarchical";
        internal const string DollerIsHierarchicalLabelsmall = "$ishierarchical";
        /// <summary>
        /// Expression label that routes an update to the generic parameter-value branch of
        /// UpdateInstance; IsEnabledLabel below routes to the element-selection branch.
        /// </summary>
        private const string ExpressionLabel = "Expression";
        private const string IsEnabledLabel = "IsEnabled";
        /// <summary>
        /// Compared against the full type name of each facet's template; facets whose template has
        /// exactly this type are left out of every progress-state calculation.
        /// </summary>
        private const string GenieType = "JaldeMex.ProcessExpert.Vjc.Templatization.Genie";
        /// <summary>
        /// Maps an identifier parameter whose new value is not unique to the parameter already
        /// holding that value, which may be null; OnHybridModelUpdated reports only the first
        /// entry.
        /// </summary>
        private Dictionary<IdentifierParameter, IdentifierParameter> nonUniqueIdentifierParameters;
        /// <summary>
        /// Enabled identifier parameters whose value was blank after the latest sync; only the
        /// first one gets a validation message.
        /// </summary>
        private List<IdentifierParameter> emptyIdentifiers;
        /// <summary>
        /// Export record built by AddExportablesInternal; Export(IFormatter) reuses it when set
        /// instead of building a new one.
        /// </summary>
        private ApplicationInstanceRecord applicationInstanceRecord;
        /// <summary>
        /// Persisted positions of linked node instances, keyed by instance key; the serialized name
        /// differs in spelling from the field name.
        /// </summary>
        [Persistent]
        [DataMember(Name = "NodeInstancesPositions")]
        private IList<LinkedInstancePosition> nodeIntancesPositions;
        [DataMember(Name = "Facets")]
        [Persistent]
        private IList<InstanceFacet> facets;
        /// <summary>
        /// One entry per identifier parameter of the solver instance; unlike the other lists it is
        /// stored without a References wrapper.
        /// </summary>
        [Persistent]
        private IList<IdentifierParameter> internalIdentifiers;
        [Persistent]
        private bool isHierarchical;
        [Persistent]
        [DataMember(Name = "UsageCount")]
        private InstanceUsageCount usageCount;
        /// <summary>
        /// Holds the name of an InstanceProgressState value rather than the enum itself, so
        /// comparisons elsewhere use ToString().
        /// </summary>
        [Persistent]
        private string progressState;
        /// <summary>
        /// Holds at most one entry per parameter full path, because AddModifiedInstanceParameter
        /// removes an older entry before adding.
        /// </summary>
        [Persistent]
        [DataMember(Name = "ModifiedInstanceParameters")]
        private IList<InstanceParameterInfo> modifiedInstanceParameters;

        internal ApplicationInstance(string templateIdentifier, string templateVersion, bool hierarchical)
            : base(templateIdentifier.Trim(), templateVersion)
        {
            // Must come first, because CreateIdentifierParameters and CreateInstanceFacets add
            // into the lists Init creates; without it both would hit null lists.
            this.Init();
            this.ModifiedInstanceParameters = new List<InstanceParameterInfo>();
            this.CreateIdentifierParameters();
            this.CreateInstanceFacets();
            this.IsHierarchical = hierarchical;
            this.UsageCount = new InstanceUsageCount();
            this.NodeInstancesPositions = new List<LinkedInstancePosition>();
            // Every new instance starts as Created; Update and SyncProgressOnInstanceUpdate move
            // it to Edited on the first edit.
            this.ProgressState = InstanceProgressState.Created.ToString();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is assigned to a physical hardware. 
        /// </summary>
        /// <value>Returns true if it is assigned to a physical hardware, otherwise false.</value>
        public bool IsAssigned
        {
            get
            {
                // Becomes true once RegisterFacetUsage has incremented the instance count and
                // stays true until matching unregister calls bring it back to zero.
                return this.UsageCount.Value > 0;
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<LinkedInstancePosition> NodeInstancesPositions
        {
            get
            {
                // A new read-only wrapper is returned on each get so callers cannot change the
                // list; UpdateInstancePosition changes the field directly instead.
                return new ReadOnlyCollection<LinkedInstancePosition>(this.nodeIntancesPositions);
            }

            private set
            {
                // The check is by reference, so assigning the same list again raises no
                // modification event.
                if (this.nodeIntancesPositions != value)
                {
                    IList<LinkedInstancePosition> oldValue = this.nodeIntancesPositions;
                    // The incoming list is wrapped in References bound to this owner and property
                    // name, while OnModified receives the unwrapped value.
                    this.nodeIntancesPositions = new References<LinkedInstancePosition>(value, this, "NodeInstancesPositions");
                    OnModified("NodeInstancesPositions", value, oldValue);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<InstanceFacet> Facets
        {
            // Like the other list getters, this returns a read-only view; facets are added and
            // removed only through the private field.
            get { return new ReadOnlyCollection<InstanceFacet>(this.facets); }
            private set
            {
                if (this.facets != value)
                {
                    IList<InstanceFacet> oldValue = this.facets;
                    this.facets = new References<InstanceFacet>(value, this, "Facets");
                    OnModified("Facets", value, oldValue);
                }
            }
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<IdentifierParameter> InternalIdentifiers
        {
            get { return new ReadOnlyCollection<IdentifierParameter>(this.internalIdentifiers); }
            private set 
            {
                if (this.internalIdentifiers != value)
                {
                    IList<IdentifierParameter> oldValue = this.internalIdentifiers;
                    this.internalIdentifiers = value;
                    // The list is stored as given, not wrapped in References, and OnModified gets
                    // an extra false argument that the other setters do not pass.
                    OnModified("InternalIdentifiers", value, oldValue, false);
                }
            }
        }

        /// <summary>
        /// Gets a boolean value that tells whether the instance has hierarchical identifier.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsHierarchical
        {
            get
            {
                return this.isHierarchical;
            }

            private set
            {
                if (this.isHierarchical != value)
                {
                    bool oldValue = this.isHierarchical;
                    this.isHierarchical = value;

                    // The event name is the same label string UpdateInstance switches on.
                    OnModified(IsHierarchicalLabel, value, oldValue);
                }
            }
        }
        
        [EagerLoad]
        [Persistent]
        public InstanceUsageCount UsageCount
        {
            get
            {
                // This count is what IsAssigned tests; the facet and instance counts are changed
                // together by RegisterFacetUsage and UnregisterFacetUsage.
                return this.usageCount;
            }

            private set
            {
                if (this.usageCount != value)
                {
                    var oldValue = this.usageCount;
                    this.usageCount = value;
                    OnModified("UsageCount", value, oldValue);
                }
            }
        }

        [Persistent]
        [DataMember]
        public string ProgressState
        {
            get { return this.progressState; }
            private set
            {
                // Plain string comparison, so assigning the same enum name again raises no event.
                if (this.progressState != value)
                {
                    var oldValue = this.progressState;
                    this.progressState = value;
                    OnModified("ProgressState", value, oldValue);
                }
            }
        }

        [Persistent]
        public IList<InstanceParameterInfo> ModifiedInstanceParameters
        {
            get
            {
                return this.modifiedInstanceParameters;
            }

            // Unlike the other list properties, this setter is public, and it wraps the assigned
            // list in References.
            set
            {
                if (this.modifiedInstanceParameters != value)
                {
                    var oldValue = this.modifiedInstanceParameters;
                    this.modifiedInstanceParameters = new References<InstanceParameterInfo>(value, this, "ModifiedInstanceParameters");
                    this.OnModified("ModifiedInstanceParameters", value, oldValue);                     
                }
            }
        }

        protected override string IdentifierValidationRegex
        {
            // Accepts only word characters and rejects values that are all digits or all
            // underscores; for example "Pump_1" passes, while "123" and "___" fail.
            get { return @"(?!\b\d+\b)(?!\b_+\b)^\w+$"; }
        }

        #region Notification Entity Members
        /// <summary>
        /// Gets the notification entity to display in notification window for applications
        /// </summary>
        public override string NotificationEntityDisplayName
        {
            get
            {
                // Produces "Identifier (TemplateIdentifier [Version])"; for example, identifier
                // "A1", template "T" and version 2 give "A1 (T [2])".
                return string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}])", this.Identifier, this.TemplateIdentifier, this.Template.Version);
            }
        }
        #endregion

        /// <summary>
        /// Overrides Evict() to evict owned entities and also removes self from shared container
        /// </summary>
        public override void Evict()
        {
            // Releases one application-size license unit unless the current invocation id is in
            // the skip set; the Commit(-1) at the end runs in either case.
            if (!SkipApplicationSizeLicenseRelatedOperations.TransactionsToBeSkipped.Contains(SvcExecutionContext.Current.Info.InvocationInfo.InvocationId))
            {
                ApplicationSizeLicenseTransactionManager.Release(1);
            }

            // Owned facets and the usage count are evicted before base.Evict so they go out with
            // this instance.
            foreach (InstanceFacet facet in this.facets)
            {
                facet.Evict();
            }

            this.UsageCount.Evict();

            // ToList takes a snapshot, because DeleteInternalIdentifier removes each parameter
            // from internalIdentifiers, and changing a List while enumerating it would throw.
            this.internalIdentifiers.ToList().ForEach(this.DeleteInternalIdentifier);

            InstanceHelper.RemoveExternalReference(this);

            base.Evict();
            ApplicationSizeLicenseTransactionManager.Commit(-1);
        }

        #region IExportable Members

        /// <summary>
        /// Export instance.
        /// </summary>
        /// <param name="formatter">The formatter.</param>
        /// <param name="result">Export result object.</param>
        public void Export(IFormatter formatter, ExportResult result)
        {
            // Serializes first, then counts an exported instance in the result only when the
            // formatter is a CsvFormatter.
            this.Export(formatter);

            if (formatter is CsvFormatter)
            {
                result.Add(ExportResult.ExportedItem.Instance);
            }
        }
        #endregion

        protected override void UpdateExtendedHybridModelForTemplateModification()
        {
            base.UpdateExtendedHybridModelForTemplateModification();

            // Identifier parameters are rebuilt from scratch, while facets are reconciled by full
            // path so that surviving facets keep their state.
            this.CreateOrDeleteIdentifierParametersForUpdateTemplate();
            this.CreateOrDeleteFacetsForUpdateTemplate();
        }

        protected override void OnHybridModelUpdated()
        {
            // A blank identifier only marks the parameter and instance invalid without throwing;
            // the message ends in " is empty.", which SyncInternalIdentifiers matches on the next
            // sync to clear it.
            if (this.emptyIdentifiers.Count > 0)
            {
                var parameter = this.emptyIdentifiers[0];
                var message = string.Format(
                                CultureInfo.InvariantCulture,
                                @"The identifier of the element '{0}' of instance {1} is empty.",
                                parameter.ParentPath,
                                InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.Identifier, this.Template.Identifier, this.Template.Version.ToString()));

                SetIdentifierInvalid(parameter.FullPath, message);
            }

            if (this.nonUniqueIdentifierParameters.Count > 0)
            {
                // Only the first conflicting parameter is reported, even when the sync found
                // several.
                var parameter = this.nonUniqueIdentifierParameters.Keys.First();
                var conflictingParameter = this.nonUniqueIdentifierParameters[parameter];

                // When IdentifierManager returned no conflicting parameter, the message stays
                // empty and both the validation error and the exception carry empty text.
                string message = string.Empty;
                if (conflictingParameter != null)
                {
                    var conflictingInstance = conflictingParameter.Instance;

                    message = string.Format(
                                CultureInfo.InvariantCulture,
                                @"The identifier of the element '{0}' of instance {1} is conflicting with the element '{2}' of instance {3}.",
                                parameter.ParentPath,
                                InstanceHelper.GetNotificationDisplayInstanceIdentifier(this.Identifier, this.Template.Identifier, this.Template.Version.ToString()),
                                conflictingParameter.ParentPath,
                                InstanceHelper.GetNotificationDisplayInstanceIdentifier(conflictingInstance.Identifier, conflictingInstance.Template.Identifier, conflictingInstance.Template.Version.ToString()));
                }

                SetIdentifierInvalid(parameter.FullPath, message);

                // Throws after marking the parameter invalid, so a uniqueness conflict aborts the
                // update that triggered the sync.
                throw new IdentifierNotValidException(this, message);
            }
        }

        private void SetIdentifierInvalid(string parameterFullPath, string msg)
        {
            // The error is put on the solver's parameter at the same full path, not on the
            // IdentifierParameter, and SetDataInvalid then flags the whole instance.
            var identifierParameter = this.SolverInstance.GetParameter(parameterFullPath);
            identifierParameter.IsValid = false;
            identifierParameter.ValidationErrorMessage = msg;

            this.SetDataInvalid();
        }
        /// <summary>
        /// Sets a boolean value that tells whether the instance has hierarchical identifier.
        /// This method invokes the method UpdateIdentifier() so identifer can be updated if there is a new naming rule.
        /// </summary>
        public void SetHierarchical(bool value)
        {
            // The flag must be set before UpdateIdentifier, because CreateIdentifierFromRule reads
            // IsHierarchical to decide whether to use the naming rule.
            this.IsHierarchical = value;
            this.UpdateIdentifier();
        }

        public InstanceFacet GetFacet(string facetFullPath)
        {
            // Linear search with exact, case-sensitive path matching; returns null when no facet
            // has that path.
            return this.facets.FirstOrDefault(facet => facet.FullPath == facetFullPath);
        }

        public IdentifierParameter GetInternalIdentifier(string parameterFullPath)
        {
            // Same lookup rule as GetFacet: exact full-path match, or null.
            return this.internalIdentifiers.FirstOrDefault(parameter => parameter.FullPath == parameterFullPath);
        }

        protected override void SyncExtendedHybridModelData()
        {
            // Base data is synced first; then facets, then identifiers, whose results feed
            // OnHybridModelUpdated; timestamps are touched only while the instance is assigned.
            base.SyncExtendedHybridModelData();

            this.SyncFacets();
            this.SyncInternalIdentifiers();

            if (this.IsAssigned)
            {
                UpdateFacetTimeStamp();
            }
        }

        /// <summary>
        ///  Returns a instance identifier that is obtained using a naming rule, 
        ///  or a combination of the template identifier with the "name of the instance" when the naming rule is not used.
        /// </summary>
        protected override string CreateIdentifierFromRule()
        {
            // Without hierarchy the identifier is simply the instance name; with it, the
            // configured naming rule computes it from this instance.
            string baseIdentifier = base.Name;

            IInstanceNamingRule namingRule = InstanceIdentifierProvider.Get();
            if (this.IsHierarchical)
            {
                baseIdentifier = namingRule.CalculateInstanceIdentifier(this);
            }

            return baseIdentifier;
        }

        private void CreateIdentifierParameters()
        {
            // Without a solver instance no identifier parameters are created; otherwise one
            // IdentifierParameter wraps each solver identifier parameter.
            if (this.SolverInstance != null)
            {
                foreach (Parameter parameter in this.SolverInstance.IdentifierParameters)
                {
                    var identifierParam = new IdentifierParameter(parameter, this);
                    this.internalIdentifiers.Add(identifierParam);
                }
            }
        }

        private void DeleteInternalIdentifier(IdentifierParameter parameter)
        {
            // Only a non-empty value is removed from IdentifierManager; the parameter is always
            // dropped from the list and evicted.
            if (!string.IsNullOrEmpty(parameter.Value))
            {
                IdentifierManager.RemoveIdentifier(parameter, parameter.Value);
            }

            this.internalIdentifiers.Remove(parameter);
            parameter.Evict();
        }

        private void CreateInstanceFacets()
        {
            // One InstanceFacet is created for each solver facet; the 'as Facet' cast passes null
            // for templates of another type.
            foreach (var template in this.SolverInstance.Facets)
            {
                var instanceFacet = new InstanceFacet(template as Facet, this);
                this.facets.Add(instanceFacet);
            }
        }

        private void CreateOrDeleteFacetsForUpdateTemplate()
        {
            // Facets are matched to solver facets by full path: matches are updated and kept,
            // unmatched solver facets produce new facets, and facets with no solver match are
            // evicted.
            var existingFacets = new Dictionary<string, InstanceFacet>();

            var newFacets = new List<InstanceFacet>();

            if (this.SolverInstance != null)
            {
                foreach (var template in this.SolverInstance.Facets)
                {
                    // The lookup runs against the current list, so new facets are collected
                    // separately and added only after the stale ones are removed.
                    var instanceFacet = this.GetFacet(template.FullPath);

                    if (instanceFacet == null)
                    {
                        // Add New Facet
                        newFacets.Add(new InstanceFacet(template as Facet, this));
                    }
                    else
                    {
                        // Update Existing
                        existingFacets.Add(template.FullPath, instanceFacet);
                        // Dictionary.Add throws if two solver facets share a full path, since both
                        // would map to the same existing facet.
                        instanceFacet.Update(template);
                    }
                }
            }

            // Evict deleted facets
            foreach (var facet in this.facets.Where(facet => !existingFacets.ContainsKey(facet.FullPath)).ToList())
            {
                // Iterates a ToList snapshot, because removing from facets while enumerating the
                // live query would throw.
                this.facets.Remove(facet);
                facet.Evict();
            }

            // Add new facets to collection
            foreach (var newFacet in newFacets)
            {
                // New facets are added after eviction, so they cannot be mistaken for stale ones
                // in the removal pass.
                this.facets.Add(newFacet);
            }

            // One notification carrying this instance's key goes to all clients and is not
            // dispatched immediately; the target database comes from the current execution
            // context.
            var changeEvent = new HashSet<InstanceNotification> { new InstanceNotification { InstanceKey = this.Key } };
            var notification = new InstanceNotifications
                               {
                                   Instances = changeEvent,
                                   IsToAll = true,
                                   DispatchImmediately = false,
                                   System = ((Context)SvcExecutionContext.Current.DataProvider).Database
                               };

            SvcExecutionContext.Current.NotifyClient(notification, true);
        }

        private void CreateOrDeleteIdentifierParametersForUpdateTemplate()
        {
            // Every existing identifier is unregistered and evicted through
            // DeleteInternalIdentifier before fresh ones are created from the updated solver
            // instance.
            this.internalIdentifiers.ToList().ForEach(this.DeleteInternalIdentifier);
            this.CreateIdentifierParameters();
        }

        private void Init()
        {
            // Assigning through the setters means the facets list gets its References wrapper and
            // both assignments raise modification events.
            this.InternalIdentifiers = new List<IdentifierParameter>();
            this.Facets = new List<InstanceFacet>();
        }

        private void SyncInternalIdentifiers()
        {
            // Both result collections are replaced on each sync, so OnHybridModelUpdated sees only
            // what this pass found.
            this.nonUniqueIdentifierParameters = new Dictionary<IdentifierParameter, IdentifierParameter>();
            this.emptyIdentifiers = new List<IdentifierParameter>();

            foreach (IdentifierParameter parameter in this.internalIdentifiers)
            {
                // clears the empty-identifierParameterErrorMessage so it can be identified and deleted easier.
                Parameter solverParameter = this.SolverInstance.GetParameter(parameter.FullPath);

                // Only the blank-identifier error set earlier by OnHybridModelUpdated is cleared
                // here, by matching its suffix; other validation errors on the parameter are left
                // alone.
                if (!string.IsNullOrEmpty(solverParameter.ValidationErrorMessage) && solverParameter.ValidationErrorMessage.EndsWith(" is empty.", StringComparison.OrdinalIgnoreCase))
                {
                    solverParameter.ValidationErrorMessage = null;
                    solverParameter.IsValid = true;
                }

                // Identifier Paramter has IsParentEnabled field. This is to keep track of whether the parent of the identifier
                // parameter is disabled or not. The only time that the parent of the identifier parameter becomes disabled is
                // when the Element attached to the Identifier Parameter is disabled. We use this field to update the identifiers
                // table accordingly i.e removing the identifier from the table because of disabled element in solver and adding it if the element is again enabled in the solver.

                bool oldIsParentEnabled = parameter.IsParentEnabled;
                // Old state comes from the stored IdentifierParameter, and new state comes from
                // the solver parameter and the enabled state of its parent.
                string oldValue = parameter.Value;

                bool newIsIsParentEnabled = solverParameter.Parent.IsEnabled;
                string newValue = solverParameter.GetStringValue();

                // Registry changes happen only while the parent stays enabled and the value really
                // changed; for example, "Pump" to "PUMP" counts as unchanged, so IdentifierManager
                // is not called, but Value below still becomes "PUMP".
                if (newIsIsParentEnabled && oldIsParentEnabled && !StringEqualsIgnoreWhitespace(newValue, oldValue))
                {
                    if (string.IsNullOrWhiteSpace(newValue))
                    {
                        // A value cleared to blank removes the old entry from the registry.
                        IdentifierManager.RemoveIdentifier(parameter, oldValue);
                    }
                    else if (string.IsNullOrWhiteSpace(oldValue))
                    {
                        // Going from blank to a value checks uniqueness first; a conflict is only
                        // recorded, and AddIdentifier still runs.
                        this.ValidateIdentifierParameterUniqueness(parameter, newValue);

                        IdentifierManager.AddIdentifier(parameter, newValue);
                    }
                    else
                    {
                        this.ValidateIdentifierParameterUniqueness(parameter, newValue);

                        // From "A" to "B" the registry entry is renamed rather than removed and
                        // re-added, again after recording any uniqueness conflict.
                        IdentifierManager.RenameIdentifier(parameter, oldValue, newValue);
                    }
                }
                else if (newIsIsParentEnabled && !oldIsParentEnabled)
                {
                    // When element is again enabled Identifier Parameter is added again with the same value it had when it was disabled.
                    this.ValidateIdentifierParameterUniqueness(parameter, newValue);
                    // Re-enabling the parent registers the current value again; disabling it
                    // removes the old value, and when the parent stays disabled the registry is
                    // left untouched.
                    IdentifierManager.AddIdentifier(parameter, newValue);
                }
                else if (!newIsIsParentEnabled && oldIsParentEnabled)
                {
                    // when element is disabled Identifier parameter is removed from the identifiers table.
                    IdentifierManager.RemoveIdentifier(parameter, oldValue);
                }

                // Store new values.
                parameter.IsParentEnabled = newIsIsParentEnabled;
                // The new state is stored after the registry calls, so the next sync compares
                // against exactly what was registered.
                parameter.Value = newValue;

                // Add to empty identifier list when all below conditions are satisfied
                // 1. new value is empty 
                // 2. its parent is enabled.
                if (string.IsNullOrWhiteSpace(newValue) && newIsIsParentEnabled)
                {
                    // Only enabled blank identifiers are collected, so a disabled element with an
                    // empty identifier raises no error.
                    this.emptyIdentifiers.Add(parameter);
                }
            }
        }

        // check if the new value is only whitespace and then compare if old and new are equal.entered by user is whitespace.
        private static bool StringEqualsIgnoreWhitespace(string newValue, string oldValue)
        {
            // Two blank values count as equal; otherwise the comparison ignores case but not
            // whitespace. For example, null vs "  " is equal, "Abc" vs "abc" is equal, and " A" vs
            // "A" is not.
            bool result;
            if (string.IsNullOrWhiteSpace(newValue) && string.IsNullOrWhiteSpace(oldValue))
            {
                result = true;
            }
            else
            {
                result = string.Equals(oldValue, newValue, StringComparison.OrdinalIgnoreCase);
            }

            return result;
        }

        private void ValidateIdentifierParameterUniqueness(IdentifierParameter identifierParameter, string newValue)
        {
            IdentifierParameter conflictingParameter;
            // Blank values are never checked; each parameter reaches this at most once per sync,
            // so Dictionary.Add cannot meet a duplicate key.
            if (!string.IsNullOrWhiteSpace(newValue))
            {
                bool isUnique = IdentifierManager.IsIdentifierParameterUnique(newValue, identifierParameter.TemplateIdentifier, out conflictingParameter);
                if (!isUnique)
                {
                    this.nonUniqueIdentifierParameters.Add(identifierParameter, conflictingParameter);
                }
            }
        }

        private void SyncFacets()
        {
            foreach (var facet in this.facets)
            {
                // Each facet copies the solver's "$InstanceID" value and enabled state; a solver
                // facet with no parent counts as having an enabled parent.
                var solverFacet = this.SolverInstance.GetObject<ReferenceType>(facet.FullPath);
                facet.InstanceIdentifier = solverFacet.GetParameterValue("$InstanceID");
                facet.IsEnabled = solverFacet.IsEnabled;
                facet.IsParentEnabled = (solverFacet.Parent != null) ? solverFacet.Parent.IsEnabled : true;
            }
        }

        private void UpdateFacetTimeStamp()
        {
            // All facets touched in one sync share a single local timestamp.
            var currentDateTime = DateTime.Now;

            var modifiedfacets = new Dictionary<string, InstanceFacet>();

            foreach (var facet in this.facets)
            {
                // A facet counts as modified when any modified parameter lies under its full path;
                // the dictionary keeps one entry per path.
                if (this.ModifiedParameters.IsParentOfParameterModified(facet.FullPath))
                {
                    if (!modifiedfacets.ContainsKey(facet.FullPath))
                    {
                        modifiedfacets.Add(facet.FullPath, facet);
                    }
                }
            }

            foreach (var modifiedfacet in modifiedfacets.Values)
            {
                modifiedfacet.LastModificationTime = currentDateTime;
            }
        }

        #region Update
        /// <summary>
        /// Checks whether or not this instance can be updated with the parameters specified.
        /// </summary>
        /// <param name="args">The parameters used for the update.</param>
        /// <param name="reasonNotUpdate">The reason why the entity cannot be updated.</param>
        /// <returns>
        /// Returns true if the entity can be updated using the specified parameters, false otherwise.
        /// </returns>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // The only rejection is a null argument; any non-null UpdateArgs is accepted here, and
            // unknown expressions fail later in UpdateInstance.
            bool result = true;
            reasonNotUpdate = string.Empty;

            if (args == null)
            {
                reasonNotUpdate = "Update Argument is null.";
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Updates the entity with the parameters specified.
        /// </summary>
        /// <param name="args">Instance to update.</param>
        public void Update(UpdateArgs args)
        {
            // A single argument is applied and then may move the progress state; for an
            // UpdateMultipleArgs each inner argument is applied in order and progress is left
            // unchanged.
            var updateMultipleArgs = args as UpdateMultipleArgs;

            if (updateMultipleArgs == null)
            {
                this.UpdateInstance(args);

                var updateParameterArgs = args as UpdateParameterArgs;

                if (updateParameterArgs != null && updateParameterArgs.InstanceRenameOnF2)
                {
                    // A rename through the parameter path only promotes Created to Edited.
                    this.SyncProgressOnInstanceUpdate();
                }
                else if (args is UpdateElementSelectionArgs)
                {
                    // The first element selection only moves Created to Edited; later selections
                    // recompute the state from facet usage.
                    if (this.ProgressState == InstanceProgressState.Created.ToString())
                    {
                        this.ProgressState = InstanceProgressState.Edited.ToString();
                    }
                    else
                    {
                        this.UpdateFacets();
                    }
                }
            }
            else
            {
                foreach (var otherArgs in updateMultipleArgs.UpdateArguments)
                {
                    this.UpdateInstance(otherArgs);
                }
            }
        }

        private void UpdateFacets()
        {
            // Deferred query, so each All and Any call below re-reads the current enabled and
            // in-use state of the facets.
            var validFacets = from f in this.facets where f.IsEnabled && f.Template.GetType().FullName != GenieType select f;

            //1.AllAssigned
            if (validFacets.All(f => f.InUse))
            {
                // With no valid facets, All returns true, so an instance without facets counts as
                // AllAssigned.
                this.ProgressState = InstanceProgressState.AllAssigned.ToString();
            }
            else
            { 
                // For example, with three valid facets of which two are in use: if both in-use
                // facets share a ParticipantBaseType the state is AssignedToOneParticipant; if
                // their types differ it is AssignedToBothParticipant.
                if (validFacets.Any(f => f.InUse))
                {
                    //2.AssignedToOneParticipant
                    if (validFacets.Where(f => f.InUse).Select(item => item.ParticipantBaseType).Distinct().Count() == 1)
                    {
                        this.ProgressState = InstanceProgressState.AssignedToOneParticipant.ToString();
                    }
                    else   //3.AssignedToBothParticipant
                    {
                        this.ProgressState = InstanceProgressState.AssignedToBothParticipant.ToString();
                    }
                }
                else //4.Edited
                {
                    // No valid facet in use, but at least one exists, so the state falls back to
                    // Edited.
                    this.ProgressState = InstanceProgressState.Edited.ToString();
                }
            }
        }

        /// <summary>
        /// Updates the instance.
        /// </summary>
        /// <param name="argument">The argument.</param>
        private void UpdateInstance(UpdateArgs argument)
        {
            // Label for change notifications, in the same format as NotificationEntityDisplayName
            // but taking the identifier from the Template object.
            string discipline = string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}])", this.Identifier, this.Template.Identifier, this.Template.Version);

            switch (argument.Expression)
            {
                case IsHierarchicalLabel:
                    // bool.Parse on ToString() and the (bool) cast below together require NewValue
                    // to be a boxed bool; the previous value is reported as the opposite, so
                    // NewValue true is logged as a change from "False".
                    this.SetHierarchical(bool.Parse(argument.NewValue.ToString()));
                    var nameval = !(bool)(argument.NewValue) ? "True" : "False";
                    InMemoryChangeNotificationManager.EnqueueNotificationMessages(nameval, argument.NewValue.ToString(), "Hierarchical", discipline, this.FullPath);
                    break;
                case IsEnabledLabel:
                    // IsEnabled updates must be UpdateElementSelectionArgs, otherwise the cast
                    // throws; the value goes to the element's "$Selection" parameter, and its old
                    // expression is captured before the write.
                    var selectionUpdate = (UpdateElementSelectionArgs)argument;
                    string path = Utils.BuildIncludePath(selectionUpdate.Path, "$Selection");
                    var oldSelectionValue = this.GetExposedParameter(path).Expression;
                    this.SetParameterValue(path, argument.NewValue.ToString());
                    InMemoryChangeNotificationManager.EnqueueNotificationMessages(oldSelectionValue, argument.NewValue.ToString(), path, discipline, this.FullPath);
                    break;
                case ExpressionLabel:
                    var parameterUpdate = (UpdateParameterArgs)argument;
                    // Only "$Name" is guarded against a blank value; any other parameter may be
                    // set to blank or, through the null check below, to null.
                    if (parameterUpdate.ParameterName == "$Name" && string.IsNullOrWhiteSpace(argument.NewValue.ToString()))
                    {
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Value cannot be empty. Please enter a valid name."));
                    }
                    else
                    {
                        var parameterPath = Utils.BuildIncludePath(parameterUpdate.Path, parameterUpdate.ParameterName);
                        var parameter = this.GetExposedParameter(parameterPath);

                        string newValue = argument.NewValue != null ? argument.NewValue.ToString() : null;

                        // The old expression must be read before SetParameterValue, or the
                        // notification would report the new value twice.
                        var oldValue = parameter.Expression;
                        this.SetParameterValue(parameterPath, newValue);
                        // Recorded after the write, so the InstanceParameterInfo reads the
                        // parameter's value after the change.
                        this.AddModifiedInstanceParameter(parameter);

                        // Both values are converted to invariant-culture format only for
                        // notifications; the parameter was already set with the platform-format
                        // value.
                        newValue = Instantiation.Domain.ConvertFromPlatformToInvariantCultureFormat(parameter, newValue);
                        oldValue = Instantiation.Domain.ConvertFromPlatformToInvariantCultureFormat(parameter, oldValue);

                        // Edits from the explorer send a property-change notification inside a
                        // TransactionRecord marked complete; all other edits queue an in-memory
                        // change message and a ParameterModifiedNotification.
                        if (!parameterUpdate.InstanceEditionFromExplorer)
                        {
                            InMemoryChangeNotificationManager.EnqueueNotificationMessages(oldValue, newValue, parameterPath, discipline, this.FullPath);
                            this.NotifyParameterModification(parameter);
                        }
                        else
                        {
                            var actionData = new ActionData() { Entity = this.FullPath, EntityType = "Instance" };
                            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Instance");
                            using (TransactionRecord transaction = new TransactionRecord("Update", this.FullPath, message, "Instance", false))
                            {
                                actionData.Attribute = parameterPath;
                                actionData.OldValue = oldValue;
                                actionData.NewValue = newValue;
                                NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, discipline);
                                transaction.Complete = true;
                            }
                        }
                    }

                    break;
                default:
                    // Any Expression other than the three labels is rejected, including the
                    // dollar-prefixed hierarchical labels.
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Property '{0}' can't be updated.", argument.Expression));
            }
        }

        private void NotifyParameterModification(InstanceMember parameter)
        {            
            // Get the key of the instance (if the parameter is not exposed) or of the element (if the parameter is exposed) owning the parameter
            long modifiedParameterOwnerKey = 0;
            // The owner key is this instance's key when the parameter has no parent path, the key
            // of the exposed element with that path otherwise, and 0 when no such element exists.
            if (string.IsNullOrEmpty(parameter.ParentPath))
            {
                modifiedParameterOwnerKey = this.Key;
            }
            else
            {
                var owner = this.ExposedElements.FirstOrDefault(e => e.FullPath == parameter.ParentPath);
                if (owner != null)
                {
                    modifiedParameterOwnerKey = owner.Key;
                }
            }           

            var parameterModifiedNotification = new ParameterModifiedNotification()
                                                   {
                                                       ParameterParentKey = modifiedParameterOwnerKey,
                                                       IsToAll = true
                                                   };

            // Explicitly calls to notify, here rather relying on the external referenced instance or the changed instance because, for remote clients
            // they are like MS (MS also uses EA for storing instances (MS references the master instances)
            SvcExecutionContext.Current.ExecuteIfTransactionCommitted(() => SvcExecutionContext.Current.NotifyClient(parameterModifiedNotification));
            // One notification is deferred until the transaction commits and another is sent right
            // away with the extra true flag, so clients are notified in both ways.
            SvcExecutionContext.Current.NotifyClient(parameterModifiedNotification, true);
        }

        private void AddModifiedInstanceParameter(InstanceParameter parameter)
        {
            if (this.ModifiedInstanceParameters != null)
            {
                // An existing entry for the same path is removed first, so the list keeps one
                // entry per path and the latest edit moves to the end.
                if (this.ModifiedInstanceParameters.Any(x => x.FullPath == parameter.FullPath))
                {
                    var param = this.ModifiedInstanceParameters.First(x => x.FullPath == parameter.FullPath);
                    this.ModifiedInstanceParameters.Remove(param);                    
                }

                var instanceParamInfo = new InstanceParameterInfo();
                instanceParamInfo.FullPath = parameter.FullPath;
                // The name falls back to the parameter identifier when the full path is empty.
                instanceParamInfo.Name = !string.IsNullOrEmpty(parameter.FullPath) ? parameter.FullPath : parameter.Identifier;
                instanceParamInfo.Category = parameter.Category;
                instanceParamInfo.Description = parameter.Description;

                var paramValue = parameter.Value;
                if (parameter.Enumerations != null)
                {
                    // For enumerated parameters the display value becomes "Name (Value)"; for
                    // example, value "2" with an enumeration {Name "Open", Value 2} is stored as
                    // "Open (2)".
                    var enumeration = parameter.Enumerations.FirstOrDefault(x => x.Value == Convert.ToInt32(parameter.Value));
                    if (string.IsNullOrEmpty(enumeration.Name) == false)
                    {
                        paramValue = enumeration.Name + " (" + enumeration.Value.ToString() + ")";
                    }
                }

                instanceParamInfo.Value = paramValue;

                this.ModifiedInstanceParameters.Add(instanceParamInfo);
            }
        }
        #endregion

        #region IDeletable<ApplicationInstance> Members
        public IDeletor<ApplicationInstance> GetDeletor()
        {
            // Deletion is handled by the parent container, which acts as the deletor for its
            // instances.
            return this.Parent;
        }

        public string ConfirmationMessage()
        {
            // For example, identifier "A1" gives "Are you sure you want to delete A1?".
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", this.Identifier);
        }
        #endregion

        public override void Write(IWriter writer)
        {
            // No implementation
        }

        /// <summary>
        /// Reads data from the specified reader.
        /// </summary>
        /// <param name="reader">The reader to read data from.</param>
        public override void Read(IReader reader)
        {
            // Reading a single instance is refused with an exception rather than ignored.
            throw new InvalidOperationException(@"Application instance must be imported via folder.");
        }

        /// <summary>
        /// Exports selected instances based on input format.
        /// </summary>
        public void Export(IFormatter formatter)
        {
            var typeName = this.GetType().Name;

            bool isCsv = formatter is CsvFormatter;

            // A record cached by an earlier AddExportables call is serialized as it is; only
            // without one is a new record built for this formatter.
            var exportableItem = this.applicationInstanceRecord ?? new ApplicationInstanceRecord(this, isCsv);

            // The runtime class name serves as the serialization key.
            formatter.Serialize(typeName, exportableItem);
        }

        public bool CanExport(out string reason)
        {
            // Export is never refused at this level.
            reason = string.Empty;
            return true;
        }

        protected override void OnIdentifierChanging(string propName, string value)
        {
            var containerModel = this.Parent as ApplicationFolder;

            // The uniqueness check runs only when the parent is an ApplicationFolder; a non-unique
            // name throws before the base class applies the change.
            if (containerModel != null && !containerModel.IsInstanceIdentifierUnique(this, value))
            {
                throw new IdentifierNotValidException(this, "Identifier is not unique.");
            }

            base.OnIdentifierChanging(propName, value);
        }

        #region Usage Count
        /// <summary>
        /// Registers the usage of this instance.
        /// </summary>
        public void RegisterFacetUsage(InstanceFacet facet)
        {
            // Both counters go up together, so IsAssigned turns true on the first registered facet
            // use.
            facet.UsageCount.RegisterUsageCount();
            this.UsageCount.RegisterUsageCount();
        }

        /// <summary>
        /// Unregisters the usage of this instance.
        /// </summary>
        public void UnregisterFacetUsage(InstanceFacet facet)
        {
            // Mirrors RegisterFacetUsage: the facet's count and then the instance's count go down.
            facet.UsageCount.UnregisterUsageCount();
            this.UnregisterInstanceUsage();
        }

        /// <summary>
        /// Unregisters the usage of this Instance.
        /// </summary>
        public void UnregisterInstanceUsage()
        {
            this.UsageCount.UnregisterUsageCount();
        }
        #endregion
        /// <summary>
        /// <c>strAppExport/csvAppExport: </c>Adds the external references self exportable.
        /// </summary>
        /// <param name="exportable">The exportable application.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="addParent">if set to <c>true</c> [add parent].</param>
        public void AddExportables(IExportable exportable, SimpleFormatter writer, bool addParent = false)
        {
            // Goes through the locking path, so this overload fails with ConcurrentUsageException
            // when the instance is locked by someone else.
            this.AddExportablesInternal(exportable, writer);
        }

        /// <summary>
        /// <c>strAppExport:</c> Add selected instances and folders to export.
        /// </summary>
        /// <param name="exportable">The exportable item.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="selectedItems">The selected items.</param>
        /// <param name="addParent">if set to <c>true</c> [add parent].</param>
        public void AddExportables(IExportable exportable, SimpleFormatter writer, IList<object> selectedItems, bool addParent = false)
        {
            // The selected-items overload passes lockInstance false, so it does not take the
            // modification lock.
            this.AddExportablesInternal(exportable, writer, false);
        }

        /// <summary>
        /// <c>csvAppExport:</c> Add selected instances and folders to export to csv strcutre on Five columns (based on sample csv data sheet)
        /// </summary>
        /// <param name="exportable">The exportable application.</param>
        /// <param name="writer">The writer.</param>
        /// <param name="addParent">if set to <c>true</c> [add parent].</param>
        public void AddExportables(IExportable exportable, CsvFormatter writer, bool addParent = true)
        {
            // CSV export can also add the parent folder; the direct cast throws when the parent is
            // not an ApplicationFolder.
            this.AddExportablesInternal(exportable, writer);
            if (addParent)
            {
                (exportable as ApplicationExportRecord)?.AddParentFolder((ApplicationFolder)this.Parent);
            }
        }

        /// <summary>
        /// Used by different all AddExportables method,to update the internal list with right values of format.
        /// </summary>
        /// <param name="exportableItem">Represents the folder item to be exported.</param>
        /// <param name="writer">IFormatter used to serialize the data.</param>
        /// <exception cref="ConcurrentUsageException">Rethrown when the instance is locked for modification.</exception>
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 syntax")]
        private void AddExportablesInternal(IExportable exportableItem, IFormatter writer, bool lockInstance = true)
        {
            // On a lock conflict the failure is reported as a notification and an audit entry,
            // then rethrown, so the caller still sees ConcurrentUsageException.
            if (lockInstance)
            {
                try
                {
                    this.LockForModification(this.Identifier);
                }
                catch (ConcurrentUsageException)
                {
                    var message = string.Format(CultureInfo.InvariantCulture, "{0} is not exported - locked for modification", this.NotificationEntityDisplayName);
                    NotificationHelper.SendNotification("Export", this.FullPath, message, "Instance", false);
                    SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                    SvcExecutionContext.Current.AuditProvider.Failed();
                    throw;
                }
            }

            var searchItem = exportableItem as ApplicationExportRecord;

            // Fill system identifier to role model.
            if (searchItem != null && string.IsNullOrEmpty(searchItem.SystemIdentifer))
            {
                // The system identifier is filled only once per export record, from the first
                // instance that finds it empty.
                searchItem.SystemIdentifer = Helper.GetSystemFromNamespace(this.Database).Identifier;
            }

            var linkRecordList = new List<ApplicationInterfaceLinkRecord>();

            var isCsv = writer is CsvFormatter;

            // The record built here is cached, so a later Export(IFormatter) on this instance
            // serializes it.
            this.applicationInstanceRecord = new ApplicationInstanceRecord(this, isCsv);

            // The instance is listed in the export record when no linked instances were given, or
            // always for CSV output, and only if it is not already present.
            if ((searchItem != null && searchItem.LinkedInstances.Count == 0) || writer is CsvFormatter)
            {
                if (searchItem != null && !searchItem.ApplicationInstances.Contains(this))
                {
                    searchItem.ApplicationInstances.Add(this);
                }
            }

            this.IterateInterfaceLinks(exportableItem, linkRecordList);

            // Link records go into the export record only when the exportable is an
            // ApplicationExportRecord; otherwise the collected list is dropped.
            searchItem?.ApplicationInterfaceLinkRecords.AddRange(linkRecordList);
        }

        private void IterateInterfaceLinks(IExportable exportableItem, List<ApplicationInterfaceLinkRecord> linkRecordList)
        {
            var searchItem = exportableItem as ApplicationExportRecord;
            foreach (var interfaceLink in this.InterfaceLinks)
            {
                // A link is matched first on its source interface, and only when this instance is
                // the source by identifier; failing that, it is matched on its destination
                // interface, ignoring case.
                var interfaces = this.ExposedInterfaces.FirstOrDefault(p => string.Equals(p.FullPath, interfaceLink.SourceInterface.FullPath, StringComparison.OrdinalIgnoreCase) && interfaceLink.SourceInstance.Identifier == this.Identifier);
                if (interfaces == null)
                {
                    interfaces = this.ExposedInterfaces.FirstOrDefault(p => string.Equals(p.FullPath, interfaceLink.DestinationInterface.FullPath, StringComparison.OrdinalIgnoreCase));
                }

                if (interfaces != null)
                {
                    // For an interface without a port, only the source instance writes the link,
                    // and only if no existing record reports it as a duplicate; with no records
                    // yet, All returns true and the link is added.
                    if (interfaces.Port == null)
                    {
                        if (this.FullPath == interfaceLink.SourceInstance.FullPath)
                        {
                            var linkRecord = new ApplicationInterfaceLinkRecord(interfaceLink, this);

                            if (searchItem != null && searchItem.ApplicationInterfaceLinkRecords.All(appLink => appLink.IsLinkUnique(linkRecord)))
                            {
                                linkRecordList.Add(linkRecord);
                            }
                        }
                    }
                    else if (interfaces.Port.Role == RoleType.Out)
                    {
                        var exportableApplicationRecord = exportableItem as ApplicationExportRecord;
                        // Links through an Out port are added only when neither direction is
                        // already in the record; links through other port roles are not exported
                        // from here.
                        this.AddExportableLinkRecord(exportableApplicationRecord, interfaceLink, linkRecordList);
                    }
                }
            }
        }

        private void AddExportableLinkRecord(ApplicationExportRecord exportableItem, InterfaceLink link, List<ApplicationInterfaceLinkRecord> linkRecordList)
        {
            // A link counts as present when an existing record matches all six identifiers either
            // in the same direction or with source and destination swapped; without an export
            // record, the link is always added.
            if (exportableItem == null
                    || !exportableItem.ApplicationInterfaceLinkRecords.Any(p => (link.DestinationInstance.Identifier == p.DestinationInstanceIdentifier && link.DestinationInstance.TemplateIdentifier == p.DestinationInstanceTemplateIdentifier && link.DestinationInterface.Identifier == p.DestinationInterfaceIdentifier && link.SourceInstance.Identifier == p.SourceInstanceIdentifier && link.SourceInstance.TemplateIdentifier == p.SourceInstanceTemplateIdentifier && link.SourceInterface.Identifier == p.SourceInterfaceIdentifier)
                                                    || (link.DestinationInstance.Identifier == p.SourceInstanceIdentifier && link.DestinationInstance.TemplateIdentifier == p.SourceInstanceTemplateIdentifier && link.DestinationInterface.Identifier == p.SourceInterfaceIdentifier && link.SourceInstance.Identifier == p.DestinationInstanceIdentifier && link.SourceInstance.TemplateIdentifier == p.DestinationInstanceTemplateIdentifier && link.SourceInterface.Identifier == p.DestinationInterfaceIdentifier)))
            {
                var linkRecord2 = new ApplicationInterfaceLinkRecord(link, this);
                linkRecordList.Add(linkRecord2);
            }
        }

        public IProcessMultitargetDeleteInputHandler MultitargetDeleteInputHandler
        {
            // Multi-target deletes are delegated to the application root singleton rather than to
            // this instance.
            get { return ApplicationRoot.Instance; }
        }

        #region Linked Instances
        /// <summary>
        /// Updates the instance position.
        /// </summary>
        /// <param name="instancePositionList">Represents the updated instance collection and its position.</param>
        /// <param name="isRemoveOperation">Represents whether its a remove operation or not.</param>
        public void UpdateInstancePosition(IList<LinkedInstanceData> instancePositionList, bool isRemoveOperation)
        {
            // The modification lock is taken before any position changes.
            this.LockForModification(this.Identifier, "Updating", true);

            if (isRemoveOperation == false)
            {
                foreach (var instanceInfo in instancePositionList)
                {
                    // Entries are matched by instance key; known keys get their position updated,
                    // and unknown keys are added with both flags false.
                    var instanceCheck = this.nodeIntancesPositions.FirstOrDefault(instance => instance.InstanceKey.Equals(instanceInfo.Key));

                    if (instanceCheck == null)
                    {
                        this.nodeIntancesPositions.Add(new LinkedInstancePosition(instanceInfo.Key, instanceInfo.Position, false, false));
                    }
                    else
                    {
                        instanceCheck.Position = instanceInfo.Position;
                    }
                }
            }
            else
            {
                foreach (var instanceInfo in instancePositionList)
                {
                    // On removal, keys with no stored position are skipped silently.
                    var instanceCheck = this.nodeIntancesPositions.FirstOrDefault(instance => instance.InstanceKey.Equals(instanceInfo.Key));

                    if (instanceCheck != null)
                    {
                        this.nodeIntancesPositions.Remove(instanceCheck); 
                    }
                }
            }
        }

        public static List<ApplicationInterfaceLinkRecord> ExportLinkInfo(IDictionary<ApplicationInstance, ApplicationInstanceRecord> linkedInstances)
        {
            // Each distinct link is processed once and kept only when the instance at the other
            // end is also in the dictionary. For example, with A and B in the dictionary and C
            // absent, link A–B is recorded once, on the record of whichever instance is visited
            // first, and link B–C is skipped.
            var applicationLinkRecordList = new List<ApplicationInterfaceLinkRecord>();
            var interfaceLinkList = new List<InterfaceLink>();

            foreach (var linkedInstance in linkedInstances)
            {
                foreach (var interfaceLink in linkedInstance.Key.InterfaceLinks)
                {
                    if (!interfaceLinkList.Contains(interfaceLink))
                    {
                        interfaceLinkList.Add(interfaceLink);

                        // Casting to object forces a reference comparison; the other end of the
                        // link is cast to ApplicationInstance, which throws for any other instance
                        // type.
                        var linkInstance = ((object)interfaceLink.SourceInstance == (object)linkedInstance.Key) ? (ApplicationInstance)interfaceLink.DestinationInstance : (ApplicationInstance)interfaceLink.SourceInstance;

                        if (linkedInstances.ContainsKey(linkInstance))
                        {
                            linkedInstance.Value.AddLinkRecord(interfaceLink, linkedInstance.Key);

                            var applicationInterfaceLinkRecord = new ApplicationInterfaceLinkRecord(interfaceLink, linkedInstance.Key);
                            applicationLinkRecordList.Add(applicationInterfaceLinkRecord);
                        }
                    }
                }
            }

            return applicationLinkRecordList;
        }
        #endregion       

        public override void SyncProgressOnInstanceUpdate()
        {
            // Only Created is promoted to Edited; every other state is left as it is.
            if (this.ProgressState == InstanceProgressState.Created.ToString())
            {
                this.ProgressState = InstanceProgressState.Edited.ToString();
            }
        }

        public void SyncProgressOnTemplateUpdate()
        {
            // Template updates use the same rule as instance edits.
            this.SyncProgressOnInstanceUpdate();
        }

        public void UpdateProgressState(object item)
        {
            // Items that are not an InstanceFacet leave the state unchanged.
            var facet = item as InstanceFacet;

            if (facet != null)
            {
                var validFacets = from f in this.facets where f.IsEnabled && f.Template.GetType().FullName != GenieType select f;

                ////1.AllAssigned

                if (validFacets.All(f => f.InUse))
                {
                    // As in UpdateFacets, an empty set of valid facets satisfies All and yields
                    // AllAssigned.
                    this.ProgressState = InstanceProgressState.AllAssigned.ToString();
                }
                else
                {
                    //2.Edited
                    if (validFacets.All(f => !f.InUse))
                    {
                        // No valid facet in use gives Edited.
                        this.ProgressState = InstanceProgressState.Edited.ToString();
                    }
                    else
                    {
                        // Only the passed facet's ParticipantBaseType is compared. For example, if
                        // the facet has type X and the in-use facets have types Y and Z, there is
                        // other-type use but no same-type use, so the state becomes
                        // AssignedToOneParticipant.
                        var tempInactiveFacetsWithOtherBaseTypes = validFacets.Where(f => f.ParticipantBaseType != facet.ParticipantBaseType);
                        var assignedToOtherParticipant = tempInactiveFacetsWithOtherBaseTypes.Any(f => f.InUse);

                        var tempActiveFacetsWithSameBaseTypes = validFacets.Where(f => f.ParticipantBaseType == facet.ParticipantBaseType);
                        var assignedToSameParticipant = tempActiveFacetsWithSameBaseTypes.Any(f => f.InUse);

                        if (assignedToOtherParticipant || assignedToSameParticipant)
                        {
                            string tempProgressState;

                            // Use by both the facet's own type and another type gives
                            // AssignedToBothParticipant; use by only one of them gives
                            // AssignedToOneParticipant.
                            if (assignedToOtherParticipant && assignedToSameParticipant)
                            {
                                //3.AssignedToBothParticipant
                                tempProgressState = InstanceProgressState.AssignedToBothParticipant.ToString();
                            }
                            else
                            {
                                //4.AssignedToOneParticipant
                                tempProgressState = InstanceProgressState.AssignedToOneParticipant.ToString();
                            }

                            this.ProgressState = tempProgressState;
                        }
                    }
                }
            }
        }
    }
}
