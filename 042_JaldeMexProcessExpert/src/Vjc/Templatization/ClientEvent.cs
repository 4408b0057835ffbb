/*
 * Client-side facet template that reports its type as TemplateType.Client and extends the base
 * list of supported types with Event.
 */
#region

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Common;
using Event=JaldeMex.ProcessExpert.Vjc.Templatization.Event;

#endregion

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
   [Persistible(Global = true)]
   public class ClientEvent : VjcFacet
   {
      public override TemplateType Type
      {
         get
         {
            return TemplateType.Client;
         }
      }

      /// <summary>
      /// Takes the list built by the base class and appends the full type name of the aliased Event
      /// class, so Event is supported in addition to the base types.
      /// </summary>
      public override List<string> GetSupportedTypes()
      {
         List<string> types = base.GetSupportedTypes();
         types.Add(typeof(Event).FullName);
         return types;
      }
   }
}
