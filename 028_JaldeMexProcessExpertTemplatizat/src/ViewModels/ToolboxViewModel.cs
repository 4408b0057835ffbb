using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// ViewModel for a Toolbox independent of the Editor
    /// </summary>
    public class ToolboxViewModel : CategorizerViewModel,
                                    IToolViewer,
                                    IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolboxViewModel"/> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public ToolboxViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            ToolName = Strings.Toolbox;
        }

        #region IDragSource Members

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns source object for gived <see cref="DragDropInformation"/></returns>
        public override System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // The payload is always a one-element list of children, so drop targets can read a
            // single type for any number of items. A non-child source yields a list holding null.
            return new DataObject(typeof(IEnumerable<ToolboxChildViewModel>), new List<ToolboxChildViewModel> { dragDropInformation.DragSource as ToolboxChildViewModel });
        }

        /// <summary>
        /// Determines whether this instance can drag the specified drag drop information.
        /// </summary>
        /// <param name="dragDropInformation"></param>
        /// <returns><see cref="DragStatus"/> indicating validity for passed <see cref="DragDropInformation"/> object</returns>
        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Only toolbox children can be dragged; for anything else the drag is cancelled and no
            // status is returned.
            var dragObject = dragDropInformation.DragSource as ToolboxChildViewModel;
            if (dragObject == null)
            {
                Helper.CancelDrag();
                return null;
            }
            // The check asks whether adding one more object of this type would pass the template's
            // limit, and it is keyed by the design type's full name.
            if (dragObject.Context.IsTemplateObjectLimitExceeded(dragObject.GraphicDesign.Type.FullName, 1))
            {
                return Helper.InvalidDrag(string.Format(CultureInfo.InvariantCulture, Strings.MaxLimitExceeded, dragObject.NameToShow));
            }
            return Helper.ValidDrag(string.Format(CultureInfo.InvariantCulture, Strings.DragOverFeedbackToolbox, dragObject.NameToShow));
        }
        #endregion

        #region methods

        /// <summary>
        /// Called when editor is opened
        /// </summary>
        public override void OnEditorStartup()
        {
            AllowDrag = true;
            // Without supported objects the toolbox stays empty, and IsStartupComplete is never
            // set because that line is only reached after content is built.
            if (Context.SupportedObjects == null)
            {
                return;
            }
            UpdateContent(Context.SupportedObjects);
            IsStartupComplete = true;
        }

        /// <summary>
        /// Updates the content for the given supported types.
        /// </summary>
        /// <param name="parsedTypes">The supported types.</param>
        private void UpdateContent(IEnumerable<string> parsedTypes)
        {
            // A null argument throws in ToArray before the null test on the next line can run.
            var parsedTypesArray = parsedTypes as string[] ?? parsedTypes.ToArray();
            if (parsedTypes == null || !parsedTypesArray.Any())
                return;
            // Designs are sorted by CategoryOrder before grouping, and group by keeps the order of
            // first appearance, so categories come out in that order. Each design must carry
            // CategoryOrder, Category and CategoryResourceKey attributes, or the dictionary lookup
            // throws.
            var query = from d in (from parsed in parsedTypesArray
                                   select Context.GetGraphicDesign(parsed)
                                   ).ToList()
                        orderby d.Attributes["CategoryOrder"]
                        select d;

            var categories = from d in query
                             group d by d.Attributes["Category"] into g
                             select g;
            ObservableCollection<CategorizerCategoryViewModel> nodes = new ObservableCollection<CategorizerCategoryViewModel>();
            foreach (var category in categories)
            {
                if (category.Any())
                {
                    var node = new ToolboxCategoryViewModel(new GraphicDesign
                    {
                        Name = category.Key.ToString(),
                        GraphicResourceKey = category.First().Attributes["CategoryResourceKey"].ToString()
                    }, Frame);

                    // Inside a category, items are sorted by name and not by CategoryOrder.
                    foreach (var w in from e in category orderby e.Name select e)
                    {
                        node.Children.Add(new ToolboxChildViewModel(w, Frame));
                    }
                    nodes.Add(node);
                }
            }
            // The whole collection is replaced at once rather than changed item by item.
            Categories = nodes;
        }

        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>Help context description for lifetime drill down Editors.</returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var element = item.Source as FrameworkElement;
            if (element != null)
            {
                if (element.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext("GT.CE.ToolBoxPane", false, "");
                }
                if (element.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext("GT.FE.ToolBoxPane", false, "");
                }
                if (element.DataContext is InterfaceEditorViewModel)
                {
                    return new HelpContext("GT.IE.ToolBoxPane", false, "");
                }
                if (element.DataContext is ToolboxEditorViewModel)
                {
                    return new HelpContext("GT.CE.ToolBoxPane", false, "");
                }
            }
            return new HelpContext("GT.ToolBoxPane", false, "");
        }

        /// <summary>
        /// Determines whether this instance can handle the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>if this instance can handle the specified item returns <c>true</c>, otherwise <c>false</c>.</returns>
        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Unlike the category and child providers, this handles any item that has no help
            // item, whatever its data context is.
            return item.HelpItem == null;
        }

        #endregion
    }
}
