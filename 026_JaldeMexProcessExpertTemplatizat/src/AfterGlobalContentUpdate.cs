namespace JaldeMex.ProcessExpert.Templatization
{
    using FoundationEssentials.Messaging;
    using Repository;

    /// <summary>
    /// Message sent after the global content has been updated.
    /// </summary>
    public class AfterGlobalContentUpdate : IMessage
    {
        #region Properties

        /// <summary>
        /// Holds the object passed to the constructor, not a copy. It is publicly settable, so any
        /// receiver of this message can replace it for later receivers.
        /// </summary>
        public Content GlobalContentInformation
        {
            get;
            set;
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor with argument.
        /// </summary>
        /// <param name="contentinfo">Content details.</param>
        public AfterGlobalContentUpdate(Content contentinfo)
        {
            // No null check is made here, so handlers must cope with a null content value.
            GlobalContentInformation = contentinfo;
        }

        #endregion Constructors
    }
}
