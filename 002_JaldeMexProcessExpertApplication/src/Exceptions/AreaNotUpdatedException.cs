#region Using Declarations
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;

#endregion

namespace JaldeMex.ProcessExpert.Application.Exceptions
{
    /// <summary>
    /// An exception to indicate that particular barrier has been crossed and thus its impossible to update corresponding area.
    /// </summary>
    [System.Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
    public class AreaNotUpdatedException : ServerException
    {
        /// <summary>
        /// to store the instance entity data 
        /// </summary>
        private readonly BaseEntity baseEntity;

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaNotUpdatedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="entity">to provide the instance entity data</param>
        public AreaNotUpdatedException(string message, BaseEntity entity)
            : base(message)
        {
            // The entity is kept so GenerateFault can tell the client which instance the area was
            // not updated on.
            this.baseEntity = entity;
        }

        /// <summary>
        /// When overridden by a derived class, returns the fault to be reported to a client.
        /// </summary>
        /// <returns>
        /// The fault to report to the client.
        /// </returns>
        public override ServerInternalFault GenerateFault()
        {
            // return a specific application fault with the instance on which area is not updated.
            return new JaldeMex.ProcessExpert.Application.FaultContracts.AreaNotUpdatedFault(this.baseEntity) { Message = this.Message };
        }

        /// <summary>
        /// Serializes the serializable exception properties when the serializable exception is thrown into a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> object to contain the information for serialization.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> object to use when retrieving object data from the computer.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The base data is written first so the base exception state is saved along with the
            // entity. The stored entity must itself be serializable, or serializing the exception
            // throws.
            base.GetObjectData(info, context);
            info.AddValue("BaseEntity", this.baseEntity);
        }
    }
}
