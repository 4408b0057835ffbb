namespace JaldeMex.ProcessExpert.Topology
{
    using System.Collections.Generic;

    using JaldeMex.ProcessExpert.Data;

    /// <summary>
    /// Class used to store summary of import operation
    /// </summary>
    internal class Summary
    {
        #region Constants
        /// <summary>
        /// Placeholders {0} to {5} follow the order Created, Updated, Deleted, Skipped, Warnings,
        /// Failed, which differs from the property order in Block.
        /// </summary>
        public const string FolderMessage = "Import Summary for Folder: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";

        public const string InstanceMessage = "Import Summary for Instance: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";

        public const string ConnectionMessage = "Import Summary for Physical Connections: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";

        #endregion

        #region Properties

        internal Block Folders { get; private set; }

        internal Block Entities { get; private set; }

        internal Block Connections { get; private set; }

        #endregion

        /// <summary>
        /// All three blocks are created up front, so callers can add to any list without null
        /// checks.
        /// </summary>
        public Summary()
        {
            Folders = new Block();
            Entities = new Block();
            Connections = new Block();
        }

        #region Nested Types

        /// <summary>
        /// One bucket of outcomes per category of imported item. Failed holds strings instead of
        /// entities, since a failed item may never have become an entity.
        /// </summary>
        internal class Block
        {
            /// <summary>
            /// Gets or sets the created.
            /// </summary>
            /// <value>The created.</value>
            public List<IEntity> Created { get; private set; }

            /// <summary>
            /// Gets or sets the deleted.
            /// </summary>
            /// <value>The deleted.</value>
            public List<IEntity> Deleted { get; private set; }

            /// <summary>
            /// Gets or sets the updated.
            /// </summary>
            /// <value>The updated.</value>
            public List<IEntity> Updated { get; private set; }

            /// <summary>
            /// Gets or sets the skipped.
            /// </summary>
            /// <value>The skipped.</value>
            public List<IEntity> Skipped { get; private set; }

            /// <summary>
            /// Gets or sets the warnings.
            /// </summary>
            /// <value>The warnings.</value>
            public List<IEntity> Warnings { get; private set; }

            /// <summary>
            /// Gets or sets the failed.
            /// </summary>
            /// <value>The failed.</value>
            public List<string> Failed { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Block"/> class.
            /// </summary>
            internal Block()
            {
                // Every list starts empty and the setters are private, so callers can only add to
                // or clear these lists, not replace them.
                Created = new List<IEntity>();
                Deleted = new List<IEntity>();
                Updated = new List<IEntity>();
                Skipped = new List<IEntity>();
                Warnings = new List<IEntity>();
                Failed = new List<string>();
            }
        }

        #endregion
    }
}
