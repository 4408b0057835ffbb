/*
 * Multi-target delete command whose only own member is a list of Binding objects; through
 * MultitargetCommand it declares ExpectedObjectsResult as its result type.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class DeleteElements : MultitargetCommand<ExpectedObjectsResult>
   {
      private List<Binding> _bindingslist;
      #region "Data members"
      [DataMember]
      public List<Binding> BindingsList
      {
         get { return _bindingslist; }
         set
         {
            _bindingslist = value;
         }
      }
      #endregion
   }
}
