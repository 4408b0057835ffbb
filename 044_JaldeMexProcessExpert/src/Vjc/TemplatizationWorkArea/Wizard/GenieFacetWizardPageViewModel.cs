/*
 * Lets the user pick one supervision project file (.ctz), shows a genie selection view for it, and
 * turns the chosen genie composite into facet creation parameters. The constructor adds a hidden
 * connections sub page, which later code finds again through SubPages. OnLoad builds the selection
 * view model, its view and the composites view model once, and hooks identifier changes so the
 * first composite and first variable group follow the facet name. BrowseFile confirms a reload,
 * locks navigation and passes the file to Helper.SelectFileToImport. FacetItemViewModel must be
 * set, for example by CreateFacetItemViewModel, before TitleText, OnLoad or GetParameter run,
 * since they dereference it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.WizardViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Wizard;
using JaldeMex.ProcessExpert.Utilities;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using VjcTemplatizationTexts = JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base.VjcTemplatizationTexts;
using JaldeMex.ProcessExpert.Vjc.Templatization.Wizard;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class GenieFacetWizardPageViewModel : TemplateWizardPageBaseViewModel, IFacetCreationParameterProvider
    {
        /// <summary>
        /// Frame given to the constructor, reused as the parent frame of every child view model
        /// this page creates.
        /// </summary>
        private IViewFrame parentFrame;
        private ICommand browseFileCommand;
        /// <summary>
        /// File name without its folder, taken from the dialog and passed along with the full path
        /// to the import helper and the selection view model.
        /// </summary>
        private string selectedSafeFileName;
        private string selectedFileName;
        private string displayName;
        private bool enableBrowseFile;
        private VjcGenieCompositesViewModel genieCompositesCollectionViewModel;
        private string selectGenieInfo;
        private ContentControl dataContentControl;

        [RaisePropertyChanged]
        public override string DisplayName
        {
            get { return displayName; }
            set
            {
                // Raising the change only on a real difference avoids needless binding refreshes.
                if (displayName != value)
                {
                    displayName = value;
                    RaiseViewModelPropertyChanged("DisplayName");
                }
            }
        }

        public string TitleText
        {
            // Throws NullReferenceException if FacetItemViewModel has not been set yet.
            get { return FacetItemViewModel.Identifier + ": Select supervision constituent file and symbols"; }
        }

        public ICommand BrowseFileCommand
        {
            // Created on first access and cached, so bindings always get the same command
            // instance.
            get { return browseFileCommand ?? (browseFileCommand = new RelayCommand(BrowseFile)); }
        }

        [RaisePropertyChanged]
        public bool EnableBrowseFile
        {
            get { return enableBrowseFile; }
            set
            {
                if (enableBrowseFile != value)
                {
                    enableBrowseFile = value;
                    RaiseViewModelPropertyChanged("EnableBrowseFile");
                }
            }
        }

        /// <summary>
        /// Set only by the SelectedFileName setter and never reset in this class.
        /// </summary>
        public bool IsSelectionChanged { get; set; }

        public string SelectedFileName
        {
            get { return selectedFileName; }
            set
            {
                // Only replacing an existing non-blank name sets the flag: null to "a.ctz" leaves
                // it false, while "a.ctz" to "b.ctz" sets it true. Reassigning the same name also
                // sets it, and the change is always raised.
                if (!string.IsNullOrWhiteSpace(selectedFileName))
                {
                    IsSelectionChanged = true;
                }

                selectedFileName = value;
                RaiseViewModelPropertyChanged("SelectedFileName");
            }
        }

        /// <summary>
        /// Stays null until the first OnLoad, which uses that null as its "not yet loaded" marker.
        /// </summary>
        public WizardGenieTemplatizerViewModel SelectionViewModel { get; private set; }

        [RaisePropertyChanged]
        public VjcGenieCompositesViewModel GenieCompositesCollectionViewModel
        {
            get { return genieCompositesCollectionViewModel; }
            private set
            {
                if (genieCompositesCollectionViewModel != value)
                {
                    genieCompositesCollectionViewModel = value;
                    RaiseViewModelPropertyChanged("GenieCompositesCollectionViewModel");
                }
            }
        }

        [RaisePropertyChanged]
        public string SelectGenieInfo
        {
            get { return selectGenieInfo; }
            set
            {
                if (selectGenieInfo != value)
                {
                    selectGenieInfo = value;
                    RaiseViewModelPropertyChanged("SelectGenieInfo");
                }
            }
        }

        [RaisePropertyChanged]
        public ContentControl DataContentControl
        {
            get { return dataContentControl; }
            set
            {
                if (dataContentControl != value)
                {
                    dataContentControl = value;
                    RaiseViewModelPropertyChanged("DataContentControl");
                }
            }
        }

        /// <summary>
        ///  Initializes a new instance of the Genie Page ViewModel class.
        /// </summary>
        public GenieFacetWizardPageViewModel(IViewFrame frame) : base(frame)
        {
            this.DisplayName = VjcTemplatizationTexts.WizardSupervisionGenieFacet + " (1 of 2)";
            this.parentFrame = frame;
            TabNumber = 60;
            // Next starts disabled; nothing in this class enables it again, so the page cannot be
            // left until something outside it does.
            EnableNext = false;
            // This hidden sub page is the first SubPages entry, which the identifier-change
            // handler relies on when it takes SubPages.FirstOrDefault.
            SubPages.Add(new VjcConfigureGenieElementConnectionsWizardPageViewModel(frame) { ParentPage = this, IsTabHidden = true });
        }

        #region Event Handler
        public void BrowseFile()
        {
            // Defaults to true so the dialog opens straight away while no file has been accepted
            // yet.
            bool result = true;

            // An enabled Next means a file is already loaded, so reloading asks for confirmation
            // with No as the default answer.
            if (EnableNext)
            {
                result = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(ParentFrame, string.Format(CultureInfo.CurrentCulture, Strings.ReloadConfirmMessage, Strings.ConstituentFile),
                                     "Select Supervision Constituent File", "Library",
                                     MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
            }

            if (result == true)
            {
                // Allows a single .ctz file; RestoreDirectory puts the working directory back
                // after the dialog closes.
                OpenFileDialog openFileDialog = new OpenFileDialog { RestoreDirectory = true, Filter = "Supervision Project Files (*.ctz)|*.ctz", Multiselect = false };

                if (openFileDialog.ShowDialog() == true)
                {
                    // Navigation and browsing are locked while the import runs; this class does
                    // not unlock them.
                    EnableNext = false;
                    EnablePrev = false;
                    EnableBrowseFile = false;
                    // Set before the safe name, so a second pick marks IsSelectionChanged before
                    // the import starts.
                    SelectedFileName = openFileDialog.FileName;
                    selectedSafeFileName = openFileDialog.SafeFileName;
                    Helper.SelectFileToImport(SelectionViewModel, Context, openFileDialog.FileName, openFileDialog.SafeFileName);
                }
            }
        }
        #endregion

        public override void LoadPage()
        {
            base.LoadPage();
            // Reapplied after base.LoadPage so the title keeps its " (1 of 2)" suffix.
            DisplayName = VjcTemplatizationTexts.WizardSupervisionGenieFacet + " (1 of 2)";
        }

        public override void OnLoad()
        {
            // The whole block runs only on the first load, so the view, the composites and the
            // event handler are created exactly once.
            if (SelectionViewModel == null)
            {
                LoadSelection();

                if (GenieCompositesCollectionViewModel == null)
                {
                    SelectGenieInfo = VjcTemplatizationTexts.WizardSelectGenieInfo;
                    GenieCompositesCollectionViewModel = new VjcGenieCompositesViewModel(this, parentFrame);

                    // Subscribed once because of the guards above; subscribing again would run
                    // every rename more than once.
                    FacetItemViewModel.FacetIdentifierChanged += (sender, args) =>
                        {
                            var item = sender as TemplateWizardFacetItemViewModel;
                            if (item != null)
                            {
                                // Only the first composite is renamed, matching GetParameter,
                                // which also reads only the first one.
                                var composite = GenieCompositesCollectionViewModel.GenieComposites.FirstOrDefault();
                                if (composite != null)
                                {
                                    composite.Identifier = item.Identifier;
                                }

                                // Works only while the first sub page is a
                                // ConfigureElementWizardPageViewModel; otherwise the variable
                                // group keeps its old name.
                                var configureElementWizardPage = SubPages.FirstOrDefault() as ConfigureElementWizardPageViewModel;
                                if (configureElementWizardPage != null)
                                {
                                    var elementViewModel = configureElementWizardPage.ConfigureElementViewModel as VjcGenieWizardConfigureElementViewModel;
                                    if (elementViewModel != null)
                                    {
                                        var variableGroupViewModel = elementViewModel.ElementVariableGroups.FirstOrDefault();
                                        if (variableGroupViewModel != null)
                                        {
                                            variableGroupViewModel.Name = item.Identifier;
                                        }
                                    }
                                }
                            }
                        };
                }
            }
        }

        private void LoadSelection()
        {
            // The component path is built with the invariant culture so the resource address does
            // not depend on the user's locale.
            var resourceDictionary = new ResourceDictionary
            {
                Source = new Uri(string.Format(CultureInfo.InvariantCulture, "/{0};component/{1}", "Vjc.TemplatizationWorkArea", "Resources/Base/VjcTemplatizationResources.xaml"), UriKind.RelativeOrAbsolute)
            };

            // Receives whatever file names are current, which are null if no file was chosen
            // before the first load.
            SelectionViewModel = new WizardGenieTemplatizerViewModel(this, Context, SelectedFileName, selectedSafeFileName, parentFrame);
            // The resource must exist and be a ContentControl: a wrong type makes the cast throw,
            // and a missing key leaves null, so the next line throws.
            DataContentControl = (ContentControl)resourceDictionary["WizardSelectGeniePage"];
            DataContentControl.DataContext = SelectionViewModel;
        }

        public override void CreateFacetItemViewModel(string identifier, string version, string location)
        {
            // The "_CG" suffix is added only to a non-blank identifier, so "Pump1" becomes
            // "Pump1_CG" while null or blank stays as given. Path.Combine appends the genie
            // subfolder to location and throws if location is null.
            this.FacetItemViewModel = new TemplateWizardFacetItemViewModel(this, parentFrame)
            {
                Type = VjcTemplatizationTexts.WizardSupervisionGenieFacet,
                Identifier = string.IsNullOrWhiteSpace(identifier) ? identifier : identifier + "_CG",
                Version = version,
                Location = Path.Combine(location, "Supervision Services\\Supervision Genie"),
                FacetExtension = "_CG",
                FacetSubPath = "Supervision Services\\Supervision Genie"
            };
        }

        public FacetCreationParameter GetParameter()
        {
            // Null tells the caller this facet is not created while its tab cannot be shown.
            if (!CanDisplayTab)
            {
                return null;
            }

            // Found by type rather than position, so the order of sub pages does not matter here.
            var configurationPage = SubPages.FirstOrDefault(x => x is VjcConfigureGenieElementConnectionsWizardPageViewModel) as VjcConfigureGenieElementConnectionsWizardPageViewModel;

            var genieParameter = new VjcGenieFacetCreationParameter();
            genieParameter.GenieComposite = FacetItemViewModel.Identifier;
            genieParameter.GenieFacets = new List<WizardGenieFacetTransient>();
            // Throws if OnLoad has not yet created the composites view model.
            var genieComposites = GenieCompositesCollectionViewModel.GenieComposites;
            var genie = genieComposites == null ? null : genieComposites.FirstOrDefault();
            if (genie != null)
            {
                foreach (VjcGenieFacetNodeViewModel genieFacetViewModel in genie.GenieFacetsCollection)
                {
                    //// Collect all attached facet Descriptors(set from configure facets tab)
                    var genieFacet = new WizardGenieFacetTransient()
                    {
                        Identifier = genieFacetViewModel.Identifier,
                        AssociatedGenie = genieFacetViewModel.SelectedGenie,
                        AssociatedGeniePath = genieFacetViewModel.Path
                    };

                    // The first parameter marked as equipment wins; with none, EquipmentParameter
                    // is left unset. Cluster below follows the same rule.
                    var equip = genieFacetViewModel.AssociatedGenie.GenieParameters.FirstOrDefault(x => x.IsMarkedAsEquipment);
                    if (equip != null)
                    {
                        genieFacet.EquipmentParameter = equip.Identifier;
                    }

                    var cluster = genieFacetViewModel.AssociatedGenie.GenieParameters.FirstOrDefault(x => x.IsMarkedAsCluster);
                    if (cluster != null)
                    {
                        genieFacet.ClusterParameter = cluster.Identifier;
                    }

                    // Created before any lookup, so a facet without configured elements carries an
                    // empty list rather than null.
                    genieFacet.ConfiguredVariableGroupElements = new List<ConfiguredElementGroupInformation>();

                    //// Adds the genie facet to the facet creation parameters
                    genieParameter.GenieFacets.Add(genieFacet);

                    //// Collect all attached configured elements
                    if (configurationPage != null)
                    {
                        //// We don't use the configure page's facet item view model, because setting the identifier of that one will trigger a chain of events
                        //// among which will be the update on the ConfigureElement CreationParameter (called as side effect). So we use the available genieFacetViewModel instead
                        var configureElementVariableGroupViewModel = configurationPage.ConfigureElementViewModel.ElementVariableGroups.FirstOrDefault();
                        if (configureElementVariableGroupViewModel != null)
                        {
                            // A variable belongs to a facet when its name equals the facet
                            // identifier, ignoring case, so "TankLevel" matches "tanklevel".
                            var configureElementVariableViewModel = configureElementVariableGroupViewModel.VariablesCollection.OfType<WizardConfigureElementVariableViewModel>()
                                .FirstOrDefault(x => x.Name.Equals(genieFacetViewModel.Identifier, StringComparison.OrdinalIgnoreCase));
                            if (configureElementVariableViewModel != null)
                            {
                                // Type joins the facet path and the variable name with a
                                // backslash: path "Area\Unit" and name "Level" give
                                // "Area\Unit\Level".
                                var parameterGroup = new ConfiguredElementGroupInformation
                                {
                                    Name = "Genie",
                                    Type = genieFacetViewModel.Path + "\\"
                                    + configureElementVariableViewModel.Name,
                                    ConfiguredElements = new List<BaseConfiguredElementInformation>()
                                };
                                genieFacet.ConfiguredVariableGroupElements.Add(parameterGroup);

                                // Only nested variables of the Vjc genie type are copied into the
                                // group; other variable types are skipped.
                                foreach (VjcGenieWizardConfigureElementVariableViewModel parameter in from t in (configureElementVariableViewModel).VariablesCollection.OfType<VjcGenieWizardConfigureElementVariableViewModel>() select t)
                                {
                                    Domain.AddVariable(parameterGroup, parameter);
                                }
                            }
                        }
                    }
                }
            }

            return genieParameter;
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same help topic is returned whatever item or invocation context is passed.
            return new HelpContext("GT.WizardGenieFacetSelectionPage");
        }
    }
}
