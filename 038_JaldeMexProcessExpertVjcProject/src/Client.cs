namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Helper;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands;
    using JaldeMex.ProcessExpert.Vjc.Project.Helpers;

    /// <summary>
    /// Represents the Vijeo Citect Client
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "OK to suppress.")]
    [Persistible]
    public class Client : VjcService
    {
        /// <summary>
        /// Table name for code generation - not required for Client
        /// </summary>
        protected internal override string TableName
        {
            // Clients own no table. The services generator gives them an address slot but writes
            // no netaddr row for them.
            get { return string.Empty; }
        }

        /// <summary>
        /// Represents the type of the entity.
        /// </summary>
        public override string EntityType
        {
            get { return "Client"; }
        }

        /// <summary>
        /// Gets the notification entity display name.
        /// </summary>
        /// <value>The notification entity display name.</value>
        public override string NotificationEntityDisplayName
        {
            get
            {
                return this.Identifier;
            }
        }

        /// <summary>
        /// Gets the full notification path.
        /// </summary>
        public override string FullPath
        {
            get
            {
                return this.EntityFullPath;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Client"/> class.
        /// </summary>
        /// <param name="identifier">Unique identifier for this Client */</param>
        public Client(string identifier)
        {
            this.Identifier = identifier;
            // A new client starts modified, so the next services generation picks it up and forces
            // every later service to be rewritten.
            this.IsModified = true;
        }

        /// <summary>
        /// Evicts this instance.
        /// </summary>
        /// <param name="updates">The Bulk update Package</param>
        public override void Evict(VjcBulkUpdate updates)
        {
            // The client is locked for deletion before it is evicted. No table row is removed,
            // because a client writes none.
            this.LockForDeletion(this.Identifier);
            this.Evict();
            NotificationHelper.SendNotification("Delete", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", this.Identifier), this.EntityType, false);
        }
        
        /// <summary>
        /// Updates the specified args.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public override void Update(UpdateArgs args)
        {
            using (var transaction = new TransactionRecord("Update", this.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "Client"), EntityType, false))
            {
                base.Update(args);
                transaction.Complete = true;
            }
        }

        /// <summary>
        /// Generates this Client
        /// </summary>
        /// <param name="isOnlyGenerate">Specifies whether the generation on.</param>
        /// <returns>The Generation Results</returns>
        public override GenerationResult Generate(bool isOnlyGenerate = true)
        {
            // The lock is taken first. Generation then defers entirely to the base class with its
            // default argument, so the isOnlyGenerate value passed in is not forwarded.
            this.LockForModification(this.Identifier);

            // no necessities while generating clients.
            return base.Generate();
        }
    }
}
