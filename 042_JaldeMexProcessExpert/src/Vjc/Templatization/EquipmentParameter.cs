/*
 * Equipment parameter template with five output variables (Disabled, Name, Value, IsTag and
 * Comment), a fixed type label whose setter discards assignments through Helper.Drain, and
 * underscores allowed.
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
   public class EquipmentParameter : VjcConstituent
   {
      #region Constructors

      public EquipmentParameter()
      {
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "Disabled", "Disables of the Equipment parameter");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Name", "Name");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Value", "value");
         // IsTag is integer-typed like Disabled, so it carries a numeric flag, while Value stays a
         // string.
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "IsTag", "Is Tag");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Comment", "Comment");
      }
      #endregion

      #region Properties

      public override string Type
      {
         get { return "Equipment Parameter"; }
         set { Helper.Drain(value); }
      }

      public override bool IsUnderscoreAllowed
      {
         get { return true; }
      }

      #endregion
   }
}
