/*
 * Represents one usage object as a leaf entry under a used-by template entry. Its name comes from
 * the model's identifier, and every include uses the same fixed graphic design. For an included
 * port, the attached text shows PortA or PortB of the port's interface, depending on the port's
 * role. Contextual help uses the same keys and the same acceptance rule as the parent template
 * entry.
 */
using System.Globalization;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CompositeEditors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.FacetEditors;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Class FindUsagesIncludeViewModel.
    /// </summary>
    /// <seealso cref="CategorizerChildViewModel" />
    /// <seealso cref="IContextualHelpProvider" />
    public class FindUsagesIncludeViewModel : CategorizerChildViewModel, IContextualHelpProvider
    {
        #region Properties

        /// <summary>
        /// Gets the name to show.
        /// </summary>
        /// <value>The name to show.</value>
        public override string NameToShow => ((IIdentifiable)Model).Identifier;   

        #endregion

        #region Constructors

        /// <summary>
        /// The model must implement IIdentifiable, or reading NameToShow throws an invalid cast.
        /// </summary>
        public FindUsagesIncludeViewModel(object model, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            // The design is the same whatever the model's type.
            GraphicDesign = new GraphicDesign(typeof(Entity), typeof(Entity), "IxTwsxUsage");

            // Only included ports get attached information; for any other model it is left unset.
            if (model is IncludedPort port)
            {
                // Role In shows the interface's PortA; any other role shows PortB.
                AttachedInformation = string.Format(CultureInfo.InvariantCulture, Strings.AttachedInformation, port.Role == RoleType.In ? port.Interface.PortA : port.Interface.PortB);
            }
        }
        #endregion

        /// <summary>
        /// The key choice matches the template entry: composite editor, then facet editor, else the
        /// general key.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var src = item.Source as FrameworkElement;
            if (src != null)
            {
                if (src.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext(@"GT.CE.UsedByPane", false);
                }
                if (src.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext(@"GT.FE.UsedByPane", false);
                }
            }
            return new HelpContext(@"GT.UsedByPane", false);

        }

        /// <summary>
        /// Handled only when no help item is set and the source is not a frame itself; a Source
        /// that is not a FrameworkElement is not handled.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return (item.HelpItem == null) && item.Source is FrameworkElement && (!(((FrameworkElement)item.Source).DataContext is IViewFrame));
        }
    }
}
