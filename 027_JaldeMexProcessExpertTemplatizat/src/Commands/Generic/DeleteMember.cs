/*
 * Serializable command carrying a single Block reference, read and written by DataContract
 * serialization through the Block property.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class DeleteMember : Command
   {
      private Block _block;
      #region "Data members"
      [DataMember]
      public Block Block
      {
         get { return _block; }
         set { _block = value; }
      }
      #endregion
   }
}
