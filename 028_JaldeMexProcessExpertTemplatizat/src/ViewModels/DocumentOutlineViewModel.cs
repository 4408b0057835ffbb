/*
 * Builds the document outline pane, which groups the graph's elements into five categories:
 * parameters, elements, interfaces, functions and values. On the first editor startup,
 * UpdateContent creates a CollectionAdapter over Context.Graph.Elements that produces one child
 * view model per element. It then creates the categories and files each child under the category
 * its model type maps to. The adapter's add and delete events keep category children and
 * visibility in step afterwards. The mapper dictionary is shared by category lookup, visibility
 * updates and the multiselection check, and dragging is allowed only for a single excluded
 * element.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class DocumentOutlineViewModel : CategorizerEditorViewModel, IContextualHelpProvider
    {
        internal enum CategoryType
        {
            None,
            Parameter,
            Elements,
            Function,
            InputValues,
            Interfaces
        }

        /// <summary>
        /// Created in UpdateContent, so it is null until the first startup; CleanUpmanagedResources
        /// checks for that.
        /// </summary>
        private CollectionAdapter<GraphObject, DocumentOutlineChildViewModel> adapter;
        /// <summary>
        /// One category view model per category type; CreateCategory adds to it with
        /// Dictionary.Add, so creating the same type twice throws, which is why GetCategory checks
        /// ContainsKey first.
        /// </summary>
        private readonly Dictionary<CategoryType, DocumentOutlineCategoryViewModel> mapper = new Dictionary<CategoryType, DocumentOutlineCategoryViewModel>();

        public DocumentOutlineViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            ToolName = Strings.DocumentOutLine;
            AllowClose = true;
        }

        public override void OnEditorStartup()
        {
            AllowDrag = true;
            // IsStartupComplete makes the content get built only on the first call, while
            // AllowDrag is set on every call.
            if (!IsStartupComplete)
            {
                UpdateContent();
            }
            IsStartupComplete = true;
        }

        private void UpdateContent()
        {
            // Both event handlers are attached before adapter.Collection is read, so elements
            // added later still reach a category.
            adapter = new CollectionAdapter<GraphObject, DocumentOutlineChildViewModel>(Frame, Context.Graph.Elements) { IgnoreIndex = true };
            adapter.ItemDeleted += ItemDeleted;
            adapter.ItemAdded += ItemAdded;
            // The categories must exist before items are placed; a child whose model type maps to
            // None is left out of every category and never shown.
            var collection = CreateCategories();
            foreach (var item in adapter.Collection)
            {
                var category = GetCategory(item.GraphObject.Model.GetType());
                if(category != null)
                    category.Children.Add(item);
            }
            // Empty categories are hidden; additions and deletions run this again so that
            // visibility follows later changes.
            PurgeCategoriesVisibility();
            Categories = collection;
        }

        private ObservableCollection<CategorizerCategoryViewModel> CreateCategories()
        {
            // The display order is parameters, elements, interfaces, functions, values, matching
            // the priorities 0 to 4 set in CreateCategory.
            return new ObservableCollection<CategorizerCategoryViewModel>
            {
                CreateCategory(CategoryType.Parameter) ,  
                CreateCategory(CategoryType.Elements) , 
                CreateCategory(CategoryType.Interfaces) ,
                CreateCategory(CategoryType.Function) , 
                CreateCategory(CategoryType.InputValues)
            };
        }

        private DocumentOutlineCategoryViewModel CreateCategory(CategoryType type)
        {
            GraphicDesign design;
            // The default branch handles Parameter, and also any other type passed in, with
            // priority 0.
            var priority = 0;
            switch (type)
            {
                case CategoryType.Elements:
                    priority = 1;
                    design = new GraphicDesign { Name = Strings.Elements, GraphicResourceKey = "TwsIconElements" };
                    break;
                case CategoryType.Function:
                    priority = 3;
                    design = new GraphicDesign { Name = Strings.Functions, GraphicResourceKey = "TwsIconTransformation" };
                    break;
                case CategoryType.InputValues:
                    priority = 4;
                    design = new GraphicDesign { Name = Strings.Values, GraphicResourceKey = "TwsIconInputValue" };
                    break;
                case CategoryType.Interfaces:
                    priority = 2;
                    design = new GraphicDesign { Name = Strings.Interfaces, GraphicResourceKey = "TwsIconNested" };
                    break;
                default:
                    design = new GraphicDesign
                    {
                        Name = Strings.Parameters,
                        GraphicResourceKey = "TwsIconParameter"                       
                    };
                    break;
            }
            // Each new category is registered in mapper before it is returned, which is what lets
            // GetCategory find it by type.
            var result = new DocumentOutlineCategoryViewModel(design, Frame) { Priority = priority };
            mapper.Add(type, result);
            return result;
        }

        public void PurgeCategoriesVisibility()
        {
            foreach (var category in mapper.Values)
            {
                // A category is visible only while it has at least one child, so a category
                // emptied by deletions is hidden again.
                category.IsVisible = category.Children.Any();
            }
        }

        private void ItemAdded(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The added child is taken from sender and not from the event arguments.
            var item = (DocumentOutlineChildViewModel)sender;
            var category = GetCategory(item.GraphObject.Model.GetType());
            if (category != null)
                category.Children.Add(item);
            PurgeCategoriesVisibility();
        }

        private void ItemDeleted(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each deleted item is removed from whichever category contains it, checking every
            // category against every old item.
            foreach (var category in Categories)
            {
                foreach (var item in e.OldItems)
                {
                    if (category.Children.Contains(item))
                        category.Children.Remove((CategorizerChildViewModel) item);
                }
            }
            PurgeCategoriesVisibility();
        }

        private DocumentOutlineCategoryViewModel GetCategory(Type type)
        {
            var categoryType = GetCategoryType(type);
            // Types mapping to None get no category, so ItemAdded and UpdateContent skip them.
            if (categoryType == CategoryType.None) return null;
            return mapper.ContainsKey(categoryType) ? mapper[categoryType] : CreateCategory(categoryType);
        }

        internal static CategoryType GetCategoryType(Type type)
        {
            // The tests run in order and the first match wins, so a type that derives from bases
            // in two groups lands in the earlier group, with parameters checked first and input
            // values last.
            if (type.IsClassOrSubclass(typeof(Parameter)) || type.IsClassOrSubclass(typeof(DeferredParameter)) || type.IsClassOrSubclass(typeof(DeferredSelection)))
            {
                return CategoryType.Parameter;
            }
            if (type.IsClassOrSubclass(typeof(Constituent)) || type.IsClassOrSubclass(typeof(Include)))
            {
                return CategoryType.Elements;
            }
            if (type.IsClassOrSubclass(typeof(Function)))
            {
                return CategoryType.Function;
            }
            if (type.IsClassOrSubclass(typeof(IncludedPort)) || type.IsClassOrSubclass(typeof(DeferredPort)))
            {
                return CategoryType.Interfaces;
            }
            return type.IsClassOrSubclass(typeof(InputValue)) ? CategoryType.InputValues : CategoryType.None;            
        }

        public override DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            var data = dragDropInformation.DragSource as DocumentOutlineChildViewModel;
            // The drag is cancelled when the source is not an outline child, when its element is
            // not excluded, or when more than one element is selected in the elements category.
            if (data == null || !data.GraphObject.IsExcluded || CheckMultiselectionElements())
            {
                Helper.CancelDrag();
                return null;
            }
            // The drag message is filled with the entry's display name.
            return Helper.ValidDrag(string.Format(CultureInfo.InvariantCulture, Strings.MsgxDropExcludedElement, data.NameToShow));
        }

        private bool CheckMultiselectionElements()
        {
            DocumentOutlineCategoryViewModel category;
            if (mapper.TryGetValue(CategoryType.Elements, out category) && category != null)
            {
                // Only children of the elements category are counted: for example, two selected
                // elements give a count of 2, which blocks the drag, and one selected element
                // gives 1, which allows it.
                if (category.Children.OfType<DocumentOutlineChildViewModel>().Count(i => i.GraphObject.IsSelected) > 1)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void CleanUpmanagedResources()
        {
            if (adapter != null)
            {
                // Handlers are detached before the adapter is disposed, so no event reaches this
                // view model while it is being torn down.
                adapter.ItemDeleted -= ItemDeleted;
                adapter.ItemAdded -= ItemAdded;
                adapter.Dispose();
            }
            base.CleanUpmanagedResources();
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.DocumentOutlinePane", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return (item.HelpItem == null);
        }
    }
}
