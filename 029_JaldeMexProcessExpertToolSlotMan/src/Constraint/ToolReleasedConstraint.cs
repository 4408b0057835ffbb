using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.ToolSlotManager.Constraint
{
    /// <summary>
    /// ToolReleasedConstraint constaints based on operation like if tool is explicitly released by application. 
    /// </summary>
    public class ToolReleasedConstraint : IConstraint
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolReleasedConstraint"/> class.
        /// </summary>
        public ToolReleasedConstraint()
        {
        }
    
        /// <summary>
        /// Tool Released Constraint to Calculate the resistance.
        /// </summary>
        /// <param name="resource">Toolslot Resource</param>
        /// <returns>Returns the resistance.</returns>
        public int CalculateResistance(Resource resource)
        {
            // A slot stopped by the user throws instead of scoring, so it aborts the reservation
            // and is never merely ranked last.
            ToolSlot ts = resource as ToolSlot;
            int result = int.MaxValue;
            if (ts != null)
            {
                // Tool Stopped by user
                if (!ts.StoppedByUser)
                {
                    result = 0;
                }
                else
                {
                    // Exception message is empty.
                    throw new ResourceExecuteException(string.Empty);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Applies the constraint to a resource; nothing to apply.
        /// </summary>
        public void ApplyTo(Resource resource)
        {
        }
        
        /// <summary>
        /// Release the constraint.
        /// </summary>
        /// <param name="resource">Deallocating the Resource</param>
        public void Release(Resource resource)
        {
        }

        /// <summary>
        /// Gets constraint Description.
        /// </summary>
        public string Description
        {
            get { return string.Empty; }
        }
    }
}
