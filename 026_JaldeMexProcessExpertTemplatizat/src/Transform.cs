/*
 * Abstract base for transform blocks, whose identifier is their runtime class name and whose
 * arguments are created as pins of this block.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Core.Enums;


namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Namespace= "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    public abstract class Transform : Block, ITransform
    {
        #region Identifiable

        /// <summary>
        /// Each subclass reports its own class name, so all instances of one transform type share
        /// an identifier.
        /// </summary>
        public override string Identifier { get { return GetType().Name; } }
        #endregion

        #region Construction

        protected internal Transform()
            : base()
        {
        }
        #endregion

        #region Argument

        protected Argument CreateArgument(DirectionType direction, CanonicalType type, string identifier)
        {
            // Arguments are pins of type Argument, created through the block's generic pin
            // factory.
            return CreatePin<Argument>(direction, type, identifier);
        }
        #endregion
    }
}
