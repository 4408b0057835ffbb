/*
 * Holds the state for creating instances from a template: the chosen template, an instance count,
 * an instance identifier and a target folder with its display path. The identifier is validated
 * whenever it or the target folder changes, using the first host extension that implements
 * IApplicationManagerExtension, and the result is copied into the owning CreateInstancesViewModel.
 * Changing the target folder releases the view-frame lock on the old folder and sets one on the
 * new folder. BrowseInstanceLocation opens a modal SaveTemplateLocationDialog whose view model is
 * given this instance; its save handler writes TargetFolder and InstanceLocation back here and
 * closes the dialog through BrowseDailog.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using ExpressionExtensions = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ExpressionExtensions;
using Application = JaldeMex.ProcessExpert.Application;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement
{
	/// <summary>
	///  This class represents the SelectTemplateItemViewModel.
	/// </summary>
	public class SelectTemplateItemViewModel : ObservableViewModelBase
	{
        #region Fields
        private int instanceCount;
        private TemplateViewModel selectedTemplateItem;
        private string selectedTemplateTooltip;
        private readonly IViewFrame frame;
        private bool isIdentifierEnabled;
        private string instanceIdentifier;
        private bool isIdentifierValid;
        private IList<TemplateViewModel> templates;
        /// <summary>
        /// Owning view model; the IsIdentifierValid setter writes through to it, so it must be
        /// assigned before anything can trigger validation.
        /// </summary>
        private CreateInstancesViewModel viewModel;
        private ICommand browseLocationCommand;
        /// <summary>
        /// Folder that currently carries the "Create Instance" view-frame lock taken by the
        /// TargetFolder setter.
        /// </summary>
        private Folder targetFolder;
        /// <summary>
        /// Stored without a trailing backslash; while null, the getter reports the placeholder path
        /// instead.
        /// </summary>
        private string instanceLocation;
        #endregion

        #region Properties
        /// <summary>
        /// Gets and sets the instance Count
        /// </summary>
        [RaisePropertyChanged]
        public int InstanceCount
        {
            get
            {
                return instanceCount;
            }
            set
            {
                if (instanceCount != value)
                {
                    instanceCount = value;
                    RaiseViewModelPropertyChanged(() => InstanceCount);
                }
            }
        }

        /// <summary>
        /// Gets and sets the selected template view model
        /// </summary>
        [RaisePropertyChanged]
        public TemplateViewModel SelectedTemplateItem
        {
            get
            {
                return selectedTemplateItem;
            }
            set
            {
                if (selectedTemplateItem != value)
                {
                    selectedTemplateItem = value;
                    RaiseViewModelPropertyChanged(() => SelectedTemplateItem);
                    
                }
            }
        }

        /// <summary>
        /// Gets and sets the selected template tooltip
        /// </summary>
        [RaisePropertyChanged]
        public string SelectedTemplateTooltip
        {
            get
            {
                return selectedTemplateTooltip;
            }
            set
            {
                if (selectedTemplateTooltip != value)
                {
                    selectedTemplateTooltip = value;
                    RaiseViewModelPropertyChanged(() => SelectedTemplateTooltip);
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsIdentifierEnabled
        {
            get
            {
                return isIdentifierEnabled;
            }
            set
            {
                if (isIdentifierEnabled != value)
                {
                    isIdentifierEnabled = value;
                    RaiseViewModelPropertyChanged(() => IsIdentifierEnabled);
                }
            }
        }

        public string InstanceIdentifier
        {
            get
            {
                return instanceIdentifier;
            }
            set
            {
                // Null is ignored, so the previous identifier is kept, and validation runs only
                // when the text actually changes.
                if (value != null && instanceIdentifier != value)
                {
                    instanceIdentifier = value;
                    ValidateInstanceIdentifier();
                }
            }
        }

        public bool IsIdentifierValid
        {
            get
            {
                return isIdentifierValid;
            }
            set
            {
                isIdentifierValid = value;
                // No change check and no property-changed event here; the value is always pushed
                // to the owning view model.
                viewModel.IsIdentifierValid = value;
            }
        }

        /// <summary>
        /// Gets and sets the template list
        /// </summary>
        [RaisePropertyChanged]
        public IList<TemplateViewModel> Templates
        {
            get
            {
                return templates;
            }
            set
            {
                if (templates != value)
                {
                    templates = value;
                    RaiseViewModelPropertyChanged(() => Templates);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectTemplateItemViewModel"/> class.
        /// </summary>
        /// <param name="templateList">The template List.</param>
        /// <param name="frame">The view frame.</param>
        /// <param name="viewModel">The create instances view model.</param>
        public SelectTemplateItemViewModel(IList<TemplateViewModel> templateList, IViewFrame frame, CreateInstancesViewModel viewModel)
        {
            InstanceCount = 1;
            this.frame = frame;
            Templates = templateList;
            SelectedTemplateItem = templateList.FirstOrDefault();
            // Must come before TargetFolder is set below, because the TargetFolder setter
            // validates and validation writes viewModel.IsIdentifierValid.
            this.viewModel = viewModel;
            var projectsFolder = viewModel.LastCreatedFolder;
            if (projectsFolder != null)
            {
                // Shows the last folder used for creation as the starting location, and setting
                // TargetFolder also locks that folder.
                InstanceLocation = Helper.CalculatePath(projectsFolder as Application.ApplicationFolder);
                TargetFolder = projectsFolder;
            }
            else
            {
                // Same placeholder the InstanceLocation getter returns for null; TargetFolder
                // stays null, so no lock is taken.
                InstanceLocation = @"Root\" + "HierarchyNotDefined";
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Gets and Sets the Browsedailog value.
        /// </summary>
        public IModalDialogFeedback BrowseDailog { get; set; }

        /// <summary>
        /// Gets or sets the facet view models.
        /// </summary>
        /// <value>
        /// The facets.
        /// </value>
        public ObservableCollection<SelectTemplateItemViewModel> FacetViewModels { get; set; }

        /// <summary>
        /// Gets or sets the browse location command.
        /// </summary>
        public ICommand BrowseLocationCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return browseLocationCommand ?? (browseLocationCommand = new RelayCommand(BrowseInstanceLocation));
            }
        }

        /// <summary>
        /// gets or sets the TargetFolder 
        /// </summary>
        public Folder TargetFolder {
            get {return targetFolder;}
            set{
                    if (targetFolder != value)
                    {
                        if (targetFolder != null)
                        {
                           // Releases the lock on the previous folder before switching; the
                           // null-conditional frame means a null frame skips both release and set.
                           frame?.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = targetFolder });
                        }
                        targetFolder = value;
						
                        if (targetFolder != null)
                        {
                            frame?.DomainObjectService.ExecuteCommand(new SetViewFrameLock { Target =  targetFolder, Purpose = "Create Instance" });
							// Validity of the name depends on the target folder, so it is checked
							// again here; clearing the folder to null skips this.
							ValidateInstanceIdentifier();
                        }
                    }
                }
         }
        /// <summary>
        /// Method to call identifier to validate
        /// </summary>
        private void ValidateInstanceIdentifier()
        {
             // Validation is skipped while no template is selected or the selected item is the
             // placeholder entry whose name is the select-template message.
             if (SelectedTemplateItem != null && !(SelectedTemplateItem.TemplateName.Equals(ProjectTextResources.SelectTemplateMessage)))
            {
                // Looks up the first registered host extension that implements
                // IApplicationManagerExtension.
                var iMana = ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(ext => ext is IApplicationManagerExtension) as IApplicationManagerExtension;
                string tmpId = SelectedTemplateItem.TemplateIdentifier;
                // Passes the raw identifier, which is still null if the user has not typed one,
                // together with the template id, frame and current target folder.
                var result = iMana.ValidateInstanceName(instanceIdentifier , tmpId, frame, TargetFolder);
                IsIdentifierValid = result.IsSuccess;
                if (!result.IsSuccess)
                {
                    // A failed result is recorded as a validation error under the
                    // "InstanceIdentifier" key so the bound field can show it.
                    ValidateObject(result, "InstanceIdentifier");
                }
                else
                {
                    // A successful result clears any earlier error under the same key.
                    RemoveValidationErrors("InstanceIdentifier");
                }
                // Raised in both cases so the view re-reads the identifier and its error state.
                RaiseViewModelPropertyChanged(() => InstanceIdentifier);
            }
		}
        /// <summary>
        /// Property for handling instance  location
        /// </summary>
        public string InstanceLocation
        {
            // A null field yields the placeholder path "Root\HierarchyNotDefined".
            get { return instanceLocation == null ? @"Root\" + "HierarchyNotDefined" : instanceLocation; }
            set
            {
                if (instanceLocation != value)
                {
                    // Only one trailing backslash is removed, e.g. "Root\Projects\" is stored as
                    // "Root\Projects"; the comparison above uses the untrimmed value.
                    instanceLocation = value.EndsWith(@"\") == true ? value.Substring(0, value.Length - 1) : value;
                    RaiseViewModelPropertyChanged(() => InstanceLocation);
                }
            }
        }

        /// <summary>
        /// Displays tree view for displaying template structure to select the template folder
        /// </summary>
        public void BrowseInstanceLocation()
        {
            // Passes null for the folder list; the dialog view model loads the folder tree itself
            // through the frame and is disposed once the dialog closes.
            using (var newSaveLocationVm = new SaveTemplateLocationViewModel(null, this, frame))
            {
                // With two empty arguments, the format "{0} {1} {2}" yields "  Select Instance
                // Location", two leading spaces included.
                var saveDialog = new SaveTemplateLocationDialog { Title = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", string.Empty, string.Empty, "Select Instance Location"), DataContext = newSaveLocationVm };
                //Save the reference in order to close it from the save location view model
                BrowseDailog = saveDialog;
                // Blocks until the dialog closes, either through the save command invoking
                // BrowseDailog with OK or another close path; only then does the using block
                // dispose the view model.
                ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(frame, saveDialog, false);
            }
        }
        #endregion
    }
}
