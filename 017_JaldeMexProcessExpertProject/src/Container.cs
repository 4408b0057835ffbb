/*
 * Holds a container's project facets, each wrapping an instance facet, and tracks their assignment
 * and generation progress. The facet list is loaded lazily from the data provider on the first
 * read of ProjectFacets. InstanceFacets and the locked and unlocked lists are caches derived from
 * that list. Assigning creates project facets, registers them in the parent project's facet list,
 * creates default services and updates instance progress. Moving, deleting and evicting remove
 * facets through one helper, so the project's facet list and the instance cache stay in step.
 * Progress state is derived from the facet states, and Write/Read externalize assignments as
 * XAssignment records that Read rebuilds by assigning again.
 */
#define CODE_ANALYSIS

#region using directives
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
#endregion

namespace JaldeMex.ProcessExpert.Project
{
	/// <summary>
	/// Class provides base functionality for containers
	/// </summary>
	[Persistible]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class Container : ProjectItem, IGeneratable, IUpdatable, IAssignable, IReGeneratable, IProgressable
	{
		#region Fields
		/// <summary>
		/// ParentProject property
		/// </summary>
		[DataMember(Name = "ParentProject"), Persistent]
		private Reference<Project> parentProject;

		/// <summary>
		/// LastGenerated property
		/// </summary>
		[Persistent]
		private DateTime lastGenerated;

		/// <summary>
		/// InternalOrder property
		/// </summary>
		[Persistent]
		private int internalOrder;

		/// <summary>
		/// Stores the container progress state
		/// Will be null in legacy Projects
		/// Not given a default value here to prevent duplication of logic. This will be taken care in property set
		/// </summary>
		[Persistent]
		private string progressState;

		/// <summary>
		/// ProjectFacets property
		/// </summary>
		private References<ProjectFacet> projectFacets;

		/// <summary>
		/// The cached facet instances
		/// </summary>
		private References<InstanceFacet> cachedInstanceFacets;

		/// <summary>
		/// List of unlocked facet instances
		/// </summary>
		private IList<ProjectFacet> unlockedProjectFacets;

		/// <summary>
		/// List of locked facet instances
		/// </summary>
		private IList<ProjectFacet> lockedProjectFacets;
		#endregion

		#region Abstract Methods
		/// <summary>
		/// Reorders the project facets.
		/// </summary>
		protected abstract void ReorderProjectFacets();

		/// <summary>
		/// Determines whether the specified instance facet is a new candidate for assignment.
		/// </summary>
		/// <param name="instanceFacet">The instance facet.</param>
		/// <returns>True if new candidate for ssignment</returns>
		protected abstract bool IsNewCandidate(InstanceFacet instanceFacet);

		/// <summary>
		/// Creates the default services.
		/// </summary>
		/// <param name="newlyAssignedProjectFacets">The newly assigned project facets.</param>
		protected abstract void CreateDefaultServices(IList<ProjectFacet> newlyAssignedProjectFacets);
		#endregion

		#region Properties

		/// <summary>
		/// Dummy ParentProject needed from DataMember from Serialization point of view
		/// No setter does any operations. 
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This property needs to be DataMember and datamember needs to have a setter. Here we are not setting anything, hence having empty setter.")]
		[Persistent]
		[Trigger(TriggerOrder.BeforeChange, "OnParentProjectChanged")]
		public Project ParentProject
		{
			get
			{
				return parentProject;
			}

			set
			{
				// Only a different value runs the change handler and raises OnModified. The
				// handler runs before the field is replaced, so inside it ParentProject still
				// returns the previous parent.
				if (parentProject != value)
				{
					OnParentProjectChanged("ParentProject", value);
					var oldValue = parentProject;
					parentProject = value;
					// OnModified gets the new value and the old value after the field has been
					// updated.
					OnModified("ParentProject", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the time and date when the container was last generated
		/// </summary>
		[Persistent]
		[DataMember]
		public DateTime LastGenerated
		{
			get
			{
				return lastGenerated;
			}

			set
			{
				// An unchanged timestamp raises no modification, so setting the same time again
				// does not mark the container modified.
				if (lastGenerated != value)
				{
					var oldValue = lastGenerated;
					lastGenerated = value;
					OnModified("LastGenerated", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Determines whether this instance is locked for modification.
		/// </summary>
		/// <returns>True if frame is not locked for modification</returns>
		protected override bool IsLockedForModification()
		{
			// For a container, being locked for modification means holding an exclusive write
			// lock.
			return this.IsWriteLockedExclusively();
		}

		/// <summary>
		/// Handles the event generated when ParentProject property is changed
		/// </summary>
		/// <param name="property">Name of the changed property</param>
		/// <param name="value">New Value</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Suppression is ok")]
		protected void OnParentProjectChanged(string property, Project value)
		{
			// With no parent project there is no facet list to register with, so nothing happens.
			if (ParentProject == null)
			{
				return;
			}

			// Each facet is registered with the parent project under its instance key and its own
			// key. Reading ProjectFacets here may trigger the lazy load from the data provider.
			foreach (var projectFacet in ProjectFacets)
			{
				ParentProject.AddInFacetList(projectFacet.Instance.Key, projectFacet.Key);
			}
		}

		/// <summary>
		/// Gets or sets InternalOrder
		/// </summary>
		/// <value>The internal order.</value>
		[Persistent]
		[DataMember]
		public int InternalOrder
		{
			get
			{
				return internalOrder;
			}

			set
			{
				// Same change-guard pattern as the other persistent properties: equal values raise
				// no OnModified.
				if (internalOrder != value)
				{
					var oldValue = internalOrder;
					internalOrder = value;
					OnModified("InternalOrder", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets or sets the progress state.
		/// </summary>
		/// <value>
		/// The progress state.
		/// </value>
		[Persistent]
		[DataMember]
		public string ProgressState
		{
			get
			{
				return progressState;
			}

			set
			{
				// Strings compare by value. The constructor sets NoAssignment through this setter,
				// so a new container raises a modification for its initial state.
				if (progressState != value)
				{
					var oldValue = progressState;
					progressState = value;
					OnModified("ProgressState", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Gets ProjectFacets
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is ok")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Suppression is ok")]
		[ExposeAsReadOnly]
		[DataMember(Name = "ProjectFacets")]
		[NotifyChange]
		public References<ProjectFacet> ProjectFacets
		{
			get
			{
				// A client's copy (no execution context) has no store to load its facets from.
				if (projectFacets == null && SvcExecutionContext.Current == null)
				{
					// A fresh empty list is returned on every call and never cached. Items added
					// to it are lost, and a later read made with an execution context still loads
					// from the store.
					return new References<ProjectFacet>(new List<long>());
				}

				// The first read with a context queries the facets whose Parent is this container
				// and sorts them by InternalOrder, then caches the result. For example, stored
				// orders 3, 1, 2 come back as 1, 2, 3. The cached References is bound to this
				// container under the name "ProjectFacets", and all later Add/Remove calls act on
				// it.
				return projectFacets ??
				       (projectFacets = new References<ProjectFacet>(SvcExecutionContext.Current.DataProvider.Where<ProjectFacet>(
						"Parent = ?", this).ToList().OrderBy(p => p.InternalOrder).ToList(), this, "ProjectFacets"));
			}

			// The setter ignores the value; the list is always loaded through the getter.
			set
			{
				// deserialized
			}
		}

		/// <summary>
		/// Gets cached application instances
		/// </summary>
		/// <remarks> InstanceFacets object doesn't load any value when deserialzed.
		/// So cached this and it will be loaded when Evict/WriteExternal are called.
		/// The final Consumer Container should evict the properties after assigning this.
		/// Example: 1. Chart filteration 2. Export</remarks>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is ok")]
		[DataMember]
		public References<InstanceFacet> InstanceFacets
		{
			get
			{
				// The cache is built once from ProjectFacets, and facets without an instance facet
				// are left out. After that, this class keeps it in step through
				// AddProjectFacetToContainer and RemoveProjectFacet, and Evict clears it.
				if (cachedInstanceFacets == null)
				{
					cachedInstanceFacets = new References<InstanceFacet>(new List<long>());
					foreach (var projectFacet in ProjectFacets)
					{
						if (projectFacet.InstanceFacet != null)
						{
							cachedInstanceFacets.Add(projectFacet.InstanceFacet);
						}
					}
				}

				return cachedInstanceFacets;
			}

			private set
			{
				this.cachedInstanceFacets = value;
			}
		}

		/// <summary>
		/// Gets the evaluated locked project facets.
		/// </summary>
		/// <value>
		/// The locked project facets.
		/// </value>
		public IList<ProjectFacet> LockedProjectFacets
		{
			get
			{
				// Both lists are filled by a single evaluation, so reading either property first
				// populates both.
				if (lockedProjectFacets == null)
				{
					this.EvaluateLockedProjectFacets();
				}

				return lockedProjectFacets;
			}
		}

		/// <summary>
		/// Gets the evaluated unlocked project facets.
		/// </summary>
		/// <value>
		/// The unlocked project facets.
		/// </value>
		public IList<ProjectFacet> UnlockedProjectFacets
		{
			get
			{
				if (unlockedProjectFacets == null)
				{
					// The same evaluation serves both getters. The lists are not recomputed later
					// when facets are added or removed.
					this.EvaluateLockedProjectFacets();
				}

				return unlockedProjectFacets;
			}
		}
		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Container"/> class.
		/// </summary>
		protected Container()
		{
			// A new project is new modified! Assigns other values
			IsModified = true;
			ProgressState = ContainerProgressState.NoAssignment.ToString();
		}
		#endregion
		#region Operations

		/// <summary>
		/// Evicts the project facets.
		/// </summary>
		public override void Evict()
		{
			// ToList takes a snapshot because RemoveProjectFacet changes ProjectFacets while the
			// loop runs.
			foreach (var projectFacet in ProjectFacets.ToList())
			{
				this.RemoveProjectFacet(projectFacet);
				projectFacet.Evict();
			}

			// Remove all instance facets where The parent of remove project facet is null.
			InstanceFacets.Clear();
			// Base eviction runs after every facet has been detached and the instance cache
			// cleared.
			base.Evict();
			// After eviction, the parent project recomputes its progress from its remaining state.
			this.ParentProject.UpdateProgressState(null);
		}

		/// <summary>
		/// Deletes the specified item.
		/// </summary>
		/// <param name="item">The project facet which determines which instance facet should be removed, it also find the proper project parent.</param>
		public void Delete(ProjectFacet item)
		{
			// The container is locked before the facet is locked for deletion. The facet is
			// detached before its own eviction, and the remaining facets are reordered last.
			this.LockForModification(this.Identifier);
			item.LockForDeletion(item.Identifier);
			this.RemoveProjectFacet(item);
			item.Evict();
			// Reordering is left to the subclass, so the remaining facets get their order from the
			// concrete container type.
			ReorderProjectFacets();
		}

		/// <summary>
		/// Removes the project facet.
		/// </summary>
		/// <param name="item">The project facet which determines which instance facet should be removed, it also find the proper project parent.</param>
		private void RemoveProjectFacet(ProjectFacet item)
		{
			// A facet that is not in the list is ignored entirely. Removal from the instance cache
			// comes before removal from the list, and the project's facet list is only updated
			// when both an instance facet and a parent project exist.
			var index = ProjectFacets.IndexOf(item);
			if (index >= 0)
			{
				InstanceFacets.Remove(item.InstanceFacet);
				ProjectFacets.RemoveAt(index);
				if (item.InstanceFacet != null && ParentProject != null)
				{
					// Deregisters using the same instance-key/facet-key pair that AddInFacetList
					// used.
					ParentProject.RemoveFromFacetList(item.InstanceFacet.Instance.Key, item.InstanceFacet.Key);
				}
			}
		}

		/// <summary>
		/// Adds the project facet.
		/// </summary>
		/// <param name="projectFacet">The project facet.</param>
		private void AddProjectFacet(ProjectFacet projectFacet)
		{
			// This method has to be called only in the case of assignment and generation as process characterstics.
			// and not in the generic move between containers
			AddProjectFacetToContainer(projectFacet);
			if (ParentProject != null)
			{
				// When a parent project exists, the facet must have an instance facet, because its
				// instance key and facet key are read here.
				ParentProject.AddInFacetList(projectFacet.InstanceFacet.Instance.Key, projectFacet.InstanceFacet.Key);
			}
		}

		/// <summary>
		/// Adds the project facet to container.
		/// </summary>
		/// <param name="projectFacet">The project facet.</param>
		private void AddProjectFacetToContainer(ProjectFacet projectFacet)
		{
			// Adding to InstanceFacets before ProjectFacets matters. If the cache is still empty,
			// the getter builds it from the old list first, so the new instance facet is added
			// exactly once.
			var instanceFacet = projectFacet.InstanceFacet;
			InstanceFacets.Add(instanceFacet);
			ProjectFacets.Add(projectFacet);
			// Parent is set again here, because moved facets come through AddProjectFacet without
			// CreateProjectFacet.
			projectFacet.Parent = this;
		}

		/// <summary>
		/// Evaluates the locked project facets.
		/// </summary>
		private void EvaluateLockedProjectFacets()
		{
			// Both lists are replaced before the loop. If evaluation stops early, they are still
			// non-null and hold only what was classified so far.
			unlockedProjectFacets = new List<ProjectFacet>();
			lockedProjectFacets = new List<ProjectFacet>();
			// instanceKey remembers the previous facet's instance. Consecutive facets of the same
			// instance share one lock decision, and isContainCost carries that decision.
			var instanceKey = 0L;
			var isContainCost = false;

			try
			{
				foreach (var projectFacet in ProjectFacets)
				{
					if (projectFacet.InstanceFacet != null)
					{
						// Example: facets A1, A2, B1, where instance A fails a lock. A1 is tested
						// and goes to the locked list, A2 follows A1's result without new lock
						// attempts, and B1 is tested afresh. Only adjacent facets share a result,
						// so the InternalOrder sort determines the grouping.
						if (instanceKey != projectFacet.InstanceKey)
						{
							isContainCost = false;
							// The checks short-circuit in this order: edit lock on the instance or
							// its linked instances, then a view lock attempt on the instance, then
							// a modification lock attempt on the facet. Once one fails, the later
							// locks are not attempted.
							if (IsInstanceLockedForEdit(projectFacet.InstanceFacet.Instance) ||
								!projectFacet.InstanceFacet.Instance.TryLockForViewing(string.Format(CultureInfo.CurrentCulture, "by Project facet '{0}'", projectFacet.Identifier)) ||
								!projectFacet.TryLockForModification("Project facet", false))
							{
								isContainCost = true;
								lockedProjectFacets.Add(projectFacet);
							}
							else
							{
								this.unlockedProjectFacets.Add(projectFacet);
							}
						}
						else
						{
							if (isContainCost)
							{
								lockedProjectFacets.Add(projectFacet);
							}
							else
							{
								unlockedProjectFacets.Add(projectFacet);
							}
						}

						// The key is updated after each facet that has an instance, so the next
						// facet is compared against it.
						instanceKey = projectFacet.InstanceKey;
					}
					else
					{
						// Facets without an instance facet always count as unlocked and leave
						// instanceKey unchanged.
						unlockedProjectFacets.Add(projectFacet);
					}
				}
			}
			catch (FoundationEssentials.Exceptions.EntityNotFoundException)
			{
				// In case this fails for some reason, make sure this doesn't fail so that further execution do work
			}
		}

		/// <summary>
		/// Determines whether [is project facet instance is locked] [the specified instance facet].
		/// </summary>
		/// <param name="instance">The iinstance facet.</param>
		/// <returns>
		/// True if project facet locked
		/// </returns>
		private bool IsInstanceLockedForEdit(Instance instance)
		{
			// The instance counts as locked if its own frame is locked for modification or if any
			// instance linked to it through an interface link is.
			var isLocked = instance.IsFrameLockedForModification();
			if (!isLocked)
			{
				var localInstaneList = new List<Instance>();
				foreach (var interfaceLink in instance.InterfaceLinks)
				{
					// For each link, the end that is not this instance is taken, compared by
					// reference. A link whose destination is this instance contributes its source.
					if (!ReferenceEquals(interfaceLink.DestinationInstance, instance))
					{
						localInstaneList.Add(interfaceLink.DestinationInstance);
					}
					else
					{
						localInstaneList.Add(interfaceLink.SourceInstance);
					}
				}

				// Distinct avoids checking a peer shared by several links more than once. The loop
				// stops at the first locked peer.
				foreach (var instanceLink in localInstaneList.Distinct())
				{
					if (instanceLink.IsFrameLockedForModification())
					{
						isLocked = true;
						break;
					}
				}
			}

			return isLocked;
		}

		/// <summary>
		/// Assigns the specified instance facets to the current container.
		/// </summary>
		/// <param name="instanceFacets">The instance facets.</param>
		/// <param name="record">The transaction record.</param>
		/// <returns>
		/// List of instances what are being Assigned
		/// </returns>
		public IList<Instance> Assign(IList<InstanceFacet> instanceFacets, TransactionRecord record)
		{
			// The record reflects the parent project's flags after the assignment. Skipped and
			// assigned gives complete with warnings, skipped alone gives not complete, assigned
			// alone gives complete, and neither leaves the record unchanged.
			var retVal = this.Assign(instanceFacets);
			if (ParentProject.SkippedAssignment && ParentProject.AssignedInstance)
			{
				record.CompleteWithWarnings = true;
				record.Complete = true;
				return retVal;
			}

			if (ParentProject.SkippedAssignment)
			{
				record.Complete = false;
				return retVal;
			}

			if (ParentProject.AssignedInstance)
			{
				record.CompleteWithWarnings = false;
				record.Complete = true;
			}

			return retVal;
		}

		/// <summary>
		/// Assigns the specified instance facets to the current container.
		/// </summary>
		/// <param name="instanceFacets">The instance facets.</param>
		/// <returns>List of instances what are being Assigned</returns>
		public IList<Instance> Assign(IList<InstanceFacet> instanceFacets)
		{
			// Allow exception here to bubble up
			var newAssignedInstance = new List<Instance>();
			// This list records which instances have already been locked in this call.
			// newAssignedInstance collects the instances that are returned.
			var newAssignedInstances = new List<Instance>();
			var newlyAsssignedProjectFacets = new List<ProjectFacet>();
			var previousInstanceKey = 0L;

			// The container is locked, set to exclusive locked mode and try to upgrade any user lock to exclusive lock
			this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture, "assigning facets"), true);

			// Maps each application instance to the first instance facet assigned for it. Progress
			// is then updated once per instance after all assignments.
			var projectInsMap = new Dictionary<ApplicationInstance, InstanceFacet>();

			// Disabled facets are skipped, and the subclass's IsNewCandidate decides which enabled
			// ones are assigned.
			foreach (var instanceFacet in instanceFacets.Where(i => i.IsEnabled))
			{
				if (this.IsNewCandidate(instanceFacet))
				{
					if (!newAssignedInstances.Contains(instanceFacet.Instance))
					{
						newAssignedInstances.Add(instanceFacet.Instance);
						// Each instance is locked once per call, with false passed where the
						// container lock passed true.
						instanceFacet.Instance.LockForModification(instanceFacet.Instance.Identifier, string.Format(CultureInfo.InvariantCulture, "assigning facets"), false);
					}

					var projectFacet = Assign(instanceFacet);
					// A change of instance is detected only between consecutive facets. For
					// instances A, A, B, A the list gets A, B, A, and Distinct at the return
					// reduces this to A, B.
					if (previousInstanceKey != projectFacet.InstanceKey)
					{
						previousInstanceKey = projectFacet.InstanceKey;
						newAssignedInstance.Add(instanceFacet.Instance);
						// The ContainsKey guard keeps the first facet seen for an instance, even
						// if that instance comes back later in the sequence.
						if (!projectInsMap.ContainsKey(projectFacet.Instance))
						{
							projectInsMap.Add(projectFacet.Instance, instanceFacet);
						}
					}

					newlyAsssignedProjectFacets.Add(projectFacet);

					SendNotification(instanceFacet, "Facet {0} ({1} [{2}]) is assigned");

					// Any successful assignment sets this flag, which the record overload reads
					// afterwards.
					ParentProject.AssignedInstance = true;
				}
			}

			// When assignment is done, create default services previleges for the specific user(s), this will create automatically the default services as project items
			if (newlyAsssignedProjectFacets.Any())
			{
				// Default services are created once for the whole batch, and only when at least
				// one facet was assigned.
				this.CreateDefaultServices(newlyAsssignedProjectFacets);
			}

			foreach (var item in projectInsMap)
			{
				// Each instance updates its progress with the first instance facet assigned for
				// it.
				item.Key.UpdateProgressState(item.Value);
			}

			// Distinct keeps first-occurrence order, so instances are returned in the order they
			// were first assigned.
			return newAssignedInstance.Distinct().ToList();
		}

		/// <summary>
		/// Gets the cannonical path.
		/// </summary>
		/// <value>
		/// The cannonical path.
		/// </value>
		public override string EntityFullPath
		{
			get
			{
				// The path is the parent path, a backslash and the identifier. For example, parent
				// path "P" and identifier "C1" give "P\C1".
				return this.ParentFullPath + @"\" + this.Identifier;
			}
		}

		/// <summary>
		/// Sends the notification.
		/// </summary>
		/// <param name="instanceFacet">The instance facet.</param>
		/// <param name="notificationMessage">The notification message.</param>
		protected void SendNotification(InstanceFacet instanceFacet, string notificationMessage)
		{
			// The notification message fills placeholder 0 with the facet's instance identifier, 1
			// with the instance's identifier and 2 with its template identifier.
			var message = string.Format(CultureInfo.InvariantCulture, notificationMessage, instanceFacet.InstanceIdentifier, instanceFacet.Instance.Identifier, instanceFacet.Instance.Template.Identifier);
			// Every notification sent through here is tagged as an Assign transaction on this
			// container's full path.
			NotificationHelper.SendNotification(TransactionState.Assign.ToString(), EntityFullPath, message, this.EntityType);
		}

		/// <summary>
		/// Assigns the specified instance facet to the current container.
		/// </summary>
		/// <param name="instanceFacet">The instance facet coming from the GUI.</param>
		/// <returns>The assigned project facet</returns>
		public ProjectFacet Assign(InstanceFacet instanceFacet)
		{
			// Create new assignment and add to Template
			var projectFacet = CreateProjectFacet(instanceFacet);
			// Does no locking itself. The bulk Assign locks beforehand, and InternalizeAssignment
			// calls this during import.
			AddProjectFacet(projectFacet);
			return projectFacet;
		}

		/// <summary>
		/// Creates the project facet from the selected instance facet. 
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <param name="instanceFacet">The instance facet coming from the GUI.</param>
		/// <returns>The assigned project facet</returns>
		protected virtual ProjectFacet CreateProjectFacet(InstanceFacet instanceFacet)
		{
			// Subclasses can override this factory. The base version only wraps the instance facet
			// and sets the parent.
			return new ProjectFacet(instanceFacet) { Parent = this };
		}

		/// <summary>
		/// This method must be overridden in the container for validation
		/// </summary>
		/// <returns>If The Container is Valid</returns>
		public virtual bool IsContainerValid()
		{
			return true;
		}

		/// <summary>
		/// Moves the facet of particular container to another container.
		/// </summary>
		/// <param name="movedFacets">The moved facets.</param>
		/// <param name="container">The container.</param>
		/// <returns>Transaction status</returns>
		public TransactionRecord MoveFacetToTargetContainer(List<ProjectFacet> movedFacets, Container container)
		{
			TransactionRecord transactionRecord = null;
			// Both the source and the target container are locked exclusively before any facet is
			// moved.
			this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture, "Facet Movement"), true);
			var entityName = movedFacets.Count > 1 ? "Multiple Entities" : "Facet";
			container.LockForModification(container.Identifier, string.Format(CultureInfo.InvariantCulture, "Facet Movement"), true);
			var countFails = 0;
			// The record is disposed when the block ends, and that same instance is returned to
			// the caller.
			using (var record = new TransactionRecord(TransactionState.Move.ToString(), entityName, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Facet", TransactionState.Move.ToString()), container.EntityType))
			{
				foreach (var projectFacet in movedFacets)
				{
					// Each facet is locked before its move is checked, and it stays locked even
					// when the move fails.
					projectFacet.LockForModification(projectFacet.Identifier);
					var status = false;
					var source = projectFacet;
					var sourceParent = source.Parent;

					// Check if the facet can be moved
					if (!container.CheckForFacetBeforeMove(source))
					{
						countFails++;
						continue;
					}

					// Assigned or OutOfDate facets that are Generated or Inconsistent become
					// Assigned and Moved. They remember their prior generation state and the key
					// of the container they came from.
					if ((projectFacet.AssignmentState == AssignmentState.Assigned &&
					     (projectFacet.GenerationState == GenerationState.Inconsistent || projectFacet.GenerationState == GenerationState.Generated))
					    || (projectFacet.AssignmentState == AssignmentState.OutOfDate &&
					        (projectFacet.GenerationState == GenerationState.Inconsistent || projectFacet.GenerationState == GenerationState.Generated)))
					{
						RemoveProjectFacet(source);

						// Modify state of assign/r-assign if a user moves a project facet
						projectFacet.AssignmentState = AssignmentState.Assigned;
						projectFacet.LastGenerationState = projectFacet.GenerationState;
						projectFacet.GenerationState = GenerationState.Moved;
						// PreviousContainerId stores the source container's key taken before the
						// facet is detached.
						projectFacet.PreviousContainerId = sourceParent.Key;

						status = true;
						var notificationMessage = string.Format(CultureInfo.InvariantCulture, "ProjectFacet {0} is moved from {1} to {2}", source.Identifier, sourceParent.Identifier, container.Identifier);
						NotificationHelper.SendNotification(TransactionState.Move.ToString(), EntityFullPath, notificationMessage, container.EntityType);
					}
					else if (projectFacet.AssignmentState == AssignmentState.Assigned && projectFacet.GenerationState == GenerationState.NonGenerated)
					{
						RemoveProjectFacet(source);
						status = true;
						var notificationMessage = string.Format(CultureInfo.InvariantCulture, "ProjectFacet {0} is moved from {1} to {2}", source.Identifier, sourceParent.Identifier, container.Identifier);
						NotificationHelper.SendNotification(TransactionState.Move.ToString(), EntityFullPath, notificationMessage, container.EntityType);
					}
					else if (projectFacet.AssignmentState == AssignmentState.OutOfDate || projectFacet.AssignmentState == AssignmentState.Assigned)
					{
						// A facet already in Moved state can move again, and its assignment and
						// generation states are not touched.
						if (projectFacet.GenerationState == GenerationState.Moved)
						{
							RemoveProjectFacet(source);

							if (projectFacet.PreviousContainerId != container.Key && projectFacet.GenerationState != GenerationState.Moved)
							{
								projectFacet.PreviousContainerId = this.Key;
							}

							status = true;

							var notificationMessage = string.Format(CultureInfo.InvariantCulture, "ProjectFacet {0} is moved from {1} to {2}", source.Identifier, sourceParent.Identifier, container.Identifier);
							NotificationHelper.SendNotification(TransactionState.Move.ToString(), EntityFullPath, notificationMessage, container.EntityType);
						}
					}

					// AddProjectFacet on the target sets the facet's Parent and registers it with
					// the target's parent project. Facets in states no branch accepts, such as
					// Deleted or Unassigned, count as failures.
					if (status)
					{
						container.AddProjectFacet(source);
					}
					else
					{
						countFails++;
					}
				}

				// Reordering and progress updates run once after the loop, for the target and then
				// the source.
				container.ReorderProjectFacets();
				container.UpdateProgressState(null);

				// Refresh the entities to get the updated values.
				UpdateProgressState(null);
				ReorderProjectFacets();

				// Example with three facets: no failures sets Complete, one failure sets
				// CompleteWithWarnings, and three failures sets Complete to false.
				if (countFails == 0)
				{
					record.Complete = true;
				}
				else if (countFails == movedFacets.Count)
				{
					record.Complete = false;
				}
				else
				{
					record.CompleteWithWarnings = true;
				}

				transactionRecord = record;
			}

			return transactionRecord;
		}

		/// <summary>
		/// Checks for facet before move.
		/// </summary>
		/// <param name="sourceinstanceFacet">The sourceinstance facet.</param>
		/// <returns>whether Project facets is valid to Move</returns>
		public virtual bool CheckForFacetBeforeMove(ProjectFacet sourceinstanceFacet)
		{
			// By default the facet can be moved. Individual container should implement this, if it is something specific.
			return true;
		}

		/// <summary>
		/// Updates the progress state.
		/// </summary>
		/// <param name="item">The item.</param>
		public virtual void UpdateProgressState(object item = null)
		{
			// When the container progress check asks to skip eventing (the analyze-error case),
			// the parent project is not updated.
			if (UpdateContainerProgressState(item))
			{
				return;
			}

			// Because, IProgressable is an operation shared across all Project Items
			// Container will be Overriden 2nd time, by Specific type of Containers
			if (item != this)
			{
				ParentProject.UpdateProgressState(null);
			}
		}

		/// <summary>
		/// Clears the assocaiated container.
		/// </summary>
		public virtual void ClearAssocaiatedContainer()
		{
		}

		/// <summary>
		/// Updates the progress state for container during assign.
		/// </summary>
		/// <param name="item">The item that should be passed when called.</param>
		public void UpdateProgressStateDuringAssign(object item)
		{
			// Because, IProgressable is an operation shared across all Project Items
			// Container will be Overriden 2nd time, by Specific type of Containers
			if (UpdateContainerProgressState(item))
			{
				return;
			}

			if (item != this)
			{
				// The container's state is compared with the project enum's PendingAssignment
				// text. For any other value, the parent project is set to ContainerNotGenerated
				// and an update message is published.
				if (ProgressState != ProjectProgressState.PendingAssignment.ToString())
				{
					ParentProject.ProgressState = ProjectProgressState.ContainerNotGenerated.ToString();
					SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this, new UpdateProjectStateInformation { Entity = item });
				}
			}
		}
		
		/// <summary>
		/// Updates the container progress state.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <returns>if the eventing should be skipped when called.</returns>
		public bool UpdateContainerProgressState(object item)
		{
			var skipEventing = false;
			// The checks are taken in order of precedence. No facets gives NoAssignment, and the
			// analyze-error text gives GeneratedWithError with eventing skipped. Any NonGenerated
			// facet gives AtleastOneNotGenerated, and any Deleted/OutOfDate/Unassigned assignment
			// or Moved/Inconsistent generation gives AtleastOneOutOfDate. Then InvalidByChildren
			// gives GeneratedWithError, and otherwise the result is AllGenerated.
			if (!ProjectFacets.Any())
			{
				ProgressState = ContainerProgressState.NoAssignment.ToString();
			}
			else if (item != null && item.Equals("Completed with analyze errors"))
			{
				ProgressState = ContainerProgressState.GeneratedWithError.ToString();
				skipEventing = true;
			}
			else if (this.CheckForNonGeneratedFacets())
			{
				ProgressState = ContainerProgressState.AtleastOneNotGenerated.ToString();
			}
			else if (this.CheckForAssignedFacets() || this.CheckForGeneratedFacets())
			{
				ProgressState = ContainerProgressState.AtleastOneOutOfDate.ToString();
			}
			else if (ValidityStatus == ValidityStatusType.InvalidByChildren)
			{
				ProgressState = ContainerProgressState.GeneratedWithError.ToString();
			}
			else
			{
				ProgressState = ContainerProgressState.AllGenerated.ToString();
			}

			return skipEventing;
		}

		/// <summary>
		/// Checks the Generated state for project facets.
		/// </summary>
		/// <remarks>
		/// if (GenerationState for any projectFacet = "Inconsistent" or "Moved")
		/// return true;
		/// else
		/// return false;
		/// </remarks>
		/// <returns>Boolean value</returns>
		private bool CheckForGeneratedFacets()
		{
			// Used together with the assignment check to detect out-of-date containers.
			return ProjectFacets.Any(p => p.GenerationState == GenerationState.Moved || p.GenerationState == GenerationState.Inconsistent);
		}

		/// <summary>
		/// Checks the Assignment State for project facets.
		/// </summary>
		/// <remarks>
		/// if (AssignmentState for any projectFacet = "Deleted" or "OutOfDate" or "Unassigned")
		/// return true;
		/// else
		/// return false;
		/// </remarks>
		/// <returns>Boolean value</returns>
		private bool CheckForAssignedFacets()
		{
			return ProjectFacets.Any(p => p.AssignmentState == AssignmentState.Deleted || p.AssignmentState == AssignmentState.OutOfDate || p.AssignmentState == AssignmentState.Unassigned);
		}

		/// <summary>
		/// Checks the Generation State for project facets.
		/// </summary>
		///<remarks>
		/// if (GenerationState for any projectFacet = "NonGenerated")
		/// return true;
		/// else
		/// return false;
		/// </remarks>
		/// <returns>Boolean value</returns>
		private bool CheckForNonGeneratedFacets()
		{
			// This is the highest-ranked facet check in UpdateContainerProgressState.
			return ProjectFacets.Any(p => p.GenerationState == GenerationState.NonGenerated);
		}

		/// <summary>
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <param name="isOnlyGenerate">if set to <c>true</c> [is only generate].</param>
		/// <returns>Result of Generation</returns>
		public virtual GenerationResult Generate(bool isOnlyGenerate = true)
		{
			// The base version generates nothing and returns an empty result.
			return new GenerationResult();
		}

		/// <summary>
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <param name="cannotReason">The cannot reason.</param>
		/// <returns>if the containers can be generated</returns>
		public virtual bool CanGenerate(out string cannotReason)
		{
			// The base version always allows generation and gives an empty reason.
			cannotReason = string.Empty;
			return true;
		}

		/// <summary>
		/// Propagates the auto assignment to parent.
		/// </summary>
		/// <param name="IsAutoAssignment">if set to <c>true</c> [is auto assignment].</param>
		public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
		{
		}

		/// <summary>
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <returns>The result of regeneration</returns>
		public virtual GenerationResult Regenerate()
		{
			// The base version regenerates nothing and returns an empty result.
			return new GenerationResult();
		}

		/// <summary>
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <param name="regenerateInformation">The regenerate information.</param>
		/// <returns>if the containers can be regenerated</returns>
		public virtual bool CanRegenerate(out string regenerateInformation)
		{
			regenerateInformation = string.Empty;
			return true;
		}

		/// <summary>
		/// This method must be overridden in all subclasses.
		/// </summary>
		/// <param name="args">The update argument</param>
		/// <param name="reasonNotUpdate">The reason not update.</param>
		/// <returns>if the containers can be updated</returns>
		public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
		{
			// The base version accepts every update with an empty reason.
			reasonNotUpdate = string.Empty;
			return true;
		}

		/// <summary>
		/// Update method to modify the container's properties.
		/// </summary>
		/// <param name="args">The update argument</param>
		public virtual void Update(UpdateArgs args)
		{
			// The parent project is locked before the container, and the container lock is
			// exclusive.
			ParentProject.LockForModification(ParentProject.Identifier);

			// The container is locked, set to exclusive locked mode and try to upgrade any user lock to exclusive lock
			this.LockForModification(this.Identifier, string.Format(CultureInfo.InvariantCulture, "editing the properties"), true);

			// The new value is converted to text and trimmed. A null NewValue throws at ToString.
			var item = args.NewValue.ToString().Trim();

			var message = new ActionData
			{
				NewValue = item,
				Entity = this.EntityFullPath,
				EntityType = this.EntityType
			};

			// The identifier is captured before the switch, so the notification names the
			// container by its old identifier even after a rename.
			var identifier = Identifier;
			switch (args.Expression)
			{
				case "Description":
					message.OldValue = Description;
					message.Attribute = "Description";
					Description = item;
					IsModified = true;
					break;
				case "Identifier":
					message.OldValue = Identifier;
					message.Attribute = "Identifier";
					Identifier = item;
					IsModified = true;
					break;
				default:
					// Any expression other than Description or Identifier throws, after the locks
					// have already been taken.
					throw new NotImplementedException();
			}

			// Update status of ProjectFacet
			UpdateProgressState(null);
			NotificationHelper.SendPropertyChangeNotificationWithAttribute(message, identifier);
		}

		/// <summary>
		/// Called when [identifier changing].
		/// </summary>
		/// <param name="propName">Name of the property.</param>
		/// <param name="value">The value.</param>
		protected override void OnIdentifierChanging(string propName, string value)
		{
			// Only Identifier changes are validated here. Other properties return without calling
			// the base handler.
			if (propName == "Identifier")
			{
				// Validation applies only when an identifier already exists, so the first
				// assignment of an identifier skips these checks.
				if (!string.IsNullOrEmpty(Identifier))
				{
					// The special-character check runs before the emptiness check. Each rejection
					// sends an Update notification and then throws IdentifierNotValidException.
					if (value.ContainsSpecialCharacter(true))
					{
						NotificationHelper.SendNotification(TransactionState.Update.ToString(), value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, "Special characters except '_' are not allowed."));
						throw new IdentifierNotValidException(this, "Special characters except '_' are not allowed.");
					}

					if (string.IsNullOrEmpty(value))
					{
						const string Message = "Identifier cannot be empty.";
						NotificationHelper.SendNotification(TransactionState.Update.ToString(), value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, Message));
						throw new IdentifierNotValidException(this, Message);
					}
				}
			}
			else
			{
				return;
			}

			base.OnIdentifierChanging(propName, value);
		}

		/// <summary>
		/// Must be called in the inheriting (overriding) method in order to externalize the inherited values.
		/// </summary>
		/// <param name="writer">The target of the externalization. The writer helps to serialize data into the appropriate format.</param>
		public override void Write(IWriter writer)
		{
			// The base values are written first. The keys Project, Modified, InternalOrder and
			// Assignments must match the ones Read uses.
			base.Write(writer);
			// The parent project is written and read with the ItemSpecs.NoContent option on both
			// sides.
			writer.Write("Project", ParentProject, new OptionCollection { ItemSpecs.NoContent });
			writer.Write("Modified", IsModified);
			writer.Write("InternalOrder", InternalOrder);
			// Every facet is written through the virtual ExternalizeAssignment, including Deleted
			// and Moved ones, which Read later skips.
			writer.Write("Assignments", ProjectFacets.Select(ExternalizeAssignment).ToList());
		}

		/// <summary>
		/// Externalizes the assignment.
		/// </summary>
		/// <param name="assignment">The assignment.</param>
		/// <returns>A compact representation of the project facet.</returns>
		protected virtual XAssignment ExternalizeAssignment(ProjectFacet assignment)
		{
			// A facet without an instance facet gets a null path, which InternalizeAssignment
			// reads as "take the instance's first facet". The template version text is parsed by
			// the Version constructor, which throws on a malformed string.
			return new XAssignment
			{
				ProjectFacet = assignment,
				InstanceFacet = assignment.InstanceFacet != null ? assignment.InstanceFacet.FullPath : null,
				InstanceIdentifier = assignment.InstanceIdentifier,
				TemplateIdentifier = assignment.TemplateIdentifier,
				TemplateVersion = new Version(assignment.TemplateVersion),
				GenerationResult = assignment.GenerationResult
			};
		}

		/// <summary>
		/// Assignments
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
		public IList<XAssignment> Assignments { get; set; }

		/// <summary>
		/// Must be called in the inheriting (overriding) method in order to internalize the inherited values.
		/// The corresponding write must be called first to make sure that the inherited content is read from the reader.
		/// </summary>
		/// <param name="reader">The source of the internalization. The reader helps to deserialize data from the appropriate format.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Suppression is OK")]
		public override void Read(IReader reader)
		{
			base.Read(reader);
			ParentProject = reader.Read<Project>("Project", new OptionCollection { ItemSpecs.NoContent });
			IsModified = reader.Read<bool>("Modified");
			InternalOrder = reader.Read<int>("InternalOrder");
			// A missing Assignments entry becomes an empty list, so the loop simply does nothing.
			Assignments = reader.Read<IList<XAssignment>>("Assignments") ?? new List<XAssignment>();
			foreach (var assignment in Assignments)
			{
				try
				{
					// Deleted and Moved assignments are not recreated on import.
					if (assignment.AssignmentState == AssignmentState.Deleted || assignment.GenerationState == GenerationState.Moved)
					{
						continue;
					}

					InternalizeAssignment(assignment);
				}
				catch (Exception exception)
				{
					var errorMessag = string.Format(CultureInfo.InvariantCulture, "Assigment: {0} v{1}", assignment.InstanceFacetIdentifier, assignment.InstanceFacet);
					SvcExecutionContext.Current.ServiceHub.Logger.ErrorException(errorMessag, exception);
				}
			}
		}

		/// <summary>
		/// Internalizes the assignment.
		/// </summary>
		/// <param name="assignment">The assignment.</param>
		/// <returns>Returns a project facet built from the compact representation of an XAssignment</returns>
		protected virtual ProjectFacet InternalizeAssignment(XAssignment assignment)
		{
			// The application instance is found by template identifier and instance identifier,
			// and it is view-locked within the import transaction.
			var instance = SvcExecutionContext.Current.DataProvider.First<ApplicationInstance>(
				"TemplateIdentifier = ? AND  Identifier = ?", assignment.InstanceTemplateIdentifier, assignment.InstanceIdentifier);
			// The view lock is held within the surrounding transaction scope while the instance's
			// facets are read.
			instance.LockForViewingWithinTransactionScope(instance.Identifier, "Import");

			// Get the facet with the given path and version, if path is null, take the first one in place
			var instanceFacet = assignment.InstanceFacet != null
				    ? instance.Facets.First(f => f.FullPath == assignment.InstanceFacet && f.IsEnabled)
				    : instance.Facets.First();

			SvcExecutionContext.Current.ServiceHub.Logger.Trace("Processed: {0} v{1}", instanceFacet.Identifier, instanceFacet.TemplateIdentifier);

			// The facet is reassigned through the normal path, its progress is updated, and it is
			// marked generated unless the record says NonGenerated. The stored states are then
			// written over the facet's states, so the imported values win.
			var projectFacet = Assign(instanceFacet);
			projectFacet.ProgressableItem.UpdateProgressState(instanceFacet);
			if (assignment.GenerationState != GenerationState.NonGenerated)
			{
				projectFacet.MarkAsGenerated(false, true);
			}

			projectFacet.GenerationResult = assignment.GenerationResult;
			projectFacet.AssignmentState = assignment.AssignmentState;
			projectFacet.GenerationState = assignment.GenerationState;

			return projectFacet;
		}

		/// <summary>
		/// Updates the facets.
		/// </summary>
		/// <param name="facets">The facets.</param>
		public void UpdateFacets(List<ProjectFacet> facets)
		{
			// The list contents are replaced in place. The InstanceFacets cache and the
			// locked/unlocked lists are not rebuilt.
			ProjectFacets.Clear();
			ProjectFacets.AddRange(facets);
		}
		#endregion

		/// <summary>
		/// Checks for auto assignment.
		/// </summary>
		/// <returns>Whether the current class' Container is AutoAssigned</returns>
		public virtual bool CheckForAutoAssignment()
		{
			// The base container never reports automatic assignment.
			return false;
		}

		/// <summary>
		/// Locks the parents for assignment.
		/// </summary>
		public virtual void LockParentsForAssignment()
		{
		}

		/// <summary>
		/// Gets the notification entity.
		/// </summary>
		/// <value>
		/// The notification entity.
		/// </value>
		public override string NotificationEntity
		{
			// Notifications identify the container by its entity type and display it by its
			// identifier.
			get { return this.EntityType; }
		}

		/// <summary>
		/// Gets the notification entity display name.
		/// </summary>
		/// <value>
		/// The notification entity display name.
		/// </value>
		public override string NotificationEntityDisplayName
		{
			get { return Identifier; }
		}

		/// <summary>
		/// Applies the instance lock on delete.
		/// </summary>
		public void ApplyInstanceLockOnDelete()
		{
			// Every facet's instance is locked for modification, and facets without an instance
			// are skipped.
			foreach (var projectFacet in this.ProjectFacets)
			{
				if (projectFacet.Instance != null)
				{
					projectFacet.Instance.LockForModification(projectFacet.Instance.Identifier);
				}
			}
		}

		/// <summary>
		/// Assigns the instances.
		/// </summary>
		/// <param name="instances">The instances.</param>
		public virtual void AssignInstanceAndGenerate(IList<ApplicationInstance> instances)
		{
		}

		/// <summary>
		/// Determines whether this instance has invalid facets.
		/// </summary>
		/// <returns>if the Container has Invalid faccets</returns>
		public virtual bool HasInvalidFacets()
		{
			// The base container reports no invalid facets.
			return false;
		}

		/// <summary>
		/// Canses the lock container content.
		/// </summary>
		/// <returns>whether the container can be locked</returns>
		public virtual bool CanLockContainerContent()
		{
			// The base container never allows locking its content.
			return false;
		}
	}
}
