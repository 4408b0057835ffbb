using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design
{
    /// <summary>
    /// The graphic design type extension.
    /// </summary>
    public static class GraphicDesignTypeExtension
    {
        /// <summary>
        /// Gets the graphic design for the type <paramref name="type" />.
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="viewFrame">
        /// The view frame.
        /// </param>
        /// <param name="e">
        /// Extra info.
        /// </param>
        /// <returns>
        /// The <see cref="GraphicDesign" />.
        /// </returns>
        public static GraphicDesign GetGraphicDesign(this Type type, IViewFrame viewFrame, params object[] e)
        {
            // This overload passes a null sender, so a resource lookup that depends on the sender
            // gets none.
            return GetGraphicDesign(type, viewFrame, null, e);
        }

        /// <summary>
        /// Gets the graphic design for the type <paramref name="type" />.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="viewFrame">The view frame.</param>
        /// <param name="sender">The sender of the resource call.</param>
        /// <param name="e">
        /// Extra info.
        /// </param>
        /// <returns>
        /// The <see cref="GraphicDesign" />.
        /// </returns>
        public static GraphicDesign GetGraphicDesign(this Type type, IViewFrame viewFrame, object sender, params object[] e)
        {
            // The view frame, its content and its graphics must all be non-null, or this throws.
            // The lookup itself is done by the frame's graphics provider.
            return viewFrame.Content.Graphics.GetGraphicDesign(type, sender, e);
        }
    }
}
