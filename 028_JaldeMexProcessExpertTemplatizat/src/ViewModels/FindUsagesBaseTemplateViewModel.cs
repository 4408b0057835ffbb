/*
 * Represents one base template that uses another template, as an entry in the used-by tree. The
 * entry shows the template's identifier and its version. It offers the domain context-menu
 * commands unless the entry is temporal, and holds one child entry per usage object it was given.
 * The children are built once, in the constructor, and share this entry's frame. Contextual help
 * picks a key from the kind of view model bound to the element that asked for help. The entry also
 * exposes its own model as the target base template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CompositeEditors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.FacetEditors;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Class FindUsagesBaseTemplateViewModel.
    /// </summary>
    /// <seealso cref="CategorizerCategoryViewModel" />
    /// <seealso cref="INavigationItemViewModel" />
    /// <seealso cref="IIncluded" />
    /// <seealso cref="IBaseTemplateProvider" />
    /// <seealso cref="IContextualHelpProvider" />
    public class FindUsagesBaseTemplateViewModel : CategorizerCategoryViewModel, INavigationItemViewModel, IIncluded, IBaseTemplateProvider, IContextualHelpProvider
    {
        #region Properties

        /// <summary>
        /// Re-types the model handed to the base constructor as the BaseTemplate this entry was
        /// built from.
        /// </summary>
        public new BaseTemplate Model => (BaseTemplate)base.Model;

        /// <summary>
        /// Gets the name to be shown.
        /// </summary>
        /// <value>The name to be shown.</value>
		public override string NameToShow
        {
            get
            {
                // Only the identifier is shown; the version goes to AttachedInformation instead.
                return Model.Identifier;
            }
        }

        /// <summary>
        /// Gets the commands to be attached in the context menu of the treeview item.
        /// </summary>
        /// <value>The commands.</value>
        public virtual IEnumerable<ICommand> Commands
        {
            get
            {
                // A temporal entry is disabled and gets an empty list, so its context menu offers
                // nothing.
                if (IsDisable)
                {
                    IEnumerable<IContextMenuCommand> commands = new List<IContextMenuCommand>();
                    return commands;
                }
                // The commands are queried anew on every read, passing the model and this view
                // model.
                return Frame.DomainObjectService.GetContextMenuCommands(Model,this, null, true);
            }
        }

        /// <summary>
        /// Gets or sets the input command.
        /// </summary>
        /// <value>The input command.</value>
        public ICommand InputCommand { get; set; }
        #endregion

        #region Constructors

        public FindUsagesBaseTemplateViewModel(BaseTemplate model, IEnumerable<object> includes, bool isTemporal, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            // Set first, since the Commands getter branches on it.
            IsDisable = isTemporal;

            GraphicDesign = Context.GetGraphicDesign(model);

            // The version is formatted into the resource pattern with the invariant culture, so
            // the text does not vary with the user's locale.
            AttachedInformation = string.Format(CultureInfo.InvariantCulture, Strings.AttachedInformation, model.Version);

            InputCommand = new InputBindingCommand(Context.ViewFrame, Model, this);

            // Children are filled last, once the entry's own state is set; a null includes would
            // throw in the foreach.
            Initialize(includes);
        }
        #endregion

        private void Initialize(IEnumerable<object> includes)
        {
            foreach (var item in includes)
            {
                // Each usage object becomes one child, in the order given, sharing this entry's
                // frame.
                Children.Add(new FindUsagesIncludeViewModel(item, Frame));
            }
        }

        public BaseTemplate GetTargetBaseTemplate()
        {
            // The target is the entry's own template; no lookup is done.
            return Model;
        }
        /// <summary>
        /// Checks the composite editor first, then the facet editor, and falls back to the general
        /// used-by key when neither matches or the source is not a FrameworkElement.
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
        /// A help source that is not a FrameworkElement is not handled.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Declines when a help item is already set, or when the element is bound to a frame
            // itself; for example, a FrameworkElement whose DataContext is an IViewFrame returns
            // false.
            return (item.HelpItem == null) && item.Source is FrameworkElement && (!(((FrameworkElement)item.Source).DataContext is IViewFrame));
        }


    }
}
