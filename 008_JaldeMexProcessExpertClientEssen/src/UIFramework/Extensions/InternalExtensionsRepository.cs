/*
 * Exported as an IExtensionRepository whose lists are filled by composition imports rather than by
 * ProcessImports, which does nothing.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
   [Export(typeof(IExtensionRepository))]
   public class InternalExtensionsRepository : IExtensionRepository
   {
      [ImportMany]
      private readonly IList<IGlobalNotificationSubscriber> subscribers = new List<IGlobalNotificationSubscriber>();

      [ImportMany(typeof(Action))]
      private readonly List<Action> tasks = new List<Action>();

      public IList<IGlobalNotificationSubscriber> Subscribers
      {
         get
         {
            // Hands out the field itself, so changes made by callers change this repository's
            // list.
            return this.subscribers;
         }
      }

      public List<Action> StartupTasks
      {
         get
         {
            return this.tasks;
         }
      }

      public void ProcessImports()
      {
      }
   }
}
