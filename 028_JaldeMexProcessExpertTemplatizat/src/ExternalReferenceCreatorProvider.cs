namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using TemplatizationWorkArea.ViewModels.ExternalReferences;
    using Utilities.Extensions;

    /// <summary>
    /// Defines the ExternalReferenceCreatorProvider class
    /// </summary>
    public abstract class ExternalReferenceCreatorProvider : ObservableViewModelBase, IExternalReferenceCreatorProvider
    {
        /// <summary>
        /// The known types
        /// </summary>
        private readonly Dictionary<Type, Type> mapper = new Dictionary<Type, Type>();

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Gets the known types
        /// </summary>
        protected Dictionary<Type, Type> Mapper
        {
            // Derived providers register pairs here: key is the entity type handled, value is the
            // creator type built for it.
            get
            {
                return this.mapper;
            }
        }

        /// <summary>
        /// the method <see cref="CanProvideViewModelCreator"/> is responsible to
        /// Determines whether a derived ExternalReferenceCreatorProvider can provide a ExternalReferenceCreator for the sender
        /// </summary>
        /// <param name="sender">
        /// the sender
        /// </param>
        /// <param name="context">
        /// The context
        /// </param>
        /// <returns>
        /// true if provier can provide a view model creator, other wise false.
        /// </returns>
        public virtual bool CanProvideViewModelCreator(object sender, ExternalReferencesSystemViewModel context)
        {
            // True if the sender's type equals or derives from any registered key; an empty mapper
            // always gives false.
            return this.Mapper.Reverse().Any(map => sender.GetType().IsClassOrSubclass(map.Key));
        }

        /// <summary>
        /// the method <see cref="GetViewModelCreatorInfo"/> is responsible to 
        /// Gets the view model creator information.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="context">
        /// the context
        /// </param>
        /// <returns>
        /// returns the view model creator
        /// </returns>
        public virtual ExternalReferenceCreator GetViewModelCreatorInfo(object sender, ExternalReferencesSystemViewModel context)
        {
            // Keys are tried in reverse registration order, so for a sender matching several keys,
            // the last one added wins. The creator type must have a constructor taking a single
            // Type, which gets the key. If nothing matches, or the created object is not an
            // ExternalReferenceCreator, null is returned.
            return this.Mapper.Reverse().Where(type => sender.GetType().IsClassOrSubclass(type.Key)).Select(type => Activator.CreateInstance(type.Value, new object[] { type.Key })).FirstOrDefault() as ExternalReferenceCreator;
        }
    }
}
