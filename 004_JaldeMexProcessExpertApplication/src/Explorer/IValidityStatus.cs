using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    /// <summary>
    /// Interface defines the validity status of an item.
    /// </summary>
    public interface IValidityStatus
    {
        /// <summary>
        /// Property represents if Item has Validation error or not.
        /// </summary>
        bool HasValidationError { get; set; }

        /// <summary>
        /// Updates status once validation is performed.
        /// </summary>
        void UpdateValidityStatus();
    }
}
