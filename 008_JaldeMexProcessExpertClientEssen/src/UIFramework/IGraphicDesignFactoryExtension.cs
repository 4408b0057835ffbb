using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
// using JaldeMex.ProcessExpert.Commons; (no such namespace; nothing of it is used)

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// A provider of <see cref="Design.GraphicDesign">GraphicDesign</see> objects.
    /// </summary>
    public interface IGraphicDesignFactoryExtension : IResourceProvider, IClientExtension
    {
        /// <summary>
        /// Determines whether this instance can design the specified design type.
        /// </summary>
        /// <param name="type">The design type needed (can be NULL).</param>
        /// <param name="sender">The design let know about who need an design, can be used to retrieve the design information (can be NULL).</param>
        /// <param name="args">
        /// The design (due to proper design) requires more information than the called. These informations are the requested design already typed. 
        /// They can be used to query a Version, Translation, Alternity, Mode or State.
        /// </param>
        /// <returns>
        ///   <c>true</c> if this instance can design the specified type otherwise, <c>false</c>.
        /// </returns>
        bool CanProvideGraphicDesign(Type type, object sender, params object[] args);

        /// <summary>
        /// Return a <see cref="Design.GraphicDesign">GraphicDesign</see> object depending on parameters.
        /// </summary>
        /// <param name="type">The design type needed (can be NULL).</param>
        /// <param name="sender">The design <i>reason</i> can be set via a <see cref="ViewModel">View model</see> for example, or via a <see cref="Entity">Entity</see>. This MUST not be <i>NULL</i>.</param>
        /// <param name="args">Optional information containing informations about requested Version, Translation ...</param>
        /// <returns>A <see cref="Design.GraphicDesign">GraphicDesign</see> object.</returns>
        GraphicDesign GetGraphicDesign(Type type, object sender, params object[] args);
    }
}
