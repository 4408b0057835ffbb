namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.Commands;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using JaldeMex.ProcessExpert.Utilities.WPF;

    /// <summary>
    /// View Model responsible to show data about a new template and create it.
    /// </summary>
    public class NewTemplateViewModel : DialogViewModel, ILocationConsumer
    {
        /// <summary>
        /// root node.
        /// </summary>
        private Root root;

        /// <summary>
        /// callback to be invoked on template created.
        /// </summary>
        private readonly Action<BaseTemplate> feedback;

        /// <summary>
        /// name buffer.
        /// </summary>
        private string identifier;

        /// <summary>
        /// command buffer.
        /// </summary>
        private List<IContextMenuCommand> commands;

        /// <summary>
        /// buffer containing the full locations name.
        /// </summary>
        private string fullLocationsName = string.Empty;

        /// <summary>
        /// buffer containing the categorizer view model.
        /// </summary>
        private CategorizerViewModel categorizerViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="NewTemplateViewModel" /> class.
        /// </summary>
        /// <param name="feedback">The feedback.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="dialog">The dialog.</param>
        public NewTemplateViewModel(Action<BaseTemplate> feedback, IViewFrame frame, IModalDialogFeedback dialog)
            : base(null, frame, dialog)
        {
            // Null is allowed here; OnActionExecuted checks for null before it calls this, so a
            // caller can skip the notification.
            this.feedback = feedback;

            // Starts as empty rather than null, so a binding shows a blank box. Trying OK with it
            // still blank gives the empty-name error, not a crash.
            this.Identifier = string.Empty;

            // The lock message shows while the root is fetched and the toolbox is built. Load is
            // the only place that sets IsLock to false.
            this.LockMessage = Strings.MsgxRetrievingInformation;

            this.Description = Strings.MsgxDialogxNew;

            this.Locations = new List<Group>();

            // This runs asynchronously. Until GotRoot runs, the location is the empty list set
            // just above and no toolbox exists.
            this.Context.Execute(new GetOrCreateRoot(), this.GotRoot);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [RaisePropertyChanged]
        public string Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                if (this.identifier == value)
                {
                    return;
                }

                this.identifier = value;
                this.RaiseViewModelPropertyChanged("Identifier");
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        public string Version
        {
            get
            {
                return "1.0.0";
            }
        }

        /// <summary>
        /// Gets the locations.
        /// </summary>
        /// <value>The locations.</value>
        public List<Group> Locations { get; private set; }

        /// <summary>
        /// Gets or sets the supported objects.
        /// </summary>
        /// <value>The supported objects.</value>
        public List<string> SupportedObjects { get; set; }

        /// <summary>
        /// Gets or sets the menu commands.
        /// </summary>
        /// <value>The menu commands.</value>
        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.commands;
            }

            set
            {
                if (Equals(this.commands, value))
                {
                    return;
                }

                this.commands = value;
                this.RaiseViewModelPropertyChanged("MenuCommands");
            }
        }

        /// <summary>
        /// Fulls the name of the locations.
        /// </summary>
        /// <value>The full name of the locations.</value>
        public string FullLocationsName
        {
            get
            {
                return this.fullLocationsName;
            }

            set
            {
                this.fullLocationsName = value;
                this.RaiseViewModelPropertyChanged("FullLocationsName");
            }
        }

        /// <summary>
        /// Gets or sets the categorizer model.
        /// </summary>
        /// <value>The categorizer model.</value>
        [RaisePropertyChanged]
        public CategorizerViewModel CategorizerViewModel
        {
            get
            {
                return this.categorizerViewModel;
            }

            set
            {
                if (Equals(this.categorizerViewModel, value))
                {
                    return;
                }

                this.categorizerViewModel = value;
                this.RaiseViewModelPropertyChanged("CategorizerViewModel");
            }
        }

        /// <summary>
        /// Loads the supported types and builds the toolbox.
        /// </summary>
        private void Load(object sender)
        {
            try
            {
                // This is a synchronous query on a thread-pool thread, so the UI thread is not
                // blocked. Any exception here or in building the toolbox closes the dialog instead
                // of leaving it locked.
                this.SupportedObjects = this.Context.SyncQuery<List<string>>(new GetSupportedTypes { Target = this.root });
                this.GenerateCollection();
                this.UpdateMenu();
                // The unlock comes last, so the user can only act once the toolbox and the menu
                // are both in place.
                this.IsLock = false;
            }
            catch (System.Exception)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Generates the collection.
        /// </summary>
        private void GenerateCollection()
        {
            // With no supported types, CategorizerViewModel stays null. CanActionExecute then
            // refuses OK, so nothing can be created.
            if (this.SupportedObjects == null || !this.SupportedObjects.Any())
            {
                return;
            }

            var styles = new CategorizerViewModel(this.Context.ViewFrame);

            // Items are sorted by CategoryOrder before grouping. Grouping keeps first-seen order,
            // so the categories come out in CategoryOrder order. Every design must carry the
            // CategoryOrder, Category and CategoryResourceKey attributes.
            var groupedList = from item in this.SupportedObjects.Select(parsed => this.Context.GetGraphicDesign(parsed)).ToList()
                              orderby item.Attributes["CategoryOrder"]
                              group item by item.Attributes["Category"];

            // Only the first child of the first category is preselected. SelectedType takes the
            // first selected element, so a type is chosen by default.
            var isFirstSelected = false;

            foreach (var data in groupedList)
            {
                if (!data.Any())
                {
                    continue;
                }

                // The category icon comes from the first item in the group, so all items in a
                // category are expected to share one CategoryResourceKey.
                var category = new ToolboxCategoryViewModel(new GraphicDesign { Name = data.Key.ToString(), GraphicResourceKey = data.First().Attributes["CategoryResourceKey"].ToString() }, this.Frame);
                foreach (var element in from child in data orderby child.Name select new ToolboxChildViewModel(child, this.Frame))
                {
                    if (!isFirstSelected)
                    {
                        isFirstSelected = true;
                        element.IsSelected = true;
                    }

                    category.Children.Add(element);
                }

                styles.Categories.Add(category);
            }

            this.CategorizerViewModel = styles;
        }

        /// <summary>
        /// Updates the location.
        /// </summary>
        /// <param name="group">The group.</param>
        public void UpdateLocation(IEnumerable<Group> group)
        {
            // The sequence is copied to a list here. If group is null, this throws.
            this.Locations = group.ToList();
            // The display name is built from the locations ordered by Identifier, so the text does
            // not depend on the order the user picked them in.
            this.FullLocationsName = Helper.GetFullNameLocation(Locations.OrderBy(l => l.Identifier));
        }

        /// <summary>
        /// Updates the menu.
        /// </summary>
        protected void UpdateMenu()
        {
            // The old commands are cleaned up before they are replaced, so the previous set is not
            // left alive.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands =
                this.Context.ViewFrame.DomainObjectService.GetCommandTriggersCommands(
                    null,
                    this,
                    null,
                    CommandTriggers.HierarchyTree,
                    true).ToList();
        }

        /// <summary>
        /// Determines whether [can action executed] [the specified arguments].
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///     <c>true</c> if [can action executed] [the specified arguments]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool CanActionExecute(object args)
        {
            // Only the OK button is gated here. Cancel and other results are always allowed.
            if (!Equals(args, MessageBoxResult.OK))
            {
                return true;
            }

            // SelectedType reads CategorizerViewModel without a null check, so this guard must
            // come before it.
            if (this.CategorizerViewModel == null)
            {
                return false;
            }

            if (this.SelectedType() == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Called when [action executed].
        /// </summary>
        /// <param name="args"></param>
        protected override void ActionExecuted(object args)
        {
            if (!Equals(args, MessageBoxResult.OK))
            {
                this.Close();
                return;
            }

            // IsNullOrWhiteSpace on its own already covers the null and empty cases.
            if (string.IsNullOrEmpty(this.Identifier) || string.IsNullOrWhiteSpace(this.Identifier))
            {
                this.Context.Error(string.Format(CultureInfo.CurrentCulture, Strings.TitleFormat, Strings.LxNoNameTag, this.Version, TextResources.LabelError), string.Format(CultureInfo.CurrentCulture, Strings.EmptyValueError, Strings.Identifier), null);
                return;
            }

            // At least one location is needed because the template is created in each location in
            // Targets.
            if ((this.Locations == null) || !this.Locations.Any())
            {
                this.Context.Error(string.Format(CultureInfo.CurrentCulture, Strings.TitleFormat, this.Identifier, this.Version, TextResources.LabelError), Strings.MsgxErrorxNoLocations, null);
                return;
            }

            var type = this.SelectedType();
            if (type == null)
            {
                return;
            }

            // OnActionExecuted closes the dialog only on success. On failure the dialog stays
            // open, so the user can correct the input.
            this.Context.Execute(new CreateTemplateTargets { Targets = this.Locations.Cast<object>().ToList(), Type = type, Identifier = this.Identifier }, this.OnActionExecuted, TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
        }

        /// <summary>
        /// Gets the selected type.
        /// </summary>
        /// <returns></returns>
        private string SelectedType()
        {
            // Only ToolboxChildViewModel children are looked at, and the first selected one wins.
            var selected = from category in this.CategorizerViewModel.Categories from element in category.Children.OfType<ToolboxChildViewModel>() where element.IsSelected select new { category, element };

            // The result is the full CLR type name of the graphic design, or null when nothing is
            // selected.
            return selected.Select(s => s.element).Select(element => element.GraphicDesign.Type.FullName).FirstOrDefault();
        }

        /// <summary>
        /// Called when [action executed].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="e"></param>
        private void OnActionExecuted(CommandInvocation invocation, object[] e)
        {
            var result = invocation.Result as ResultObject<BaseTemplate>;

            if ((result == null) || !result.IsSuccess)
            {
                return;
            }

            if (this.feedback != null)
            {
                // The callback gets the created template before the dialog closes.
                this.feedback.Invoke(result.Result);
            }

            this.Close();
        }

        /// <summary>
        /// Performs the clean up of all unmanaged resources
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Gots the root.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="args">The args.</param>
        private void GotRoot(CommandInvocation invocation, object[] args)
        {
            var result = invocation.Result as ResultObject<Root>;
            if ((result == null) || !result.IsSuccess || (result.Result == null))
            {
                // When the root cannot be fetched, the dialog goes into an error state. Load never
                // runs, so the dialog stays locked.
                this.ErrorState = true;
                return;
            }

            this.root = result.Result;
            // The root is the default location until the user picks others through UpdateLocation.
            this.UpdateLocation(new List<Group> { this.root });

            // Loading moves to the thread pool because Load runs a synchronous query.
            ThreadPool.QueueUserWorkItem(this.Load);
        }
    }
}
