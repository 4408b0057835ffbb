namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Contains Data About If an Object can Be Deleted
    /// </summary>
    [SuppressMessage(
        "Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes",
        Justification = "Supression is Okay here since we don't have to compare this type at any time.")]
    public struct DeleteConfirmationData
    {
        /// <summary>
        /// Reason For Deletion Denial
        /// </summary>
        private string cannotDeleteReason;

        /// <summary>
        /// If Object Can be Deleted
        /// </summary>
        public bool CanDelete
        {
            get;
            set;
        }

        /// <summary>
        /// If Object Can be Deleted views will not change according to this value
        /// for that use CanDelete
        /// </summary>
        public bool IsVisible
        {
            get;
            set;
        }

        /// <summary>
        /// Reason Why Object Cannot be Deleted
        /// </summary>
        public string CannotDeleteReason
        {
            get
            {
                // Null or whitespace reasons are read back as an empty string, including on a
                // default-constructed struct.
                if (!string.IsNullOrWhiteSpace(this.cannotDeleteReason))
                {
                    return this.cannotDeleteReason;
                }

                return string.Empty;
            }

            set
            {
                this.cannotDeleteReason = value;
            }
        }
    }
}
