/*
 * Defines the Advanced alarm template, whose constructor registers a fixed set of output
 * variables: an integer Disabled flag followed by string fields for tag, name, description,
 * expression, category, area, privilege, help, comment, delay, eight custom slots, paging,
 * historizing and the item name. It inherits IsUnderscoreAllowed from Alarm and adds no other
 * behaviour.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;

#endregion

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
   [Persistible(Global = true)]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
   public class Advanced : Alarm
   {
      #region Private Constructor

      /// <summary>
      /// Only code in the same assembly can create instances, and each new instance gets the full
      /// variable set in the order listed below.
      /// </summary>
      internal Advanced()
      {
         // Disabled is the only integer-typed variable here; every other variable is a string, so
         // values such as Delay or Historize are held as text.
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "Disabled", "Disables of the Advanced alarm generation");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Tag", "Alarm Tag");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Name", "Alarm Name");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Desc", "Alarm Desc");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Expr", "Expresion");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Category", "Category");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Area", "AREA");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Priv", "Privilege");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Help", "HELP");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Comment", "COMMENT");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Delay", "DELAY");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom1", "CUSTOM1");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom2", "CUSTOM2");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom3", "CUSTOM3");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom4", "CUSTOM4");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom5", "CUSTOM5");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom6", "CUSTOM6");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom7", "CUSTOM7");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom8", "CUSTOM8");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Paging", "PAGING");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "PagingG", "Paging Group");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Historize", "Historize");
         // ItemName is registered here for new instances, and VjcHelper.CreateItemNamePin adds the
         // same pin to stored Advanced blocks that lack it.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "ItemName", "Item Name");
      }

      #endregion
   }
}
