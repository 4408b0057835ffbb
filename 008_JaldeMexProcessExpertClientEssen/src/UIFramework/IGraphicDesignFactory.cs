using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
// using JaldeMex.ProcessExpert.Commons; (no such namespace; nothing of it is used)

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    ///  This interface must be implemented by the service responsible for providing GraphicDesigns.
    /// </summary>
    public interface IGraphicDesignFactory
    {
        /// <summary>
        /// Gets the providers of GraphicDesigns.
        /// </summary>
        IEnumerable<IGraphicDesignFactoryExtension> Providers { get; }

        /// <summary>
        /// Returns a Generic Design for the specified type.<br/>
        /// If type is null or if no design is found for this type, it will try to find a provider to build a design for
        /// the specified sender and arguments.<br/>
        /// If none is found, it will returns an unknown design.
        /// </summary>
        /// <param name="type">The design type</param>
        /// <param name="sender">The sender of the call to the design service. Could be a ViewModel</param>
        /// <param name="attributes">Parameter used to retrieve the appropriate design</param>
        /// <returns>The appropriate <see cref="GraphicDesign"/></returns>
        GraphicDesign GetGraphicDesign(Type type, object sender, params object[] attributes);

        /// <summary>
        /// Return a <b>Resources.GenericDesign</b> for the specified Entity type.<br/>
        /// If no design is found for this type, it will try to find a provider to build a design for the specified sender and arguments.<br/>
        /// If none is found, it will returns an unknown design.
        /// </summary>
        /// <param name="sender">The sender of the call to the design service. Could be a ViewModel</param>
        /// <param name="attributes">Parameter used to retrieve the appropriate design</param>
        /// <returns>The appropriate <see cref="GraphicDesign"/></returns>
        GraphicDesign GetGraphicDesign(object sender, params object[] attributes);

        /// <summary>
        /// Returns a Generic Design for the specified type.
        /// </summary>
        /// <param name="type">The design type</param>
        /// <param name="attributes">Parameter used to retrieve the appropriate design</param>
        /// <returns>The appropriate <see cref="Design.GraphicDesign"/> or null if no design is found</returns>
        GraphicDesign GetGraphicDesign(Type type, params object[] attributes);

        /// <summary>
        /// Returns a Generic Design for the specified type.
        /// </summary>
        /// <param name="type">The design type</param>
        /// <param name="attributes">Parameter used to retrieve the appropriate design</param>
        /// <returns>The appropriate <see cref="Design.GraphicDesign"/> or null if no design is found</returns>
        GraphicDesign GetGraphicDesign(string type, params object[] attributes);
    }
}
