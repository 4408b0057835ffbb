/*
 * Base for functions that publish one output parameter, held in Output. One constructor creates it
 * at once as "Out" with the given type. The other leaves Output null until AddNamedOutputParameter
 * adds an output under a chosen identifier.
 */
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Defines the base class for the single output functions
    /// </summary>
    public abstract class SingleOutputFunction : Function
    {
        protected SingleOutputFunction(string identifier, CanonicalType type)
            : base(identifier)
        {
            Output = new FunctionParameter("Out", type, DirectionType.Out);
            AddParameter(Output);
        }

        /// <summary>
        /// Output stays null after this constructor, so a subclass must call
        /// AddNamedOutputParameter before anything reads Output.
        /// </summary>
        protected SingleOutputFunction(string identifier)
            : base(identifier)
        {
        }

        /// <summary>
        /// Gets the output parameter
        /// </summary>
        public FunctionParameter Output { get; private set; }

        /// <summary>
        /// Replaces the Output reference and registers the new parameter with the function.
        /// </summary>
        public void AddNamedOutputParameter(string outIdentifier, CanonicalType type)
        {
            Output = new FunctionParameter(outIdentifier, type, DirectionType.Out);
            AddParameter(Output);
        }
    }
}
