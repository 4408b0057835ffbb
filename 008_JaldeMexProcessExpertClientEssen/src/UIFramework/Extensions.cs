using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ToolSlots;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// FrameLauncherFactory extension provider implementation.
    /// </summary>
    public class DefaultFrameLauncherFactoryExtensionProvider : IFrameLauncherFactoryExtensionProvider, IClientExtension
    {
        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Gets or sets the frame launcher factory extension.
        /// </summary>
        /// <value>
        /// The frame launcher factory extension.
        /// </value>        
        public IFrameLauncherFactoryExtension FrameLauncherFactoryExtension { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultFrameLauncherFactoryExtensionProvider" /> class.
        /// </summary>
        /// <param name="frameLauncherFactoryExtension">The frame launcher factory extension.</param>
        public DefaultFrameLauncherFactoryExtensionProvider(IFrameLauncherFactoryExtension frameLauncherFactoryExtension)
        {
            FrameLauncherFactoryExtension = frameLauncherFactoryExtension;
        }
    }

    /// <summary>
    /// FrameLauncherFactory extension provider implementation.
    /// </summary>
    public class FrameLauncherExtensionProvider<T> : IExtensionProvider where T : IFrameLauncherFactoryExtension, new()
    {
        /// <summary>
        /// Gets the extension instance.
        /// </summary>
        /// <returns></returns>
        public IClientExtension GetExtensionInstance()
        {
            // The Metadata property of the new provider is left null here.
            return new DefaultFrameLauncherFactoryExtensionProvider(new T());
        }
    }

    /// <summary>
    /// AboutWindowFactory extension provider implementation.
    /// </summary>
    public class DefaultAboutWindowFactoryExtensionProvider : IAboutWindowFactoryExtensionProvider, IClientExtension
    {
        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Gets or sets the about window factory extension.
        /// </summary>
        /// <value>
        /// The about window factory extension.
        /// </value>
        public IAboutWindowFactoryExtension AboutWindowFactoryExtension { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultAboutWindowFactoryExtensionProvider" /> class.
        /// </summary>
        /// <param name="aboutWindowFactoryExtension">The about window factory extension.</param>
        public DefaultAboutWindowFactoryExtensionProvider(IAboutWindowFactoryExtension aboutWindowFactoryExtension)
        {
            AboutWindowFactoryExtension = aboutWindowFactoryExtension;
        }
    }

    /// <summary>
    /// Disposable extension for about window factory extension provider.
    /// </summary>
    public abstract class DisposableAboutWindowFactoryExtension : IAboutWindowFactoryExtension, IDisposable
    {
        /// <summary>
        /// If this object is being disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Gets the key value pairs.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="frame">The frame.</param>
        /// <returns></returns>
        public abstract IList<Tuple<string, int>> GetKeyValuePairs(Type type, IViewFrame frame);

        /// <summary>
        /// Gets the maximum instance count.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="frame">The frame.</param>
        /// <returns></returns>
        public abstract int GetMaximumInstanceCount(Type type, IViewFrame frame);

        /// <summary>
        /// Gets the current instance count.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="frame">The frame.</param>
        /// <returns></returns>
        public abstract int GetCurrentInstanceCount(Type type, IViewFrame frame);

        /// <summary>
        /// Checks whether this extension supports the given model object type.
        /// </summary>
        /// <param name="modelObjType">The model object type.</param>
        /// <returns></returns>
        public abstract bool IsSupported(Type modelObjType);
       
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or 
        /// resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This class has no finalizer; the call keeps any finalizer a subclass adds from
            // running after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">set to <value>true</value> while disposing the object.</param>
        private void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls harmless; cleanup runs at most once.
            if (this.disposed)
            {
                return;
            }

            // Only called with true here, so cleanup always runs on the first Dispose.
            if (disposing)
            {
                this.CleanUpManagedResources();
            }

            this.disposed = true;
        }

        /// <summary>
        /// Cleanup the managed resources.
        /// </summary>
        protected virtual void CleanUpManagedResources()
        {            
        }
    }

    /// <summary>
    /// AboutWindowFactory extension provider implementation.
    /// </summary>
    public class AboutWindowExtensionProvider<T> : IExtensionProvider where T : IAboutWindowFactoryExtension, new()
    {
        /// <summary>
        /// Gets the extension instance.
        /// </summary>
        /// <returns></returns>
        public IClientExtension GetExtensionInstance()
        {
            return new DefaultAboutWindowFactoryExtensionProvider(new T());
        }
    }
}
