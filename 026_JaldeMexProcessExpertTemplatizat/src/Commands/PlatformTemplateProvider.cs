/*
 * Type provider bound to the Group application command menu under Templatization. It returns the
 * full names of the template types it lists.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Collections.Generic;
   using FoundationEssentials;
   using FoundationEssentials.Commands;
   using Generic;

   [CommandBinding(typeof(Group), CommandTriggers.ApplicationCommandMenu, CommandInvokingEnvironments.ResourceFunction, "Templatization")]
   public class PlatformTemplateProvider : BaseTemplateTypesProvider
   {
      protected override List<string> GetTypes()
      {
         // Full names keep same-named Facets and Composites types, such as the two Generic types,
         // distinct; a new list is built on every call.
         return new List<string>
         {
            typeof(Interface).FullName,
            typeof(Facets.Generic).FullName,
            typeof(Facets.Network).FullName,
            typeof(Facets.NetworkDevice).FullName,
            typeof(Facets.StationNode).FullName,
            typeof(Facets.DeviceIO).FullName,
            typeof(Composites.Application).FullName,
            typeof(Composites.DeviceIO).FullName,
            typeof(Composites.Generic).FullName,
            typeof(Composites.NetworkDevice).FullName,
            typeof(Composites.StationNode).FullName
         };
      }
   }
}
