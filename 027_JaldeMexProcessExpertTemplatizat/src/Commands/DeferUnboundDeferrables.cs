/*
 * Serializable command with two independent boolean switches, one for unbound parameters and one
 * for unbound interfaces, declaring ExpectedObjectsResult as its result type.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Util;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class DeferUnboundDeferrables : Command<Generic.ExpectedObjectsResult>
   {
      /// <summary>
      /// Both flags are false until set, so a command whose member is never assigned or absent from
      /// the serialized data carries false for that switch.
      /// </summary>
      private bool _deferunboundparameters;
      private bool _deferunboundinterfaces;
      #region "Data members"
      [DataMember]
      public bool DeferUnboundParameters
      {
         get { return _deferunboundparameters; }
         set { _deferunboundparameters = value; }
      }

      [DataMember]
      public bool DeferUnboundInterfaces
      {
         get { return _deferunboundinterfaces; }
         set { _deferunboundinterfaces = value; }
      }
      #endregion
   }
}
