/*
 * Template for an equipment group of messages. Its constructor registers an integer Disabled flag,
 * a Name and sixteen numbered message strings, and its properties fix the type label and allow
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
   public class EquipmentGroupofMessages : VjcConstituent
   {
      #region Constructors

      /// <summary>
      /// Creates 18 variables in a fixed order: Disabled, Name, then Message 1 through Message 16.
      /// </summary>
      public EquipmentGroupofMessages()
      {
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "Disabled", "Disables of the Equipment");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Name", "Name");
         // The message identifiers contain a space, for example "Message 1", so lookups by
         // identifier must include it; each description repeats its identifier.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 1", "Message 1");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 2", "Message 2");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 3", "Message 3");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 4", "Message 4");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 5", "Message 5");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 6", "Message 6");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 7", "Message 7");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 8", "Message 8");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 9", "Message 9");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 10", "Message 10");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 11", "Message 11");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 12", "Message 12");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 13", "Message 13");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 14", "Message 14");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 15", "Message 15");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Message 16", "Message 16");
      }

      #endregion

      #region Properties

      /// <summary>
      /// Always returns the fixed label; the setter passes any assigned value to Helper.Drain
      /// without storing it.
      /// </summary>
      public override string Type
      {
         get { return "Equipment Group of Messages"; }
         set { Helper.Drain(value); }
      }

      /// <summary>
      /// Returns true for every instance, so underscores are accepted in this template.
      /// </summary>
      public override bool IsUnderscoreAllowed
      {
         get { return true; }
      }

      #endregion
   }
}
