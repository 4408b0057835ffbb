/*
 * Abstract base for alarm templates such as Advanced; it creates no variables itself and only
 * reports that underscores are allowed, which subclasses inherit unless they override it.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Common;

#endregion

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
   [Persistible(Global = true)]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
   public abstract class Alarm : VjcConstituent
   {
      #region Properties

      public override bool IsUnderscoreAllowed
      {
         get { return true; }
      }

      #endregion
   }
}
