/*
 * Static helpers for the supervision templates: string labels for supervision actions, plus a data
 * migration over the current data provider. MigrateData adds an implicit ItemName output pin to
 * each stored Digital, Advanced, Trend, TimeStampedDigitalAlarm and Variable block that lacks one.
 * It then gives genie elements that have no parameter list an empty one.
 */
#region

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Common;

#endregion

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
   public static class VjcHelper
   {
      #region Constants

      public const string Runtime = "Supervision Runtime";
      public const string VjcIncludeSave = "Save Supervision include";
      public const string VjcIncludeGenie = "Supervision include Genie";
      public const string VjcIncludeAdd = "Add Supervision include";
      public const string VjcIncludeRemove = "Remove Supervision include";
      public const string Edit = "Edit";
      public const string Close = "Close";

      #endregion

      /// <summary>
      /// Runs the full migration and discards the list it returns.
      /// </summary>
      public static void AddItemNamePinToImportedTemplates()
      {
         MigrateData();
      }

      #region Migration methods

      /// <summary>
      /// Each block type is fetched and processed in turn through SvcExecutionContext.Current, so a
      /// current context with a data provider must be set before calling.
      /// </summary>
      public static List<MigrationSummary> MigrateData()
      {
         CreateItemNamePin(SvcExecutionContext.Current.DataProvider.All<Digital>());
         CreateItemNamePin(SvcExecutionContext.Current.DataProvider.All<Advanced>());
         CreateItemNamePin(SvcExecutionContext.Current.DataProvider.All<Trend>());
         CreateItemNamePin(SvcExecutionContext.Current.DataProvider.All<TimeStampedDigitalAlarm>());
         CreateItemNamePin(SvcExecutionContext.Current.DataProvider.All<Variable>());
         MigrateGenie();
         // Callers receive a new, empty summary list.
         return new List<MigrationSummary>();
      }

      public static void MigrateGenie()
      {
         var genies = SvcExecutionContext.Current.DataProvider.All<Genie>();
         foreach(var genie in genies)
         {
            // Only elements that exist and have no parameter list are touched; an existing list,
            // even an empty one, is left as it is.
            if(genie.GenieElement != null && genie.GenieElement.GenieParameters == null)
               genie.GenieElement.UpdateGenieParameters(new List<GenieParameter>());
         }
      }

      [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Suppress is ok")]
      public static void CreateItemNamePin(IEnumerable<JaldeMex.ProcessExpert.Templatization.Block> allItems)
      {
         foreach(var item in allItems)
         {
            bool hasItemName = false;
            foreach( var mem in item.Members )
            {
               // A block counts as having the pin when any member identifier equals ItemName
               // ignoring case, so "itemname" or "ITEMNAME" also prevents a new pin.
               if( string.Equals(mem.Identifier,"ItemName",System.StringComparison.OrdinalIgnoreCase) )
               {
                  hasItemName = true;
                  break;
               }
            }
            // if not, create a pin.
            if(!hasItemName)
            {
               // The new pin is a string output variable named ItemName, matching the variable
               // that templates such as Advanced create in their constructors.
               var itemNamePin = item.CreatePin<JaldeMex.ProcessExpert.Templatization.Variable>(DirectionType.Out, CanonicalType.StringType, "ItemName");
               // Mark this as implicit.
               itemNamePin.IsImplicit = true;
            }
         }
      }

      #endregion
   }
}
