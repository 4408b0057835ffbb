/*
 * Keeps registered extensions in one list in registration order and serves them whole, filtered by
 * metadata, or looked up by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
   public class ExtensionManager : IExtensionManager
   {
      private readonly List<IClientExtension> extensions = new List<IClientExtension>();

      public void RegisterExtensions(IEnumerable<IClientExtension> newExtensions)
      {
         // Duplicates are not rejected; repeated registration adds the same entries again.
         this.extensions.AddRange(newExtensions);
      }

      public List<IClientExtension> GetExtensions(Predicate<IMetaExtension> expression)
      {
         return this.extensions.Where(e => expression(e.Metadata)).ToList();
      }

      public List<IClientExtension> GetExtensions()
      {
         // Returns a copy, so callers can change the result without touching the registry.
         return this.extensions.ToList();
      }

      public IClientExtension GetExtension(string name)
      {
         // First match by metadata Name wins; null when none matches.
         return this.extensions.FirstOrDefault(e => e.Metadata.Name == name);
      }
   }
}
