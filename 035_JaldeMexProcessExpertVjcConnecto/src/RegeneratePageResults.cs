namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Repository.VmCommands;

    /// <summary>
    /// RegeneratePageResult
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RegeneratePageResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegeneratePageResult" /> class.
        /// </summary>
        /// <param name="pageName">The page identifier.</param>
        /// <param name="errors">The errors.</param>
        /// <param name="swappedGenies">The swapped genies.</param>
        internal RegeneratePageResult(string pageName, IList<short> errors, IDictionary<short, short> swappedGenies)
        {
            // The lists are stored as given, not copied, and may be null despite the non-null
            // parameter types.
            PageName = pageName;
            // Errors holds short values per page; an empty list means no errors for that page.
            Errors = errors;
            // SwappedGenies maps one short to another for this page.
            SwappedGenies = swappedGenies;
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <value>
        /// The errors.
        /// </value>
        [DataMember]
        public IList<short>? Errors { get; private set; }

        /// <summary>
        /// Gets the swapped genies.
        /// </summary>
        /// <value>
        /// The swapped genies.
        /// </value>
        [DataMember]
        public IDictionary<short, short>? SwappedGenies { get; private set; }

        /// <summary>
        /// Gets the name of the page.
        /// </summary>
        /// <value>
        /// The name of the page.
        /// </value>
        [DataMember]
        public string? PageName { get; private set; }
    }

    /// <summary>
    /// RegeneratePagesResult
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class RegeneratePagesResult : AccessContentResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RegeneratePagesResult" /> class.
        /// </summary>
        public RegeneratePagesResult()
       {
           // Results starts empty so AddResult can append without a null check.
           Results = new List<RegeneratePageResult>();
       }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <value>
        /// The results.
        /// </value>
        [DataMember]
        public IList<RegeneratePageResult>? Results { get; private set; }

        /// <summary>
        /// Gets or sets the files of the content the regeneration changed.
        /// </summary>
        [DataMember]
        public IList<ChangedContentInformation> FilesModified { get; set; }

        /// <summary>
        /// Adds the result.
        /// </summary>
        /// <param name="result">The result.</param>
        public void AddResult(RegeneratePageResult result)
        {
            // Results has a private setter and is set in the constructor, so it is never null
            // here, unless deserialization leaves it unset.
            Results!.Add(result);
        }
    }

    /// <summary>
    /// A file of a content that a command changed.
    /// </summary>
    public class ChangedContentInformation
    {
        /// <summary>
        /// Gets or sets the file's name in the content.
        /// </summary>
        public string FileIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the file was deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
