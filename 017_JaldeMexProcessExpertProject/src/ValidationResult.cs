namespace JaldeMex.ProcessExpert.Project
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    ///     Holds the validation result information. 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ValidationResult
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="ValidationResult" /> class.
        /// </summary>
        public ValidationResult()
        {
            // Each message list starts empty so that the Add methods never meet a null list on a
            // freshly built result.
            this.ValidationErrorMessages = new List<string>();
            this.ValidationWarningMessages = new List<string>();
            this.InformationMessage = new List<string>();
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValidationResult" /> class.
        /// </summary>
        /// <param name="groupName">Target name.</param>
        public ValidationResult(string groupName)
            : this()
        {
            // The group name labels the result; a null name is accepted and stored unchanged.
            this.GroupName = groupName;
        }

        /// <summary>
        ///     Gets or sets the target name.
        /// </summary>
        [DataMember]
        public string GroupName { get; set; }

        /// <summary>
        ///     Gets validation error messages.
        /// </summary>
        [DataMember]
        public IList<string> ValidationErrorMessages { get; private set; }

        /// <summary>
        ///     Gets validation warning messages.
        /// </summary>
        [DataMember]
        public IList<string> ValidationWarningMessages { get; private set; }

        /// <summary>
        ///     Gets or sets analyze error message.
        /// </summary>
        [DataMember]
        public string AnalyzeErrorMessage { get; set; }

        /// <summary>
        ///     Gets or sets analyze warning message.
        /// </summary>
        [DataMember]
        public string AnalyzeWarningMessage { get; set; }

        /// <summary>
        /// Gets or sets Information Messages
        /// </summary>
        [DataMember]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "Suppression is OK")]
        public IList<string> InformationMessage { get; set; }

        /// <summary>
        /// Gets or sets the tag name start digit warning message.
        /// </summary>
        [DataMember]
        public string TagStartDigitWarningMessage { get; set; }

        /// <summary>
        ///     Gets or sets project identifier.
        /// </summary>
        [DataMember]
        public string ProjectIdentifier { get; set; }

        /// <summary>
        ///     Gets or sets the derivative project type.
        /// </summary>
        [DataMember]
        public string ProjectType { get; set; }

        /// <summary>
        ///     Adds error message to error messages.
        /// </summary>
        /// <param name="message">Message to be added.</param>
        public void AddErrorMessage(string message)
        {
            // Messages are appended in call order with no duplicate check, so the same error added
            // twice appears twice.
            this.ValidationErrorMessages.Add(message);
        }

        /// <summary>
        ///     Adds warning message to warning messages.
        /// </summary>
        /// <param name="message">Message to be added.</param>
        public void AddWarningMessage(string message)
        {
            this.ValidationWarningMessages.Add(message);
        }

        /// <summary>
        /// Adds information message to information messages.
        /// </summary>
        /// <param name="message">message to be added</param>
        public void AddInformationMessage(string message)
        {
            // InformationMessage has a public setter, unlike the error and warning lists, so a
            // caller may replace it with null and this call would then throw.
            this.InformationMessage.Add(message);
        }
    }
}
