/*
 * Routes about-window queries to the first registered extension that says it supports a type, and
 * remembers that choice. The queries are key/value pairs, the maximum instance count and the
 * current instance count. Each public query goes through GetAboutWindowFactoryExtension, which
 * calls IsSupported to find and cache the extension in a Hashtable and then reads that cached
 * entry back. Disposing the factory disposes every extension in the list it was given.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.ExtensibilityFramework;
using JaldeMex.ProcessExpert.Utilities.Internal;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class AboutWindowFactory : IAboutWindowFactory, IDisposable
    {
        private bool disposed;
        /// <summary>
        /// Maps a Type to the extension chosen for it. IsSupported fills it lazily while holding a
        /// lock on the table itself, and entries are never removed.
        /// </summary>
        private readonly Hashtable typeToSupportedExtension = new Hashtable();
        /// <summary>
        /// The list is kept by reference. Its order decides which extension wins when several
        /// support the same type, and CleanUpManagedResources later disposes each member.
        /// </summary>
        public AboutWindowFactory(List<IAboutWindowFactoryExtension> extensions)
        {
            Extensions = extensions;
        }

        private List<IAboutWindowFactoryExtension> Extensions { get; set; }

        public IList<Tuple<string, int>> GetKeyValuePairs(Type type, IViewFrame frame)
        {
            return GetAboutWindowFactoryExtension(type).GetKeyValuePairs(type, frame);
        }

        public int GetMaximumInstanceCount(Type type, IViewFrame frame)
        {
            return GetAboutWindowFactoryExtension(type).GetMaximumInstanceCount(type, frame);
        }

        public int GetCurrentInstanceCount(Type type, IViewFrame frame)
        {
            return GetAboutWindowFactoryExtension(type).GetCurrentInstanceCount(type, frame);
        }
        /// <summary>
        /// Resolves the extension for the runtime type of the argument, as returned by GetType().
        /// It throws InvalidOperationException naming that type when no extension supports it.
        /// </summary>
        private IAboutWindowFactoryExtension GetAboutWindowFactoryExtension(object model)
        {
            Type modelType = model.GetType();
            if (!IsSupported(modelType))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Type '{0}' is not supported.", modelType.Name));
            }

            var extension = typeToSupportedExtension[modelType] as IAboutWindowFactoryExtension;
            if (extension != null)
            {
                return extension;
            }
            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not find factory extension for '{0}'.", modelType.Name));
        }

        /// <summary>
        /// Checks the cache first, then asks each extension in list order through FirstOrDefault,
        /// and stores the first match so later calls skip the scan. Unsupported types are not
        /// cached, so they are scanned again on every call.
        /// </summary>
        private bool IsSupported(Type modelObjType)
        {
            lock (typeToSupportedExtension)
            {
                if (typeToSupportedExtension[modelObjType] != null) return true;
                IAboutWindowFactoryExtension factoryExtension = Extensions.FirstOrDefault(vmf => vmf.IsSupported(modelObjType));
                if (factoryExtension == null)
                    return false;
                // Hashtable.Add throws on a duplicate key. The lock and the null check above
                // prevent a second add for the same type.
                typeToSupportedExtension.Add(modelObjType, factoryExtension);
                return true;
            }
        }

        /// <summary>
        /// Dispose for IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose when disposing flag is true
        /// </summary>
        /// <param name="disposing">flag to decide on disposing managed resources</param>
        private void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                CleanUpManagedResources();
            }

            disposed = true;
        }

        /// <summary>
        /// Used for clean up of managed resources
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {
            foreach (var value in Extensions)
            {
                value.Dispose();
            }
        }
    }
}
