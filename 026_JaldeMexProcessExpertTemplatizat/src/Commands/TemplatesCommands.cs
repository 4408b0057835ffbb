/*
 * Commands and queries for templates, bindings and catalogs, each a serializable command built on
 * the command framework's base classes. Most pass their data members straight to Root, Domain, or
 * the aggregate cast to BaseTemplate, Template or Composite. Undo and Redo drive the undo/redo
 * service of the current database for the calling client. Catalog import is split in two:
 * ImportVerifier turns catalog validation errors into a fault, and ImportSynchronize returns the
 * synchronized catalog together with the domain XML. CODE_ANALYSIS is defined because
 * SuppressMessage attributes, like those on Undo and Redo, are kept only when that symbol is
 * defined.
 */
#define CODE_ANALYSIS

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
    using JaldeMex.ProcessExpert.Templatization.Resources;
    using JaldeMex.ProcessExpert.Templatization.Transient;
    using JaldeMex.ProcessExpert.Templatization.Wizard;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using Core;

    using Resources;

    using Transient;

    using Wizard;

    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Undo : Command
    {
        #region Command Members

        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public override void Handle()
        {
            // Looks up the undo/redo service for the database of the current invocation and passes
            // the caller id. The null-conditional call makes this do nothing when that database
            // has no service.
            SvcExecutionContext.Current.ServiceHub.UndoRedoServiceProvider.Get(SvcExecutionContext.Current.Info.InvocationInfo.Database)
                ?.Undo(SvcExecutionContext.Current.Info.InvocationInfo.CallerId);
        }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Answers true to the base class's question about locking the aggregate for this command.
        /// </summary>
        protected override bool CanLockAggregate()
        {
            return true;
        }
        #endregion Command Members
    }

    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Redo : Command
    {
        #region Command Members

        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public override void Handle()
        {
            // Mirrors Undo: same service lookup, same caller id, and nothing happens when no
            // service exists for the database.
            SvcExecutionContext.Current.ServiceHub.UndoRedoServiceProvider.Get(SvcExecutionContext.Current.Info.InvocationInfo.Database)
                ?.Redo(SvcExecutionContext.Current.Info.InvocationInfo.CallerId);
        }

        public override bool CanExecute()
        {
            return true;
        }

        protected override bool CanLockAggregate()
        {
            return true;
        }
        #endregion Command Members
    }

    /// <summary>
    /// Creates one template of the named Type under the Group items among Targets; OfType drops any
    /// target that is not a Group.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateTemplateTargets : MultitargetCommand<BaseTemplate>
    {
        protected override Core.TransientNotification Notification
        {
            get
            {
                // The notification is built against Root.Instance with the type that Registry
                // resolves from the Type string.
                return new CreateNotification(Root.Instance, Registry.GetType(this.Type));
            }
        }

        [DataMember]
        public string Identifier { get; set; }

        [DataMember]
        public string Type { get; set; }

        public override BaseTemplate Handle()
        {
            return Root.CreateTemplate(this.Targets.OfType<Group>().ToList(), this.Type, this.Identifier);
        }
    }

    /// <summary>
    /// Sets the exploded flag of Element inside the Complex target, through the Composite
    /// aggregate, and returns CommandExpectedObjects' default result.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class SwitchIsExploded : CommandExpectedObjects
    {
        [DataMember]
        public Element Element { get; set; }

        [DataMember]
        public bool NewValue { get; set; }

        protected override void Handle()
        {
            ((Composite)this.Aggregate).UpdateElementComplexIsExploded(this.Element, (Complex)this.Target, this.NewValue);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class GetTemplateComposition : QueryInfo
    {
        [DataMember]
        public FacetCommonParameter CommonParameter { get; set; }

        [DataMember]
        public IList<FacetCreationParameter> Parameters { get; set; }

        public override Result Execute()
        {
            // A non-empty composition sets both Result and IsSuccess. An empty one returns this
            // object with neither assigned.
            var result = new ResultObject<List<TemplateCompositionItem>>();
            var composition = Root.GetTemplateComposition(this.CommonParameter, this.Parameters);

            if (composition.Any())
            {
                result.Result = composition;
                result.IsSuccess = true;
            }

            return result;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateTemplateFromWizard : UserCommand
    {
        [DataMember]
        public FacetCommonParameter CommonParameter { get; set; }

        [DataMember]
        public IList<FacetCreationParameter> Parameters { get; set; }

        /// <summary>
        /// Announces the creation and builds the template from the wizard parameters. It then
        /// removes the session's active template and returns the first Reference whose Target is
        /// the new template.
        /// </summary>
        public override Result Execute()
        {
            try
            {
                var result = new ResultObject<Reference>();
                // The text comes from the CreateTemplateFromWizard resource, filled with the
                // template identifier and version as formatted by Helper.
                var message = string.Format(CultureInfo.InvariantCulture, Resources.CreateTemplateFromWizard, Helper.Format(this.CommonParameter.TemplateIdentifier, this.CommonParameter.TemplateVersion.ToString()));
                Core.NotificationHelper.SendNotification("Create", Helper.Format(this.CommonParameter.Folder), message);
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                var template = Root.CreateTemplate(this.CommonParameter, this.Parameters);
                // Runs only after CreateTemplate returned, so a failed creation never reaches this
                // removal for the session.
                Domain.RemoveActiveTemplateOnCancelOrSave(SvcExecutionContext.Current.Info.Session.SessionId, true);
                SvcExecutionContext.Current.AuditProvider.Progress("Completed");

                // Positional query on Reference.Target. A null or empty answer gives a null
                // Result, while IsSuccess is still true.
                var references = SvcExecutionContext.Current.DataProvider.Where<Reference>("Target = ?", template);
                result.Result = references != null ? references.FirstOrDefault() : null;
                result.IsSuccess = true;
                return result;
            }
            catch (Exception)
            {
                // Any failure is marked in the audit progress and rethrown with throw; so the
                // caller still sees the original exception and stack.
                SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                throw;
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// Typed layer over MultitargetCommand: subclasses override Handle, and ExecuteResult wraps its
    /// value in a successful ResultObject&lt;T&gt;. The default Handle returns null, because T is a
    /// class, and that still reports success.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public abstract class MultitargetCommand<T> : MultitargetCommand where T : class
    {
        protected override Result ExecuteResult()
        {
            return new ResultObject<T> { Result = this.Handle(), IsSuccess = true };
        }

        public virtual T Handle()
        {
            return default(T);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class SaveDuplicateTemplate : Command
    {
        protected override Core.TransientNotification Notification
        {
            get
            {
                // Notification path is the target template formatted by Helper, so the target must
                // be a BaseTemplate.
                return new Core.TransientNotification("Duplicate", Helper.Format((BaseTemplate)this.Target), "Duplicate Template", "Template");
            }
        }

        [DataMember]
        public XElement Catalog { get; set; }

        [DataMember]
        public List<JaldeMex.ProcessExpert.Data.Entity> Locations { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Handle()
        {
            // Hands the target template, the catalog XML and the location list to the domain
            // unchanged.
            Domain.SaveDuplicateTemplate((BaseTemplate)this.Target, this.Catalog, this.Locations);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBinding : Command
    {
        [DataMember]
        public Binding Binding { get; set; }

        [DataMember]
        public List<IBindable> Destination { get; set; }

        [DataMember]
        public List<IBindable> Source { get; set; }

        /// <summary>
        /// Moves one end of Binding to the first item of Destination or Source. Each further item
        /// gets a new binding of the same type on the aggregate template, paired with the binding's
        /// other end. Example: Destination [A, B] sets Binding.Destination to A and creates a
        /// binding from Binding.Source to B.
        /// </summary>
        public override void Handle()
        {
            var targetBindingSet = new List<Binding>();

            if (this.Destination != null && this.Destination.Count > 0)
            {
                var newSource = this.Destination.First();

                if (newSource != this.Binding.Destination)
                {
                    this.Binding.Destination = newSource;
                }

                foreach (var target in this.Destination)
                {
                    // Items equal to the updated destination, meaning the first one or a repeat of
                    // it, are skipped, so no new binding duplicates the original one.
                    if (target != this.Binding.Destination)
                    {
                        targetBindingSet.Add(((BaseTemplate)this.Aggregate).CreateBinding(this.Binding.Source, target, this.Binding.BindingType));
                    }
                }
            }

            // Runs after the Destination block, so bindings created here pair with the destination
            // already updated above.
            if (this.Source != null && this.Source.Count > 0)
            {
                var newDestination = this.Source.First();

                if (newDestination != this.Binding.Source)
                {
                    this.Binding.Source = newDestination;
                }

                foreach (var target in this.Source)
                {
                    if (target != this.Binding.Source)
                    {
                        targetBindingSet.Add(((BaseTemplate)this.Aggregate).CreateBinding(target, this.Binding.Destination, this.Binding.BindingType));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializable description of one binding to create, consumed by CreateBindings.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateBindingArgs
    {
        [DataMember]
        public IBindable Source { get; set; }

        [DataMember]
        public IBindable Destination { get; set; }

        [DataMember]
        public BindingType BindingType { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateBindings : Command<List<Binding>>
    {
        [DataMember]
        public List<CreateBindingArgs> Bindings { get; set; }

        /// <summary>
        /// Creates bindings in list order on the aggregate template and returns them in that order.
        /// Bindings must be non-null; an empty list returns an empty list.
        /// </summary>
        public override List<Binding> Handle()
        {
            var createdBindings = new List<Binding>();

            foreach (var binding in this.Bindings)
            {
                createdBindings.Add(((BaseTemplate)this.Aggregate).CreateBinding(binding.Source, binding.Destination, binding.BindingType));
            }

            return createdBindings;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class DeleteBindings : Command
    {
        [DataMember]
        public List<Binding> TargetList { get; set; }

        public override bool CanExecute()
        {
            // An empty TargetList can always execute; otherwise every binding must pass the
            // aggregate's CanDeleteBinding check.
            return !this.TargetList.Any() || this.TargetList.All(x => ((BaseTemplate)this.Aggregate).CanDeleteBinding(x));
        }

        public override void Handle()
        {
            foreach (var binding in this.TargetList)
            {
                // Null entries are passed over instead of being handed to DeleteBinding.
                if (binding != null)
                {
                    ((BaseTemplate)this.Aggregate).DeleteBinding(binding);
                }
            }
        }
    }

    /// <summary>
    /// Verifies the catalog to be imported
    /// </summary>
    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ImportVerifier : Command<ServerInternalFault>
    {
        /// <summary>
        /// Gets or sets an XML catalog tree with all the templatizations wanted to verify to be imported.
        /// </summary>
        [DataMember]
        public XElement Catalog { get; set; }

        /// <summary>
        /// Handles ImportVerifier and returns ServerInternalFault with verification result
        /// </summary>
        /// <returns>The verification fault, or null if the catalog is valid</returns>
        public override ServerInternalFault Handle()
        {
            try
            {
                // Only CatalogValidationException becomes a fault; any other exception propagates
                // to the caller.
                JaldeMex.ProcessExpert.Templatization.Domain.VerifyCatalog(this.Catalog);
            }
            catch (CatalogValidationException exception)
            {
                return exception.GenerateFault();
            }

            // Null means the catalog passed verification.
            return null;
        }
    }

    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ImportSynchronize : Command<List<XElement>>
    {
        /// <summary>
        /// Gets or sets an XML catalog tree with all the templatizations wanted to be imported.
        /// </summary>
        [DataMember]
        public XElement Catalog { get; set; }

        /// <summary>
        /// Handles ImportSynchronize and returns the synchronized catalog and the domain xml
        /// </summary>
        /// <returns>Synchronized catalog xml and domain xml</returns>
        public override List<XElement> Handle()
        {
            // Order is fixed: index 0 is the synchronized catalog and index 1 is the domain XML,
            // so the result is read by position.
            return new List<XElement>()
                   {
                        Domain.SynchronizeCatalog(this.Catalog),
                        XCatalog.GetXDomain()
                   };
        }
    }

    /// <summary>
    /// Base for commands that produce catalog attributes for BaseTemplate; Handle returns null
    /// unless a subclass overrides it.
    /// </summary>
    public abstract class CatalogHandlerAttributes : Command<IEnumerable<XAttribute>>
    {
        public override IEnumerable<XAttribute> Handle()
        {
            return null;
        }

        public BaseTemplate BaseTemplate { get; set; }
    }

    /// <summary>
    /// Base for catalog verification commands; Handle does nothing unless a subclass overrides it.
    /// </summary>
    public abstract class CatalogHandlerVerification : Command
    {
        public XElement Catalog { get; set; }
        
        public override void Handle()
        {
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Purge : Command<string>
    {
        /// <summary>
        /// Gets or sets an XML catalog tree with all the projects to be purged.
        /// </summary>
        [DataMember]
        public XElement Catalog { get; set; }

        protected override Core.TransientNotification Notification
        {
            get
            {
                // Formats the Group target, or Root.Instance when there is no target, for the
                // notification path.
                return new Core.TransientNotification("Purge", Helper.Format(this.Target != null ? (Group)this.Target : Root.Instance), "Purge");
            }
        }

        /// <summary>
        /// Reports this command to the framework as a long operation.
        /// </summary>
        protected override bool LongOperation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Handles Purge and returns the result of the purge
        /// </summary>
        /// <returns>The result of the purge.</returns>
        public override string Handle()
        {
            return Domain.Purge(this.Catalog);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBaseTemplateIdentifier : Command
    {
        protected override Core.TransientNotification Notification
        {
            get
            {
                return new Core.TransientNotification("Update", Helper.Format((BaseTemplate)this.Target), "Update");
            }
        }

        [DataMember]
        public string Identifier { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Handle()
        {
            // The rename is done by Root on the target, which must be a BaseTemplate.
            Root.UpdateBaseTemplateIdentifier((BaseTemplate)this.Target, this.Identifier);
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBindingType : Command
    {
        [DataMember]
        public Binding Binding { get; set; }

        [DataMember]
        public BindingType BindingType { get; set; }

        public override void Handle()
        {
            // Changes the type in place on the given binding instance; no binding is recreated.
            this.Binding.BindingType = this.BindingType;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateFolderTemplates : Command<UpdateFolderTemplatesResult>
    {
        [DataMember]
        public XElement Catalog { get; set; }

        public override bool CanExecute()
        {
            return true;
        }
        [DataMember]
        public bool isAutoDeferred { get; set; }
        public override UpdateFolderTemplatesResult Handle()
        {
            // The Group target, the catalog and isAutoDeferred go to the domain unchanged, and its
            // result is returned as is.
            return Domain.UpdateFolderTemplates((Group)this.Target, this.Catalog, this.isAutoDeferred);
        }
    }

    [SkipUndo]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class WriteLock : Command
    {
        #region Command Members

        [DataMember]
        public BaseTemplate Temporal { get; set; }

        /// <summary>
        /// Takes a write lock on the aggregate template and passes Temporal along with it.
        /// </summary>
        public override void Handle()
        {
            ((BaseTemplate)this.Aggregate).Lock(LockMode.Write, this.Temporal);
        }

        protected override void ModifyAggregate()
        {
            // Acquiring a write lock does not modify the aggregate.
        }

        #endregion Command Members
    }

    public class ExcludeElement : Command
    {
        #region Command Members

        public override bool CanExecute()
        {
            // Asks the aggregate template whether the target element may be excluded; Handle then
            // performs the exclusion on the same pair.
            return ((Template)this.Aggregate).CanExcludeElement((Element)this.Target);
        }

        public override void Handle()
        {
            ((Template)this.Aggregate).ExcludeElement((Element)this.Target);
        }

        #endregion Command Members
    }
}
