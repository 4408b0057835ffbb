/*
 * Serializable command that carries a BaseTemplate reference, a RoleType, a list of targets and an
 * auto-deferred flag, declaring ExpectedObjectsResult as its result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class UpdateElement : Command<Generic.ExpectedObjectsResult>
   {
      private BaseTemplate _reference;
      private RoleType _roletype;
      /// <summary>
      /// Untyped list stored by reference: items need known types for serialization, and changes to
      /// the caller's list stay visible here.
      /// </summary>
      private List<object> _alltargets;
      /// <summary>
      /// False unless set.
      /// </summary>
      private bool _isautodeferred;
      #region "Data members"
      [DataMember]
      public BaseTemplate Reference
      {
         get { return _reference; }
         set { _reference = value; }
      }

      [DataMember]
      public RoleType RoleType
      {
         get { return _roletype; }
         set { _roletype = value; }
      }

      [DataMember]
      public List<object> AllTargets
      {
         get { return _alltargets; }
         set { _alltargets = value; }
      }

      [DataMember]
      public bool IsAutoDeferred
      {
         get { return _isautodeferred; }
         set { _isautodeferred = value; }
      }
      #endregion
   }
}
