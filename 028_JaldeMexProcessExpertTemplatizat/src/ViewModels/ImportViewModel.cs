using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.BaseLib.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Utilities.CachingBase.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Specialization of <see cref="CatalogDialogViewModel"/> to show the catalog to import.
    /// </summary>
    public class ImportViewModel : CatalogDialogViewModel, IContextualHelpProvider, IFeedbackHandler
    {
        /// <summary>
        /// The catalog in hierarchy mode.
        /// </summary>
        private XElement hierarchyCatalog;

        /// <summary>
        /// The catalog in flat mode.
        /// </summary>
        private XElement flatCatalog;

        /// <summary>
        /// The domain of importing sbk.
        /// </summary>
        private XElement importDomain;

        /// <summary>
        /// Gets the name of improted file.
        /// </summary>
        public string File { get; private set; }

        /// <summary>
        /// Gets the catalog with the new elements.
        /// </summary>
        public XElement CatalogGenerated { get; private set; }

        /// <summary>
        /// Gets the import target.
        /// </summary>
        public Group Target
        {
            get { return (Group)base.Target; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportViewModel"/> class.
        /// </summary>
        /// <param name="target">
        /// The target group for import.
        /// </param>
        /// <param name="frame">The frame.</param>
        /// <param name="dialog">
        /// the model dialog interface.
        /// </param>
        public ImportViewModel(Group target, IViewFrame frame, IModalDialogFeedback dialog)
            : base(new List<Entity> { target }, frame, dialog)
        {
            // Any target that is not the Root is cast to Node, so a Group that is neither would
            // throw here.
            RootName = Target is Root ? TextResources.LabelTemplateExplorer : ((Node)Target).Identifier;
            ActionDescription = TextResources.Import;
            LockMessage = string.Format(CultureInfo.CurrentCulture, Resources.Base.Strings.LoadingMessage, Resources.Base.Strings.Catalog);
            EmptyFlatListMessage = Resources.Base.Strings.MsgxEmptyImportTemplates;
            EmptyTreeListMessage = Resources.Base.Strings.MsgxEmptyImport;
            DialogDescription = Resources.Base.Strings.MsgxImportDialog;
            PasswordWarningVisible = false;
            ShowState = true;
        }

        /// <summary>
        /// Gets the catalog of .sbk file to import.
        /// </summary>
        protected override void GetOriginalCatalog()
        {
            string searchPattern = Target is Root ? Resources.Base.Strings.TemplateExplorer : ((Node)Target).Identifier;
            XElement xmlCatalog = null;
            // A null file name means the user gave no package to load, so the dialog goes into
            // error state with no message.
            File = Sbk.Load(searchPattern);

            if (File == null)
            {
                ErrorState = true;
                return;
            }

            var headerDialog = new MessageDialog { CommandHeader = TextResources.Import, AssociatedTargets = Target != null ? new List<object> { Target } : null };
            XElement domain;
            try
            {
                Helper.CofigureHeaderDialog(Context, headerDialog);
                // Loading can fail on a malformed package or on missing parts inside it; both
                // cases show the exception text and stop.
                xmlCatalog = Sbk.GetCatalogFromSbk(File, true, out domain);
            }
            catch (FileFormatException ex)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this, 
                    ex.Message, 
                    headerDialog.Title, 
                    headerDialog.IconKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop,
                    MessageBoxResult.OK,
                    false);

                ErrorState = true;
                return;
            }
            catch (NullReferenceException ex)
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                    this,
                    ex.Message,
                    headerDialog.Title,
                    headerDialog.IconKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Stop,
                    MessageBoxResult.OK,
                    false);
                
                ErrorState = true;
                return;
            }

            // A null catalog with no exception is taken as a package from a version too old to
            // import.
            if (xmlCatalog == null)
            {
                TemplatizationContext.Error(this, headerDialog.Title, Resources.Base.Strings.MsgxImportxVersionConflictxOldVersion, headerDialog.IconKey);
                ErrorState = true;
                return;
            }

            // The package domain is kept so that CheckVersion can compare it with the server
            // domain once synchronising ends.
            importDomain = domain;
            SynchronizeCatalogWithServer(xmlCatalog, null);
        }

        /// <summary>
        /// Loads the templates classifying and applying conflict operations.
        /// </summary>
        /// <param name="xmlCatalog">catalog</param>
        /// <returns>the observable collection.</returns>
        protected override ObservableCollection<CatalogBaseTemplateViewModel> LoadTemplates(XElement xmlCatalog)
        {
            ObservableCollection<CatalogBaseTemplateViewModel> templates = base.LoadTemplates(xmlCatalog);

            // Conflicts are registered only after the base class has built every template, so each
            // conflicting template is seen once.
            foreach (CatalogBaseTemplateViewModel template in templates.Where(t => t.HasConflict))
            {
                template.RegisterConflict();
            }

            return templates;
        }

        /// <summary>
        /// Load the catalog and assign to dialog state flags.
        /// </summary>
        /// <param name="catalog">Xml object from catalog.</param>
        /// <param name="args">array of objects.</param>
        protected override void LoadCatalog(XElement catalog, object[] args)
        {
            base.LoadCatalog(catalog, args);
            // Each mode keeps its own loaded catalog so switching back between modes can reuse it
            // without another server round trip.
            if (HierarchyEnabled)
            {
                hierarchyCatalog = catalog;
                return;
            }

            flatCatalog = catalog;
        }

        /// <summary>
        /// Callback that is called after finish the catalog genarated. Update view model state as lock 
        /// when the catalog is verifying.
        /// </summary>
        /// <param name="catalog">Xml object from catalog.</param>
        protected override void OnCatalogGenerated(XElement catalog)
        {
            // The dialog stays locked through verification, resolution and upload; every failure
            // path has to clear IsLock again.
            CatalogGenerated = catalog;
            IsLock = true;
            LockMessage = Resources.Base.Strings.MsgxImportxVerifying;
            Context.Execute(
                new ImportVerifier { Catalog = CatalogGenerated }, 
                OnCatalogVerified);
        }

        /// <summary>
        /// Callback that is called after the verification of catalog generated.
        /// First try to resolve exception if the result is fault.
        /// Second execute import fo selected .sbk file.
        /// </summary>
        /// <param name="invocation">The service invocation.</param>
        /// <param name="args">The array of object arguments.</param>
        private void OnCatalogVerified(CommandInvocation invocation, object[] args)
        {
            // A fault is only returned here; it is left to the invocation to report it, and the
            // dialog is unlocked.
            if (invocation.Result.Fault != null)
            {
                IsLock = false;
                return;
            }

            var result = invocation.Result as ResultObject<ServerInternalFault>;
            // A server fault carried as a successful result means conflicts were found; they are
            // resolved before uploading.
            if (result != null && result.Result != null)
            {
                LockMessage = Resources.Base.Strings.MsgxImportxResolving;
                Context.TryToResolveException(this, result.Result, CatalogResolved);
                return;
            }

            Sbk.Upload(this, File, Import);
        }

        /// <summary>
        /// The resolve callback for exception verification.
        /// </summary>
        /// <param name="result">The result of message.</param>
        /// <param name="resolved">The resolved catalog.</param>
        private void CatalogResolved(MessageBoxResult result, object resolved)
        {
            switch (result)
            {
                case MessageBoxResult.Yes:
                    // Yes replaces the generated catalog with the resolved one before the upload.
                    CatalogGenerated = (XElement)resolved;
                    Sbk.Upload(this, File, Import);
                    break;

                case MessageBoxResult.No:
                    TemplatizationContext.Error(
                        this,
                        TextResources.LabelError,
                        Resources.Base.Strings.MsgxImportxError);

                    IsLock = false;
                    break;

                // Any answer other than Yes or No cancels silently and unlocks the dialog.
                default:
                    IsLock = false;
                    break;
            }
        }

        /// <summary>
        /// Finish the catalog synchronized.
        /// </summary>
        /// <param name="invocation">The service invocation.</param>
        /// <param name="e">The array of object arguments.</param>
        private void OnCatalogSynchronized(CommandInvocation invocation, object[] e)
        {
            try
            {
                if (invocation.Result == null || !invocation.Result.IsSuccess)
                {
                    return;
                }

                // The server reply is a list holding a Domain element and a Catalog element;
                // either may be missing and is then passed as null.
                var result = ((ResultObject<List<XElement>>)invocation.Result).Result;
                CheckVersion(result.FirstOrDefault(c => c.Name == "Domain"));
                LoadCatalog(UnsynchronizeCatalog(result.FirstOrDefault(c => c.Name == "Catalog")), null);

                // e[0] holds the reference names checked before a mode switch; it is null on the
                // first load.
                if (e != null && e[0] != null)
                {
                    RestoreReferencesChecked(e[0] as ICollection<string>);
                }
            }
            catch (Exception)
            {
                // On any failure the dialog is closed before the exception is passed on, so it is
                // not left locked.
                CloseDialog();
                throw;
            }
        }

        /// <summary>
        /// Synchronize the catalog generated with the base templates of the server.
        /// </summary>
        /// <param name="catalog">the catalog to synchronize.</param>
        /// <param name="referencesChecked">The references checked.</param>
        private void SynchronizeCatalogWithServer(XElement catalog, ICollection<string> referencesChecked)
        {
            if (catalog == null)
            {
                return;
            }

            // The catalog is reshaped under the target folder before it is sent, and
            // UnsynchronizeCatalog undoes this on the reply.
            SynchronizeCatalogWithTarget(catalog);
            Context.Execute(
                new ImportSynchronize { Catalog = catalog },
                OnCatalogSynchronized,
                new object[] { referencesChecked });
        }

        /// <summary>
        /// Bring back de original catalog format with the hierarchy.
        /// </summary>
        /// <param name="catalog">Catalog generated.</param>
        /// <returns>The unsynchronized catalog.</returns>
        private XElement UnsynchronizeCatalog(XElement catalog)
        {
            if (Target is Root)
            {
                return catalog;
            }

            // Without a Folder element there is no hierarchy to rebuild, so the catalog is
            // returned unchanged.
            var catalogCopy = catalog.Element("Folder");
            if (catalogCopy == null)
            {
                return catalog; 
            }

            var xRoot = XCatalog.GetXGroup(Target.Key.ToString(CultureInfo.InvariantCulture), catalog);
            catalogCopy.Remove();
            catalog.Add(xRoot);

            return catalog;
        }

        /// <summary>
        /// Synchronize the md tree folder with catalog generated.
        /// </summary>
        /// <param name="catalog">Catalog generated .</param>
        private void SynchronizeCatalogWithTarget(XElement catalog)
        {
            if (Target is Root)
            {
                return;
            }

            // The package root folder is dropped and its children are moved under the target
            // hierarchy, so the import lands in the chosen folder rather than a copy of the
            // package root.
            var element = catalog.Element("Folder");
            if (element == null)
            {
                return;
            }

            // The element is removed first so that its children are not also left under the old
            // root when re-added.
            element.Remove();
            var clone = XCatalog.GetXHierarchy(Target, catalog);
            clone.Add(element.XPathSelectElements("Children/*"));
        }

        /// <summary>
        /// Update catalog hierarchy using the reference inside the items list.
        /// </summary>
        /// <param name="catalog">Catalog in xml.</param>
        protected override void UpdateCatalogHierarchy(XElement catalog)
        {
            if (Target is Root)
            {
                base.UpdateCatalogHierarchy(catalog);
                return;
            }

            var root = XCatalog.GetXHierarchy(Target, catalog);
            // For a non-root target the first folder item stands for the target, so Items must
            // hold at least one folder view model here or First throws.
            base.UpdateCatalogHierarchy(root, Items.OfType<CatalogFolderViewModel>().First().Items);
        }

        /// <summary>
        /// Get the flat catalog from SBK.
        /// </summary>
        /// <returns>Catalog in xml format.</returns>
        private XElement GetFlatCatalog()
        {
            var xCatalog = Sbk.GetCatalogFromSbk(File);
            var xFolder = xCatalog.Element("Folder");

            if (xFolder == null)
            {
                throw new ArgumentNullException();
            }

            xFolder.Remove();
            // In flat mode every base template is referenced directly under the target node,
            // without the package folders.
            var node = XCatalog.GetXGroup((Node)Target);

            foreach (var baseTemplate in BaseTemplates)
            {
                XCatalog.AddXReference(node.Element("Children"), baseTemplate.Signature, baseTemplate.Id);
            }

            xCatalog.Add(node);
            return xCatalog;
        }

        /// <summary>
        /// Callback method called when the HierarchyEnabled property changes.
        /// </summary>
        /// <param name="value">new value of the property that changed. </param>
        protected override void OnHierarchyEnabledChange(bool value)
        {
            base.OnHierarchyEnabledChange(value);
            // References are cleared and the checked names kept, because the view models are
            // rebuilt for the other mode.
            Items.Clear();
            var referencesChecked = GetReferencesChecked();
            foreach (var baseTemplate in BaseTemplates)
            {
                baseTemplate.ClearReferences();
            }

            IsLock = true;
            var xCatalog = HierarchyEnabled ? hierarchyCatalog : flatCatalog;

            if (xCatalog != null)
            {
                LoadCatalog(xCatalog, null);
                RestoreReferencesChecked(referencesChecked); 
            }
            else
            {
                // The first switch to a mode builds that catalog from the package and goes through
                // server synchronising again.
                SynchronizeCatalogWithServer(HierarchyEnabled ? Sbk.GetCatalogFromSbk(File) : GetFlatCatalog(), referencesChecked);   
            }
        }

        /// <summary>
        /// Gets the names of the checked references.
        /// </summary>
        /// <returns>The names of the checked references.</returns>
        private List<string> GetReferencesChecked()
        {
            var checkedReferences = new List<CatalogReferenceViewModel>();
            foreach (var baseTemplate in BaseTemplates)
            {
                checkedReferences.AddRange(baseTemplate.References.Where(i => i.IsChecked));
            }

            var referencesChecked = new List<string>();
            foreach (var checkedReference in checkedReferences)
            {
                // A reference is matched by display name and version run together, so the same
                // template in several base templates counts once and is restored in all of them.
                var refName = string.Format(
                    CultureInfo.CurrentCulture,
                    "{0}{1}",
                    checkedReference.NameToShow,
                    checkedReference.Version);

                if (referencesChecked.Contains(refName))
                {
                    continue;
                }

                referencesChecked.Add(refName);
            }

            return referencesChecked;
        }

        /// <summary>
        /// Restores the references checked.
        /// </summary>
        /// <param name="checkedReferences">The checked references.</param>
        private void RestoreReferencesChecked(ICollection<string> checkedReferences)
        {
            // Null means there is nothing to restore, so the current checks stay as they are.
            if (checkedReferences == null)
            {
                return;
            }

            // All checks are cleared first, so afterwards only the listed names are checked.
            foreach (var checkedReference in BaseTemplates.SelectMany(template => template.References))
            {
                checkedReference.IsChecked = false;
            }

            foreach (var baseTemplate in BaseTemplates)
            {
                foreach (var checkedReference in baseTemplate.References)
                {
                    var refName = string.Format(
                        CultureInfo.CurrentCulture,
                        "{0}{1}",
                        checkedReference.NameToShow,
                        checkedReference.Version);

                    if (checkedReferences.Contains(refName))
                    {
                        checkedReference.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Import the file.
        /// </summary>
        /// <param name="serverFile">The server file.</param>
        private void Import(string serverFile)
        {
            LockMessage = string.Format(
                CultureInfo.CurrentCulture, 
                Resources.Base.Strings.MsgxCatalogxActionExecute, 
                ActionDescription);

            // The import runs with feedback through this view model, so ProcessCommandFeedback and
            // ImportFinished handle its replies.
            Context.ExecuteWithFeedback(
                this, 
                new Templatization.Commands.Import { ImportFile = serverFile, Target = Target }, 
                ImportFinished, 
                TemplatizationContext.GlobalFaultSuppression);

            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
            {
                // The cursor override can only be reset on the STA UI thread, so it is reset only
                // there.
                if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                {
                    Mouse.OverrideCursor = null;
                }
            });
        }

        /// <summary>
        /// Finish the import.
        /// </summary>
        /// <param name="invocation">The service invocation.</param>
        /// <param name="e">The array of object arguments.</param>
        private void ImportFinished(CommandInvocation invocation, object[] e)
        {
            // An abort from the user unlocks the dialog and shows no error.
            if (invocation.Result != null && invocation.Result.Fault is AbortFault)
            {
                IsLock = false;
                return;
            }
            
            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                string importError = invocation.Result == null || string.IsNullOrEmpty(invocation.Result.ReasonForFailure) ?
                                    Resources.Base.Strings.MsgxImportxError :
                                    invocation.Result.ReasonForFailure;

                // A concurrent usage fault gets no error box here; the dialog is still unlocked.
                if (invocation.Result == null || !(invocation.Result.Fault is ConcurrentUsageFault))
                {
                    TemplatizationContext.Error(this, TextResources.LabelError, importError);
                }
                
                IsLock = false;
                return;
            }

            CloseDialog(MessageBoxResult.OK);
        }

        /// <summary>
        /// Checks if the collection has items.
        /// </summary>
        /// <returns>true if it has items; false otherwise.</returns>
        protected override bool HasItems()
        {
            // Checked references count as items, so an import with only references selected is
            // still allowed.
            return base.HasItems() || Items.Collect<CatalogHierarchyViewModel>().OfType<CatalogReferenceViewModel>().Any(r => r.IsChecked);
        }

        /// <summary>
        /// Check the version of import catalog and set the warning.
        /// </summary>
        /// <param name="current">The current domain element.</param>
        private void CheckVersion(XElement current)
        {
            if (current == null)
            {
                return;
            }

            // A package without a domain cannot be compared, so the conflict warning is shown with
            // no version.
            if (importDomain == null)
            {
                WarningMessage = Resources.Base.Strings.MsgxImportxVersionConflict;
                return;
            }

            var originalVersion = XCatalog.TryGetValue(current, "Version");
            var importVersion = XCatalog.TryGetValue(importDomain, "Version");
            var simpleOriginalVersion = string.Empty;

            Version original = null;
            if (Version.TryParse(originalVersion, out original))
            {
                simpleOriginalVersion = string.Format(
                    CultureInfo.CurrentUICulture,
                    "{0}.{1}.{2}",
                    original.Major,
                    original.Minor,
                    original.Build);
            }

            var simpleImportVersion = string.Empty;
            Version import = null;
            if (Version.TryParse(importVersion, out import))
            {
                simpleImportVersion = string.Format(
                    CultureInfo.CurrentUICulture,
                    "{0}.{1}.{2}",
                    import.Major,
                    import.Minor,
                    import.Build);
            }

            if (simpleOriginalVersion != simpleImportVersion)
            {
                WarningMessage = string.Format(CultureInfo.CurrentUICulture, Resources.Base.Strings.VersionInformation, Resources.Base.Strings.MsgxImportxVersionConflict, simpleImportVersion);
            }
        }

        /// <summary>
        /// Returns the help context.
        /// </summary>
        /// <param name="item">The context data.</param>
        /// <param name="invokeContext">The invocation context.</param>
        /// <returns>The help context.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.ImportDialog", false, String.Empty);
        }

        /// <summary>
        /// Query that returns a boolean indicating if the helper can handle the provided content.
        /// See <see cref="IContextualHelpProvider.CanHandle"/>
        /// </summary>
        /// <param name="item"><see cref="IContextualHelpProvider.CanHandle"/></param>
        /// <param name="invokeContext"><see cref="IContextualHelpProvider.CanHandle"/></param>
        /// <returns><see cref="IContextualHelpProvider.CanHandle"/></returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This provider handles help only when no specific help item was asked for.
            return item.HelpItem == null;
        }

        /// <summary>
        /// Logic to be performed before executing a command in the callback.
        /// </summary>
        /// <param name="command">The command to be executed.</param>
        public void BeforeCommandExecution(IContextMenuCommand command)
        {
        }

        /// <summary>
        /// Logic to handle the command feedback when encountered.
        /// </summary>
        /// <param name="feedback">Feedback request.</param>
        public void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            ImportSbkAccessFail result = feedback as ImportSbkAccessFail;
            if (result != null)
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() =>
                    {
                            var iconDescriptor = "IxLibrary";

                            MessageBoxResult message = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                                    this.Frame,
                                    string.Format(CultureInfo.CurrentUICulture, Resources.Base.Strings.ImportSbkFileAcccessFailMessage),
                                    "Import",
                                    iconDescriptor,
                                    MessageBoxButton.OKCancel,
                                    MessageBoxImage.Stop,
                                    MessageBoxResult.OK,
                                    null,
                                    null,
                                    false);

                            CommandFeedbackReply reply = new CommandFeedbackReply()
                            {
                                 RequestGuid = result.RequestGuid,
                                 Cancel = !(message == MessageBoxResult.OK)
                            };

                            // Posting the reply with the request guid lets the waiting import
                            // command go on or stop.
                            this.Frame.DomainObjectService.PostFeedback(reply);
                    }));
            }
        }
        
        /// <summary>
        /// Logic to be performed after executing a command in the callback.
        /// </summary>
        /// <param name="command">The command that was executed.</param>
        public void AfterCommandExecution(IContextMenuCommand command)
        {
        }
    }
}
