/*
 * Describes a calculated variable tag template. The public constructor registers 23 output
 * variables in a fixed order, and the overridden properties fix the type label and allow
 * underscores.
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
   public class CalculatedVariable : VjcConstituent
   {
      #region Constructor

      public CalculatedVariable()
      {
         // Disabled is the only integer variable; the rest are registered as strings, including
         // range values such as RawZero and EngFull.
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "Disabled", "Disables of the Calculated Variable");
         // Name is the only variable here registered without a description argument.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Name");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "CicodeToCall", "Cicode To Call");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Expression", "Expression");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Type", "Type");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "RawZero", "Raw Zero");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "RawFull", "Raw Full");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "EngZero", "Eng Zero");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "EngFull", "Eng Full");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "EngUnits", "Eng Units");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Format", "Format");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Deadband", "Deadband");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Comment", "Comment");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom1", "CUSTOM1");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom2", "CUSTOM2");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom3", "CUSTOM3");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom4", "CUSTOM4");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom5", "CUSTOM5");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom6", "CUSTOM6");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom7", "CUSTOM7");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom8", "CUSTOM8");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Historize", "Historize");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "ItemName", "Item Name");
      }

      #endregion

      #region Properties

      /// <summary>
      /// Type always reads as the fixed label. The setter hands any assigned value to Helper.Drain
      /// and never stores it, so assigning a different label does not change what the getter
      /// returns.
      /// </summary>
      public override string Type
      {
         get { return "Calculated Variable Tag"; }
         set { Helper.Drain(value); }
      }

      /// <summary>
      /// Returns true unconditionally, so underscores are accepted for every instance of this
      /// template.
      /// </summary>
      public override bool IsUnderscoreAllowed
      {
         get { return true; }
      }

      #endregion
   }
}
