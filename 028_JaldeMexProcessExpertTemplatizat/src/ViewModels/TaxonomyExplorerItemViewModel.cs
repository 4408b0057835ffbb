/*
 * Represents one node of the taxonomy explorer tree along with its children. The constructor marks
 * the item as loading, shows a loading note and runs the virtual OnInitialize. Update later fills
 * Items with child view models built through TaxonomyAdapter.GetViewModel, recursing through the
 * owner's GetTaxonomy, and then replaces the note with the template's identifier and version.
 * Non-constant items listen to their model's PropertyChanged to refresh NameToShow and stop
 * listening on cleanup. The item also supplies contextual help topics that depend on the hosting
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using System.Globalization;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.VisualDesign;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Communication.Messaging.Request;
using JaldeMex.ProcessExpert.Communication.Messaging.Response;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TaxonomyExplorerItemViewModel : CategorizerItemViewModel, IIncluded, IBaseTemplateProvider, INavigationItemViewModel, IDisposable, ClientEssentials.UIFramework.IContextualHelpProvider
    {
        #region --Private Members--

        /// <summary>
        /// Passed on to every child built in Update, and it supplies each child's taxonomy.
        /// </summary>
        private readonly TaxonomyExplorerOwnerViewModel owner;
        /// <summary>
        /// When false, the item subscribes to the model's PropertyChanged in OnInitialize and
        /// unsubscribes in cleanup. Children built by Update are always constant.
        /// </summary>
        private readonly bool isConstant;
        private BaseTemplate baseTemplate;

        #endregion


        #region --Public Properties--

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        [RaisePropertyChanged()]
        public ObservableCollection<TaxonomyExplorerItemViewModel> Items { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance has items.
        /// </summary>
        /// <value><c>true</c> if this instance has items; otherwise, <c>false</c>.</value>
        public bool HasItems { get { return this.Items.Count > 0; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is loading.
        /// </summary>
        /// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
        internal bool IsLoading { get; set; }


        /// <summary>
        /// Gets the name to show.
        /// </summary>
        /// <value>The name to show.</value>
        public override string NameToShow { get { return this.Model.GetValue<string>("Identifier"); } }


        /// <summary>
        /// Resolved from the model through Helper.GetBaseTemplate on first read and then cached. A
        /// null result is not cached, so it is looked up again on the next read.
        /// </summary>
        public BaseTemplate BaseTemplate
        {
            get
            {
                return this.baseTemplate ?? (this.baseTemplate = Helper.GetBaseTemplate((JaldeMex.ProcessExpert.Data.Entity)this.Model));
            }
        }

        /// <summary>
        /// Gets the input command.
        /// </summary>
        /// <value>The input command.</value>
        public ICommand InputCommand { get; set; }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public virtual IEnumerable<ICommand> Commands { get { return this.Frame.DomainObjectService.GetContextMenuCommands(this.Model, this); } }

        #endregion

        #region --Constructors--

        /// <summary>
        /// When isConstant is false, the model must implement INotifyPropertyChanged, because
        /// OnInitialize casts it in order to subscribe.
        /// </summary>
        public TaxonomyExplorerItemViewModel(Object model, IViewFrame viewFrame, bool isConstant, TaxonomyExplorerOwnerViewModel owner)
            : base(model, viewFrame)
        {
            this.owner = owner;
            this.isConstant = isConstant;
            this.IsLoading = true;
            this.AttachedInformation = String.Format(global::System.Globalization.CultureInfo.CurrentCulture, Strings.AttachedInformation, Strings.Loading);
            this.InputCommand = new InputBindingCommand(this.Context.ViewFrame, this.Model, this);
            this.Items = new ObservableCollection<TaxonomyExplorerItemViewModel>();
            // Calls the virtual OnInitialize from inside this constructor. An override therefore
            // runs before a derived type's own constructor body, while that type's fields are
            // still unset.
            this.Initialize();
        }

        #endregion

        #region --Private Methods---

        /// <summary>
        /// Updates the specified taxonomy objects.
        /// </summary>
        /// <param name="taxonomyObjects">The taxonomy objects.</param>
        internal void Update(IEnumerable<Entity> taxonomyObjects)
        {
            // Children are appended without clearing Items, so each call adds to whatever is
            // already there. Each child's own subtree is filled through the owner before the child
            // is added, which builds the tree depth-first.
            foreach (var entity in taxonomyObjects)
            {
                var childViewModel = TaxonomyAdapter.GetViewModel(this.Frame, entity, true, this.owner);

                childViewModel.Update(this.owner.GetTaxonomy(childViewModel));
                this.Items.Add(childViewModel);
            }

            this.IsLoading = false;
            // Reading BaseTemplate here triggers its lookup. This text uses the invariant culture,
            // while the constructor's loading text uses the current culture.
            this.AttachedInformation = string.Format(CultureInfo.InvariantCulture, Strings.AttachedInformation, string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, this.BaseTemplate.Identifier, this.BaseTemplate.Version));


        }
      
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.OnInitialize();
        }

        /// <summary>
        /// Initializes
        /// </summary>
        protected virtual void OnInitialize()
        {
            // For an Include, the graphic design comes from its Target, so the item is drawn like
            // the object it includes.
            this.GraphicDesign = this.Model is Include
                                     ? this.Context.GetGraphicDesign(((Include)this.Model).Target)
                                     : this.Context.GetGraphicDesign(this.Model);

            if (!this.isConstant)
                ((INotifyPropertyChanged)this.Model).PropertyChanged += this.OnModelPropertyChanged;
        }

        #endregion

        #region --IBaseTemplateProvider members--

        public JaldeMex.ProcessExpert.Templatization.BaseTemplate GetTargetBaseTemplate()
        {
            return this.BaseTemplate;
        }

        #endregion

        #region --Cleanup--

        protected override void CleanUpmanagedResources()
        {
            // Mirrors the subscription made in OnInitialize and depends on the same isConstant
            // flag.
            if (!this.isConstant)
                ((INotifyPropertyChanged)this.Model).PropertyChanged -= this.OnModelPropertyChanged;
            base.CleanUpmanagedResources();
        }

        #endregion

        #region --Event Handlers--

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to Identifier, the property NameToShow reads, raises NameToShow. Every
            // change is still passed to the base handler.
            if (e.PropertyName == "Identifier")
            {
                this.RaiseViewModelPropertyChanged("NameToShow");
            }
            base.OnModelPropertyChanged(sender, e);
        }
        #endregion

        #region --IContextualHelpProvider members--

        /// <summary>
        /// Picks the help topic from the DataContext of the source element. Composite and facet
        /// editors each get their own dependency tree topic, and anything else, including a
        /// non-FrameworkElement source, gets the general one.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var source = item.Source as FrameworkElement;

            if (source != null)
            {
                if (source.DataContext is CompositeEditorViewModel)
                    return new HelpContext("GT.CE.DependencyTreePane", false, string.Empty);

                if (source.DataContext is FacetEditorViewModel)
                    return new HelpContext("GT.FE.DependencyTreePane", false, string.Empty);
            }

            return new HelpContext("GT.DependencyTreePane", false, string.Empty);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // A Source that is not a FrameworkElement is not handled. Help invoked on the view
            // frame itself is left to other providers.
            return item.HelpItem == null && item.Source is FrameworkElement && !(((FrameworkElement)item.Source).DataContext is IViewFrame);
        }

        #endregion
    }


}
