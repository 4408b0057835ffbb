/*
 * Presents one graph element as an entry in the document outline, supplying its display name,
 * icon, attached version information, navigation commands and contextual help. The constructor
 * stores the deferred flag and the element, then runs Initialize, which calls the overridable
 * OnInitialize before building the input command and the attached information. Only after that
 * does it create a DeferredExtension for deferred entries; that extension then supplies the name
 * and raises NameToShow through its callback. Non-deferred entries read their name from a property
 * of the element and listen to the element's PropertyChanged, which CleanUpmanagedResources
 * detaches again, disposing the extension for deferred entries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.Extensions;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class DocumentOutlineChildViewModel : CategorizerChildViewModel, IExcludedElementProvider, IContextualHelpProvider
    {
        /// <summary>
        /// When true, the name comes from DeferredExtension instead of an element property, and
        /// OnInitialize skips the PropertyChanged subscription and the display binding.
        /// </summary>
        private readonly bool isDeferred;
        /// <summary>
        /// Property of the element shown as the entry text: "Value" for input values, "Identifier"
        /// otherwise; it is set only for non-deferred entries and stays null for deferred ones.
        /// </summary>
        private string bindingNameToShow;

        public GraphElementViewModel GraphObject { get; private set; }

        public ICommand InputCommand { get; set; }

        public DeferredExtension DeferredExtension { get; private set; }

        public override string NameToShow
        {
            get
            {
                // Deferred entries read DeferredExtension, which is assigned only as the
                // constructor's last step.
                return !isDeferred
                           ? GraphObject.GetValue<string>(bindingNameToShow)
                           : DeferredExtension.DisplayName;
            }
        }

        public virtual bool IsExcluded
        {
            // Deferred entries never report themselves as excluded here, while GetExcludedElement
            // and Commands check GraphObject.IsExcluded directly.
            get { return !isDeferred && GraphObject.IsExcluded; }
        }

        public virtual IEnumerable<ICommand> Commands
        {
            get
            {
                // Excluded elements offer no commands; otherwise the element's left-double-click
                // triggers for the navigation tool are returned.
                if (GraphObject.IsExcluded) return null;
                return Frame.DomainObjectService.GetCommandTriggersCommands(GraphObject.Model, GraphObject, null, CommandTriggers.LeftDoubleClick, true, "Tws.$NavigationTool");
            }
        }

        public DocumentOutlineChildViewModel(GraphElementViewModel sender, IViewFrame viewFrame, bool isDeferred)
            : base(viewFrame)
        {
            this.isDeferred = isDeferred;
            GraphObject = sender;
            Initialize();

            // This runs after Initialize, so OnInitialize and GetAttachedInformation run while
            // DeferredExtension is still null; its callback re-raises NameToShow whenever the
            // extension reports a change.
            if (isDeferred)
                DeferredExtension = new DeferredExtension(sender.Model, sender.EditorContext, o => RaiseViewModelPropertyChanged("NameToShow"));
        }

        private void Initialize()
        {
            OnInitialize();
            InputCommand = new InputBindingCommand(Context.ViewFrame, GraphObject.Model, GraphObject, "Tws.$NavigationTool");
            AttachedInformation = GetAttachedInformation();
        }

        protected virtual void OnInitialize()
        {
            // Deferred entries take their icon from the model and return early, so they neither
            // subscribe to the element nor get a display binding.
            if(isDeferred)
            {
                GraphicDesign = Context.GetGraphicDesign(GraphObject.Model);
                return;
            }

            // Included templates show the graphic design of their target base template instead of
            // their own model's design.
            GraphicDesign = GraphObject is IIncludedTemplate
                                ? Context.GetGraphicDesign(((IIncludedTemplate)GraphObject).GetTargetBaseTemplate())
                                : Context.GetGraphicDesign(GraphObject.Model);
            GraphObject.PropertyChanged += OnModelPropertyChanged;
            bindingNameToShow = GetDisplayBinding();
        }

        private string GetDisplayBinding()
        {
            return GraphObject is GraphInputValueViewModel ? "Value" : "Identifier";
        }

        private string GetAttachedInformation()
        {
            // Only IIncluded elements get attached information; when the target base template is
            // null, null identifier and version are passed into the version text.
            var model = GraphObject as IIncluded;
            if (model == null) return null;
            var target = model.GetTargetBaseTemplate();
            // The inner version text uses the current culture, and the outer attached-information
            // text uses the invariant culture.
            return string.Format(CultureInfo.InvariantCulture, Resources.Base.Strings.AttachedInformation, string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.VersionInformation, target == null ? null : target.Identifier, target == null ? null : target.Version));
        }

        public Element GetExcludedElement()
        {
            return GraphObject.IsExcluded ? GraphObject.Model : null;
        }

        protected override void CleanUpmanagedResources()
        {
            if(isDeferred)
            {
                DeferredExtension.Dispose();
            }
            GraphObject.PropertyChanged -= OnModelPropertyChanged;
            base.CleanUpmanagedResources();
        }

        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // NameToShow is raised only when the changed property is the one the name is read
            // from, and the event is then passed on to the base class.
            if (e.PropertyName == bindingNameToShow)
            {
                RaiseViewModelPropertyChanged("NameToShow");
            }
            base.OnModelPropertyChanged(sender, e);
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.DocumentOutlinePane", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is handled only when no specific help item is given; GetHelpContext then
            // returns the outline pane's context.
            return (item.HelpItem == null);
        }
    }
}
