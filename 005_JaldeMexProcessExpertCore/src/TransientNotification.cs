namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Represents an element that have to execute proccess that might be long lasted
    /// </summary>
    public class TransientNotification
    {
        /// <summary>
        /// Gets or sets a value indicating whether should execute proccess as long operation
        /// </summary>
        public bool LongOperation
        {
            // Defaults to false, and only the five-argument constructor sets it, so notifications
            // built any other way are not flagged as long operations.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of action
        /// </summary>
        public string Action
        {
            // The parameterless constructor leaves this and the other string properties null, so
            // readers must cope with null values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the path of entity
        /// </summary>
        public string Path
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the message to be sent
        /// </summary>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the alias in CLR of the entity type
        /// </summary>
        public string EntityType
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientNotification"/> class.
        /// </summary>
        public TransientNotification()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientNotification"/> class.
        /// </summary>
        /// <param name="action">The type of action</param>
        /// <param name="path">The path of the element that is involved</param>
        /// <param name="message">The message to be sent</param>
        public TransientNotification(string action, string path, string message)
            :this(action, path, message, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientNotification"/> class.
        /// </summary>
        /// <param name="action">The type of action</param>
        /// <param name="path">The path of the element that is involved</param>
        /// <param name="message">The message to be sent</param>
        /// <param name="entityType">The entity type</param>
        public TransientNotification(string action, string path, string message, string entityType)
        {
            // The three-argument constructor chains here with a null entity type, so EntityType
            // may be null even when the other fields are set.
            Action = action;
            Path = path;
            Message = message;
            EntityType = entityType; 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TransientNotification"/> class.
        /// </summary>
        /// <param name="action">The type of action</param>
        /// <param name="path">The path of the element that is involved</param>
        /// <param name="message">The message to be sent</param>
        /// <param name="entityType">The entity type</param>
        /// <param name="longOperation">Indicates if the request should be execute as long operation</param>
        public TransientNotification(string action, string path, string message, string entityType, bool longOperation)
        {
            // Sets the same fields as the four-argument constructor plus LongOperation. A new
            // field added there must be added here too, because this constructor does not chain to
            // it.
            Action = action;
            Path = path;
            Message = message;
            EntityType = entityType;
            LongOperation = longOperation;
        }
    }
}
