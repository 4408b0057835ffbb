namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.Utilities.Comparers;

    /// <summary>
    /// Graphic Designer Factory.
    /// </summary>
    public class GraphicDesignFactory : IGraphicDesignFactory
    {
        /// <summary>
        /// Gets or sets the graphic design factory extensions of the loaded extension dll's.
        /// </summary>
        public IEnumerable<IGraphicDesignFactoryExtension> Providers { get; set; }

        /// <summary>
        /// The mapped types
        /// </summary>
        private readonly Dictionary<string, Type> mappedTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicDesignFactory"/> class.
        /// </summary>
        /// <param name="providers">The providers.</param>
        public GraphicDesignFactory(IEnumerable<IGraphicDesignFactoryExtension> providers)
        {
            this.Providers = providers;
        }

        /// <summary>
        /// Gets the graphic design for a specific model.
        /// </summary>
        /// <param name="type">The type to obtain a description for.</param>
        /// <param name="sender">The object to obtain the graphic design for.</param>
        /// <param name="attributes">Any attributes to associate with the request.</param>
        /// <returns>
        /// GraphicDesigner
        /// </returns>
        public GraphicDesign GetGraphicDesign(Type type, object sender, params object[] attributes)
        {
            // A non-null sender takes precedence and its runtime type replaces the given type.
            return sender == null ? this.GetGraphicDesign(type, attributes) : this.GetGraphicDesign(sender, attributes);
        }

        /// <summary>
        /// Gets the graphic design for a specific object.
        /// </summary>
        /// <param name="sender">Object which is requesting the graphic design.</param>
        /// <param name="attributes">Miscellaneous data associated with the request.</param>
        /// <returns>
        /// collection of graphic design loaded
        /// </returns>
        public GraphicDesign GetGraphicDesign(object sender, params object[] attributes)
        {
            // Sender must not be null because its runtime type is read. The attributes are not
            // passed on to the providers.
            return GetDesignTypeProvided(this.Providers, sender.GetType(), sender);
        }

        /// <summary>
        /// Gets the graphic design for a type.
        /// </summary>
        /// <param name="type">The type to obtain a description for.</param>
        /// <param name="attributes">Any attributes to associate with the request.</param>
        /// <returns>
        /// collection of graphic design loaded
        /// </returns>
        public GraphicDesign GetGraphicDesign(Type type, params object[] attributes)
        {
            return GetDesignTypeProvided(this.Providers, type, null);
        }

        /// <summary>
        /// Gets the graphic design for a type using its full name to retrieve the type.
        /// </summary>
        /// <param name="type">The type to obtain a description for.</param>
        /// <param name="attributes">Any attributes to associate with the request.</param>
        /// <returns>
        /// graphic designer
        /// </returns>
        public GraphicDesign GetGraphicDesign(string type, params object[] attributes)
        {
            return GetDesignTypeProvided(this.Providers, this.GetType(type), null);
        }

        /// <summary>
        /// Gets the type from the extensions repository or from the mapping.
        /// </summary>
        /// <param name="fullname">The fullname.</param>
        /// <returns>it finds type </returns>
        private Type GetType(string fullname)
        {
            Type type = null;
            // Only successful lookups are cached, so an unknown name is looked up again on every
            // call.
            if (this.mappedTypes.ContainsKey(fullname))
            {
                type = this.mappedTypes[fullname];
            }
            else
            {
                type = UiExtensionsRepository.AssemblyType(fullname);
                if (type != null)
                {
                    this.mappedTypes.Add(fullname, type);
                }
            }

            return type;
        }

        /// <summary>
        /// Get design for a model type, and based on the view that was provided.
        /// </summary>
        /// <param name="providers">The providers.</param>
        /// <param name="type">The model type to find the design for.</param>
        /// <param name="sender">Object to which graphic design is attached.</param>
        /// <param name="attributes">attributes with which graphic design is attached.</param>
        /// <returns>
        /// The Grapich Design.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any error when loading a DLL will throw an error. So we surpress and continue through the list.")]
        private static GraphicDesign GetDesignTypeProvided(IEnumerable<IGraphicDesignFactoryExtension> providers, Type type, object sender, params object[] attributes)
        {
            GraphicDesign design = null;

            // some derived types could be with higher level interface, so all this logic should be applied for all plugins
            var designs =
                providers.Where(provider => provider.CanProvideGraphicDesign(type, sender, attributes))
                         .Select(provider => provider.GetGraphicDesign(type, sender, attributes)).ToList();

            // If no provider returns a design, null is returned.
            if (designs.Any(i => i != null))
            {
                // based on the knowledge of such hierarchy every graphic designer is attached to a type, for every design the base type of the object is found
                var types = designs.Where(o => o != null).Select(o => o.TypeDesigned).ToList();
                // The design whose type sorts first under TypeComparer wins; when designs share
                // that type, the first provider in enumeration order is chosen.
                types.Sort(new TypeComparer());
                design = designs.FirstOrDefault(o => o != null && o.TypeDesigned == types[0]);
            }

            return design;
        }
    }
}
