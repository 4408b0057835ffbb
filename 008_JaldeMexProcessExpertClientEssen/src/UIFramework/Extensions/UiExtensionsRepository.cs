using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
   using Application = System.Windows.Application;
   /// <summary>
   /// Utility class used to retrieve the extensions and resources
   /// </summary>
   [Export(typeof(IExtensionRepository))]
   public class UiExtensionsRepository : IExtensionRepository
   {
      #region Properties

      /// <summary>
      /// Holds the lazy imports until ProcessImports moves them into loadedExtensions.
      /// </summary>
      [ImportMany]
      private List<Lazy<IExtensionProvider, IMetaExtension>> importedExtensions = new List<Lazy<IExtensionProvider, IMetaExtension>>();
      private readonly List<Tuple<IExtensionProvider, IMetaExtension>> loadedExtensions = new List<Tuple<IExtensionProvider, IMetaExtension>>();

      #endregion

      #region Methods

      #region Extensions

      /// <summary>
      /// Returns a list with all available extensions.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
      public IEnumerable<IClientExtension> GetExtensions(Predicate<IMetaExtension> expression = null)
      {
         // A null predicate uses every loaded extension; otherwise only entries whose metadata
         // pass the predicate are kept.
         IEnumerable<Tuple<IExtensionProvider, IMetaExtension>> collection =
            expression == null ? loadedExtensions :
            new List<Tuple<IExtensionProvider, IMetaExtension>>(loadedExtensions.Where(e => expression(e.Item2)));

         var extensionList = new List<IClientExtension>();

         foreach (var ext in collection)
         {
            // A provider may yield null, and such entries are left out of the result rather than
            // added as null.
            IClientExtension ce = ext.Item1.GetExtensionInstance();
            if (ce != null)
            {
               // The import's metadata is written onto the returned instance, so consumers can
               // read Name, Stage and the rest from the extension itself.
               ce.Metadata = ext.Item2;
               extensionList.Add(ce);
            }
         }

         return extensionList;
      }

      /// <summary>
      /// Returns an extension by the given name. If multiple extensions have the same name, it will return the first one.
      /// </summary>
      /// <param name="name">The name property of the extension metadata.</param>
      public IClientExtension GetExtension(string name)
      {
         // Only loadedExtensions is searched, so nothing is found before ProcessImports has run.
         var extension = loadedExtensions.Where(item => item.Item2.Name == name).FirstOrDefault();
         if (extension == null)
         {
            return null;
         }

         IClientExtension ce = extension.Item1.GetExtensionInstance();
         if (ce == null)
         {
            return null;
         }

         ce.Metadata = extension.Item2;
         return ce;
      }
      #endregion Extensions
      #region Module

      /// <summary>
      /// Scans assemblies already loaded into the current domain, skipping those from the global
      /// assembly cache, and returns the first type whose full name matches exactly, or null.
      /// </summary>
      public static Type AssemblyType(string fullName)
      {
         return AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => !assembly.GlobalAssemblyCache)
            .SelectMany(assembly => assembly.GetTypes(), (assembly, module) => new { assembly, module })
            .Where(a => a.module.FullName == fullName)
            .Select(a => a.module).FirstOrDefault();
      }
      #endregion Module

      #region Helpers

      [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required here")]
      [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
      public static ResourceDictionary LoadResource(string resourceName, string path, UriKind kind, string externalAssembly = null)
      {
         // With an external assembly the URI ignores path entirely; for example resourceName
         // "Styles.xaml", path "Themes" and externalAssembly "Lib" give
         // "/Lib;component/Styles.xaml" first and "Themes/Styles.xaml" as the fallback.
         string packUriPrefix = null;
         if (externalAssembly != null)
         {
            packUriPrefix = string.Format(CultureInfo.InvariantCulture, "/{0};component/{1}", externalAssembly, resourceName);
         }

         // Appending the slash lets callers pass "Themes" or "Themes/" and still get
         // "Themes/Styles.xaml".
         if (!path.EndsWith("/"))
         {
            path += "/";
         }

         string uriString = packUriPrefix ?? (path + resourceName);

         try
         {
            return (ResourceDictionary)Application.LoadComponent(new Uri(uriString, kind));
         }
         catch (Exception)
         {
            // A retry happens only when the first attempt used the external-assembly URI; a second
            // failure there is not caught and propagates to the caller.
            if (!uriString.Equals(path + resourceName))
            {
               return (ResourceDictionary)Application.LoadComponent(new Uri(path + resourceName, kind));
            }

            // Without an external assembly a failed load returns null instead of throwing.
            return null;
         }
      }
      #endregion Helpers
      #endregion Methods

      #region IExtensionReposotory

      public void ProcessImports()
      {
         if (importedExtensions != null)
         {
            // Reading Value here creates each provider once, and clearing the imports afterwards
            // keeps a second call from adding the same entries again.
            loadedExtensions.AddRange(
                importedExtensions.Select(i => new Tuple<IExtensionProvider, IMetaExtension>(i.Value, i.Metadata)));
            importedExtensions.Clear();
         }
      }

      #endregion IExtensionReposotory
   }
}
