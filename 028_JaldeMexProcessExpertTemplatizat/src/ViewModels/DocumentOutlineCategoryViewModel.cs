/*
 * Represents a document outline category that displays its graphic design's name and supplies
 * contextual help. It accepts only help requests that carry no specific help item. GetHelpContext
 * builds a help context from the same fixed arguments for any request.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class DocumentOutlineCategoryViewModel : CategorizerCategoryViewModel, IContextualHelpProvider
    {
        #region [Properties]

        public override string NameToShow
        {
            // Reads the name straight from GraphicDesign, which the only constructor sets from its
            // design argument.
            get { return GraphicDesign.Name; }
        }

        #endregion

        #region [Constructors]

        /// <summary> 
        /// Default Constructor. 
        /// </summary> 
        /// <param name="design">The <paramref name="GraphicDesign" /> of the category.</param> 
        /// <param name="viewFrame">The containment frame for the current Version instance.</param> 
        public DocumentOutlineCategoryViewModel(GraphicDesign design, IViewFrame viewFrame)
            : base(design, viewFrame)
        {
        }

        #endregion

        #region [Methods]

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.DocumentOutlinePane", false, "");
        }


        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {           
            // Accepts the request only when no help item is attached, leaving item-specific
            // requests to other providers.
            return item.HelpItem == null;            
        } 

        #endregion
    }
}
