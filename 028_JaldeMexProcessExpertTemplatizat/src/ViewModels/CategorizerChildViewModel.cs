/*
 * Represents a leaf item in a categorizer tree that declares itself a drag source. It adds no
 * state of its own: its constructors pass a design, a model or only a frame to the shared item
 * base, and its GetData hands back no data object.
 */
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CategorizerChildViewModel : CategorizerItemViewModel, IDragSource
    {
       #region [Constructors]
        /// <summary> 
        /// Default Constructor. 
        /// </summary> 
        /// <param name="design">The <paramref name="GraphicDesign" /> of the category.</param> 
        /// <param name="viewFrame">The containment frame for the current Version instance.</param> 
        public CategorizerChildViewModel(GraphicDesign design, IViewFrame viewFrame)
            : base(design, viewFrame)
        {
        }
		
        #endregion

        #region [Constructors]

        public CategorizerChildViewModel(IViewFrame viewFrame) : base(viewFrame)
        {
        }

        protected CategorizerChildViewModel(object model, IViewFrame viewFrame)
			: base(model, viewFrame)
        {
        }

		#endregion

       #region [Methods]

       /// <summary>
       /// Returns null for every drag. CategorizerViewModel, also a drag source, builds a data
       /// object around the dragged item in its own GetData.
       /// </summary>
       public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        #endregion
    }
}
