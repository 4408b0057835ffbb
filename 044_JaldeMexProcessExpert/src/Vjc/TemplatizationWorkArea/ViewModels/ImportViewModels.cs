/*
 * Resolves content-catalog conflicts found during an import. Handle opens a modal dialog whose
 * view model creates one content entry per conflict item, selecting the first entry. Each entry
 * lets the user keep the current content or take the new one. For the chosen side, the entry lists
 * the genies that the kept catalog lacks. When the dialog returns Yes, ResolveCatalog writes
 * Replace or Override changes into the import's generated catalog and passes it to Resolve; any
 * other result resolves with null. Content catalogs read from the import file are cached per
 * content name for the resolver's lifetime.
 */
namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.Collections.Extensions;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
    using JaldeMex.ProcessExpert.Utilities.Extensions;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
    using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using System.Xml.XPath;

    public class ImportConflictResolverViewModel : ConflictResolver
    {
        public ImportConflictResolverViewModel(object conflict, TemplatizationContext context, Action<MessageBoxResult, object> invoke)
            : base(conflict, context, invoke) { }
        /// <summary>
        /// Both casts throw InvalidCastException if the base was built with another conflict or
        /// target type.
        /// </summary>
        public ContentCatalogConflict ContentCatalogConflict { get { return (ContentCatalogConflict)Conflict; } }
        public ImportViewModel Import { get { return (ImportViewModel)Target; } }

        public override void Handle()
        {
            var dialog = new ModalDialogWithFeedback() { Width = 830d, Height = 612d, CommandHeader = VjcTemplatizationTexts.LxImportxResolveContentsConflict };
            var icdvm = new ImportConflictResolverDialogViewModel(this, Context.ViewFrame, dialog);
            var selection = Context.ShowDialog(dialog, icdvm);
            // The catalog is built only on Yes, so a cancelled dialog leaves CatalogGenerated
            // untouched.
            Resolve(selection, selection == MessageBoxResult.Yes ? this.ResolveCatalog(icdvm.Contents) : null);
        }

        /// <summary>
        /// Changes the import's CatalogGenerated element itself and returns that same element.
        /// Taking the new content records Replace from the existing content to the imported one.
        /// Keeping the current content first repoints the imported entry to the existing signature,
        /// then records Override in the opposite direction.
        /// </summary>
        private XElement ResolveCatalog(IEnumerable<ImportConflictResolverContentViewModel> conflicts)
        {
            var targetCatalog = ((ImportViewModel)Target).CatalogGenerated;
            foreach (var content in conflicts)
            {
                if (content.UseNew)
                    XCatalog.CreateChange(targetCatalog, "Replace", typeof(GlobalContent).FullName, content.Conflict.ConflictContent, content.Conflict.Content);
                else
                {
                    // First throws InvalidOperationException if no Contents/Content element
                    // carries the entry's signature. Example: imported signature A, existing B, so
                    // the element signed A is rewritten to B.
                    targetCatalog.XPathSelectElements("Contents/Content").First(c => c.TryGetValue("Signature") == content.Signature).SetElementValue("Signature", content.ConflictSignature);
                    XCatalog.CreateChange(targetCatalog, "Override", typeof(GlobalContent).FullName, content.Conflict.Content, content.Conflict.ConflictContent);
                }
            }
            return targetCatalog;
        }

        /// <summary>
        /// Keyed by content name, so each catalog.xml is read from the import file at most once per
        /// resolver.
        /// </summary>
        private readonly Dictionary<string, XElement> catalogs = new Dictionary<string, XElement>();
        public XElement GetContentCatalog(string content)
        {
            if (catalogs.ContainsKey(content))
                return catalogs[content];

            // The catalog is read from the Stream folder of the content inside the import file;
            // the document's root element is what gets cached.
            XElement xml = XDocument.Load(Sbk.GetStream(Import.File, $@".\Stream\{content}\catalog.xml")).Elements().FirstOrDefault();
            catalogs.Add(content, xml);
            return xml;
        }
    }

    public class ImportConflictResolverDialogViewModel : ViewModelBaseWithContext, IContextualHelpProvider
    {
        private readonly IModalDialogFeedback dialog;
        public ImportConflictResolverDialogViewModel(ImportConflictResolverViewModel resolver, IViewFrame frame, IModalDialogFeedback dialog)
            : base(frame)
        {
            this.dialog = dialog;
            Resolver = resolver;
            ResolveCommand = new RelayCommand<object>(ResolveExecuted);
            // LoadConflicts must run first, because Contents[0] throws ArgumentOutOfRangeException
            // when the conflict has no items. Setting IsSelected calls back into
            // OnSelectionChange, which fills that entry's conflict list.
            LoadConflicts();
            Contents[0].IsSelected = true;
        }

        public ImportConflictResolverViewModel Resolver { get; private set; }

        private readonly ObservableCollection<ImportConflictResolverContentViewModel> contents = new ObservableCollection<ImportConflictResolverContentViewModel>();
        public ObservableCollection<ImportConflictResolverContentViewModel> Contents { get { return contents; } }

        private ImportConflictResolverContentViewModel selected = null;
        public ImportConflictResolverContentViewModel Selected
        {
            get { return selected; }
            set { selected = value; RaiseViewModelPropertyChanged("Selected"); }
        }


        private RelayCommand<object> resolveCommand;
        public RelayCommand<object> ResolveCommand
        {
            get { return resolveCommand; }
            set { resolveCommand = value; RaiseViewModelPropertyChanged("ResolveCommand"); }
        }

        /// <summary>
        /// Drops the previous entry's list so only the selected entry holds one. A null content
        /// would throw at RefreshConflicts.
        /// </summary>
        public void OnSelectionChange(ImportConflictResolverContentViewModel content)
        {
            if (Selected != null)
                Selected.ConflictsCollection = null;
            Selected = content;
            Selected.RefreshConflicts();
        }

        /// <summary>
        /// Reports Yes through the dialog feedback; that result is what makes Handle build the
        /// resolved catalog.
        /// </summary>
        private void ResolveExecuted(object args)
        {
            if (dialog != null)
                dialog.Invoked(MessageBoxResult.Yes);
        }

        private void LoadConflicts()
        {
            foreach (ContentCatalogConflictItem conflict in Resolver.ContentCatalogConflict.Conflicts)
                Contents.Add(new ImportConflictResolverContentViewModel(conflict, this));
        }

        protected override void CleanUpmanagedResources()
        {
            ResolveCommand = null;
            base.CleanUpmanagedResources();
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
           => new HelpContext("GT.ResolveContentsConflictDialog", false, "");

        /// <summary>
        /// Only requests without a specific help item fall back to this dialog's fixed help
        /// context.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
           => item.HelpItem == null;
    }

    public class ImportConflictResolverContentViewModel : ViewModelBase, IDesignedObject
    {
        private readonly ImportConflictResolverDialogViewModel owner;
        private readonly List<ImportConflictResolverGenieViewModel> currentCollection = new List<ImportConflictResolverGenieViewModel>();
        /// <summary>
        /// useNew starts true and useCurrent false, and both setters keep the two flags opposite,
        /// so the new content is chosen until the user switches.
        /// </summary>
        private bool useNew = true;
        private readonly List<ImportConflictResolverGenieViewModel> newCollection = new List<ImportConflictResolverGenieViewModel>();
        public ContentCatalogConflictItem Conflict { get; private set; }
        public string Signature { get; private set; }
        public string ConflictSignature { get; private set; }
        public GraphicDesign GraphicDesign { get; set; }
        public string CurrentVersion { get; private set; }
        public string NewVersion { get; private set; }

        private string nameToShow;
        public string NameToShow
        {
            get { return nameToShow; }
            set { nameToShow = value; RaiseViewModelPropertyChanged(nameof(NameToShow)); }
        }

        private bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaiseViewModelPropertyChanged(nameof(IsSelected));
                if (value)
                    owner.OnSelectionChange(this);
            }
        }

        private bool useCurrent = false;
        /// <summary>
        /// An unchanged value returns early, without notifications or recomputing. Otherwise, the
        /// other flag is set to the opposite, both properties are raised so paired radio bindings
        /// stay consistent, and the conflict list is rebuilt for the new side.
        /// </summary>
        public bool UseCurrent
        {
            get { return useCurrent; }
            set
            {
                if (useCurrent == value)
                    return;
                useCurrent = value;
                useNew = !value;
                RaiseViewModelPropertyChanged(nameof(UseCurrent));
                RaiseViewModelPropertyChanged(nameof(UseNew));
                RefreshConflicts();
            }
        }
        /// <summary>
        /// Mirror of UseCurrent with the same early return and paired notifications.
        /// </summary>
        public bool UseNew
        {
            get { return useNew; }
            set
            {
                if (useNew == value)
                    return;
                useNew = value;
                useCurrent = !value;
                RaiseViewModelPropertyChanged(nameof(UseNew));
                RaiseViewModelPropertyChanged(nameof(UseCurrent));
                RefreshConflicts();
            }
        }

        public List<ImportConflictResolverGenieViewModel> CurrentCollection { get { return currentCollection; } }
        public List<ImportConflictResolverGenieViewModel> NewCollection { get { return newCollection; } }

        /// <summary>
        /// One static design is shared by every content entry.
        /// </summary>
        private static readonly GraphicDesign ContentDesing = new GraphicDesign(typeof(ImportConflictResolverContentViewModel), typeof(ImportConflictResolverContentViewModel), "IxContent");

        private ObservableCollection<ImportConflictResolverGenieViewModel> conflictsCollection;
        public ObservableCollection<ImportConflictResolverGenieViewModel> ConflictsCollection           
        {
            get { return conflictsCollection; }
            set { conflictsCollection = value; RaiseViewModelPropertyChanged(nameof(ConflictsCollection)); }
        }

        /// <summary>
        /// Signature and NewVersion come from the imported content, while ConflictSignature and
        /// CurrentVersion come from the existing content. The current genies are read from the
        /// conflict's own genie list. The new genies come from the import's base templates whose
        /// Contains(Signature) is true, wrapped in a Templates element so GetGenies can read both
        /// lists the same way.
        /// </summary>
        public ImportConflictResolverContentViewModel(ContentCatalogConflictItem conflict, ImportConflictResolverDialogViewModel owner)
            : base(owner.Context.ViewFrame)
        {
            this.owner = owner;
            Conflict = conflict;
            Signature = conflict.Content.TryGetValue("Signature");
            NewVersion = conflict.Content.TryGetValue("Version");

            ConflictSignature = conflict.ConflictContent.TryGetValue("Signature");
            CurrentVersion = conflict.ConflictContent.TryGetValue("Version");

            NameToShow = conflict.Content.TryGetValue("Identifier");
            GraphicDesign = ContentDesing;

            currentCollection = GetGenies(Conflict.Genies);
            newCollection = GetGenies(new XElement("Templates",
                owner.Resolver.Import.BaseTemplates.Where(t => t.Contains(Signature)).Select(t => t.ToCatalogElement())
                ));
        }

        /// <summary>
        /// Each child element becomes one genie view model. Its name is TemplateFormat filled with
        /// Identifier and Version using the invariant culture. Its attached information is
        /// GenieElementType without its first '/' segment; for example, "x/Lib/Pump" gives
        /// "Lib/Pump".
        /// </summary>
        private List<ImportConflictResolverGenieViewModel> GetGenies(XElement xmlGenies)
        {
            return xmlGenies.Elements().Select(genie => new ImportConflictResolverGenieViewModel(
                string.Format(System.Globalization.CultureInfo.InvariantCulture, JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings.TemplateFormat, genie.TryGetValue("Identifier"), genie.TryGetValue("Version")),
                string.Join("/", genie.TryGetAttributeValue("GenieElementType").Split('/').Skip(1)), null, Frame)).ToList();
        }

        /// <summary>
        /// Lists the genies of the side being dropped that are missing from the side being kept.
        /// Keeping current checks the new genies against the existing catalog; taking new checks
        /// the current genies against the imported content's catalog.
        /// </summary>
        private ObservableCollection<ImportConflictResolverGenieViewModel> GetConflicts()
        {
            var collection = UseCurrent ? NewCollection : CurrentCollection;
            var catalog = UseCurrent ? Conflict.ConflictCatalog : owner.Resolver.GetContentCatalog(Signature);
            var toReturn = new ObservableCollection<ImportConflictResolverGenieViewModel>();

            // A genie counts as missing when the XPath finds no matching node. Example: Library
            // "Lib" and Genie "Pump" give //Library[@Identifier='Lib']/Genie[@Identifier='Pump'],
            // and a count of 0 keeps that genie.
            var conflicts = collection.Select(genie => new { genie, query = $"//Library[@Identifier='{genie.Library}']/Genie[@Identifier='{genie.Genie}']" }).
                Select(c => new { c.genie, exist = ((IEnumerable)catalog.XPathEvaluate(c.query)).Count() }).
                Where(c => c.exist == 0).Select(c => c.genie);

            foreach (var conflict in conflicts)
                toReturn.Add(conflict.GetWithConflict(string.Format(System.Globalization.CultureInfo.CurrentCulture, VjcTemplatizationTexts.MsgxImportxConflictxGenie, conflict.AttachedInformation)));

            return toReturn;
        }

        /// <summary>
        /// The whole collection is replaced rather than edited, and the setter's notification makes
        /// the view rebind.
        /// </summary>
        public void RefreshConflicts() => ConflictsCollection = GetConflicts();
    }

    public class ImportConflictResolverGenieViewModel : ViewModelBase, IDesignedObject
    {
        private static readonly GraphicDesign GenieDesing = new GraphicDesign(typeof(ImportConflictResolverContentViewModel), typeof(ImportConflictResolverContentViewModel), "TwsVjcGenieDesign");

        private readonly string nameToShow;
        public string NameToShow => this.nameToShow;
        private readonly string attachedInformation;
        public string AttachedInformation => this.attachedInformation;
        private readonly string conflictDescription;
        public string ConflictDescription => this.conflictDescription;
        /// <summary>
        /// AttachedInformation must contain a '/', or Genie throws IndexOutOfRangeException;
        /// Library then takes the first segment and Genie the second.
        /// </summary>
        public string Library => AttachedInformation.Split('/')[0];
        public string Genie => AttachedInformation.Split('/')[1];
        public GraphicDesign GraphicDesign { get; set; }

        public ImportConflictResolverGenieViewModel(string name, string type, string conflict, IViewFrame frame) : base(frame)
        {
            this.nameToShow = name;
            this.attachedInformation = type;
            this.conflictDescription = conflict;
            GraphicDesign = GenieDesing;
        }

        /// <summary>
        /// Returns a new instance with the same name and type and the given description, leaving
        /// this one unchanged.
        /// </summary>
        public ImportConflictResolverGenieViewModel GetWithConflict(string conflict)
            => new ImportConflictResolverGenieViewModel(nameToShow, attachedInformation, conflict, Frame);
    }
}
