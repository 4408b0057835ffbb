/*
 * Port contract combining the IBlock, IRuleable and ILeftRight contracts, with no members of its
 * own.
 */
namespace JaldeMex.ProcessExpert.Templatization {

   public interface IPort : IBlock, IRuleable, ILeftRight {}
}
