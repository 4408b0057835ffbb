/*
 * Equipment template whose public constructor registers 25 output variables for an equipment item:
 * name path and ID, display name, location, page and content, help, parameters, tag prefix,
 * visibility, eight custom fields and scheduling fields. The overridden properties fix its type
 * label and allow underscores.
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
   public class Equipment : VjcConstituent
   {
      #region Constructor

      /// <summary>
      /// Every new instance receives the same variables in the listed order; only Disabled is
      /// integer-typed.
      /// </summary>
      public Equipment()
      {
         CreateVariable(DirectionType.Out, CanonicalType.IntegerType, "Disabled", "Disables of the Equipment");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "NamePath", "Name Path");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "NameID", "Name ID");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "DisplayName", "Display Name");
         // This Type variable is a string output pin holding per-instance data, separate from the
         // overridden Type property below, which always returns the fixed label.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Type", "Type");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Location", "Location");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Page", "Page");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Content", "Content");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Help", "Help");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Comment", "Comment");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Parameters", "Parameters");
         // The identifier is spelled Tagprefix with a lowercase p, so code that looks variables up
         // by identifier must use that spelling unless its comparison ignores case.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Tagprefix", "Tag PreFix");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Hidden", "Hidden");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom1", "CUSTOM1");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom2", "CUSTOM2");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom3", "CUSTOM3");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom4", "CUSTOM4");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom5", "CUSTOM5");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom6", "CUSTOM6");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom7", "CUSTOM7");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Custom8", "CUSTOM8");
         // The last four variables, Scheduled, DefaultState, ScheduledID and DeviceSchedule, carry
         // scheduling data as strings.
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "Scheduled", "Scheduled");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "DefaultState", "Default State");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "ScheduledID", "Scheduled Id");
         CreateVariable(DirectionType.Out, CanonicalType.StringType, "DeviceSchedule", "Device Schedule");
      }
      #endregion

      #region Properties

      /// <summary>
      /// Returns the constant label regardless of assignments; values given to the setter go to
      /// Helper.Drain and are not kept.
      /// </summary>
      public override string Type
      {
         get { return "Equipment"; }
         set { Helper.Drain(value); }
      }

      public override bool IsUnderscoreAllowed
      {
         get { return true; }
      }

      #endregion
   }
}
