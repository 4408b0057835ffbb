namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using Source.ViewModels.Domain.Update;
    using Templatization;
    using Context;
    using Strings = Resources.Base.Strings;
    using Utilities.MVVM;

    /// <summary>
    /// View Model to update and create templates.
    /// </summary>
    public class UpdateWrapBaseTemplateViewModel : ViewModelBase, IDesignedObject
    {
        /// <summary>
        /// Every value shown by this wrapper is read from and written to this shared model, so
        /// several wraps of one template stay in step through its UpdateWraps notifications.
        /// </summary>
        private readonly UpdateBaseTemplateViewModel original;
        private readonly UpdateFolderTemplatesDialogViewModel dialogViewModel;
        private bool isChecked;
        private bool showInfoPopupExpandChecked;
        private bool isInfoLoaded;
        private string allTemplatesInfo;

        /// <summary>
        /// Update Base Template Id
        /// </summary>
        public string Id
        {
            get { return original.Id; }
        }

        /// <summary>
        /// Context
        /// </summary>
        public TemplatizationContext Context
        {
            // Frame must implement IContextProvider and carry a TemplatizationContext; otherwise
            // the casts throw.
            get { return (TemplatizationContext)((IContextProvider)Frame).ContextInfo; }
        }

        /// <summary>
        /// Update Base Template name
        /// </summary>
        public string NameToShow
        {
            get { return original.NameToShow; }
        }

        /// <summary>
        /// Update Base Template type
        /// </summary>
        public string Type
        {
            get { return GraphicDesign.Name; }
        }

        /// <summary>
        /// Update Base Template version
        /// </summary>
        public string Version
        {
            get { return original.Version; }
        }

        /// <summary>
        /// Update Base Template New Version
        /// </summary>
        public string NewVersion
        {
            get { return original.NewVersion; }
            set
            {
                original.NewVersion = value;
                // Only NewVersion raises its own change here; the other pass-through setters
                // depend on the model's UpdateWraps to notify this wrapper.
                RaiseViewModelPropertyChanged(nameof(NewVersion));
            }
        }

        /// <summary>
        /// Update Base Template New BuildVersion
        /// </summary>
        public string NewBuildVersion
        {
            get { return original.NewBuildVersion; }
            set { original.NewBuildVersion = value; }
        }

        /// <summary>
        /// Update Base Template New MinorVersion
        /// </summary>
        public string NewMinorVersion
        {
            get { return original.NewMinorVersion; }
            set { original.NewMinorVersion = value; }
        }

        /// <summary>
        /// Update Base Template New MajorVersion
        /// </summary>
        public string NewMajorVersion
        {
            get { return original.NewMajorVersion; }
            set { original.NewMajorVersion = value; }
        }

        /// <summary>
        /// Update Base Template State
        /// </summary>
        public StateType State
        {
            get { return original.State; }
            set { original.State = value; }
        }

        /// <summary>
        /// Update Base Template State
        /// </summary>
        public StateType TemplateState
        {
            get { return original.State; }
            set
            {
                original.State = value;
                // The model's State setter, outside an update, switches the dialog's state
                // strategy to Custom before the state is pushed down to the dependencies.
                SetCurrentState(original, value);
                RaiseViewModelPropertyChanged(nameof(TemplateState));
            }
        }

        /// <summary>
        /// Set the state of the Update Template without the deprecated
        /// </summary>
        /// <param name="original"> Update Base Template View Model</param>
        /// <param name="value">State</param>
        public void SetCurrentState(UpdateBaseTemplateViewModel original, StateType value)
        {
            // Walks the whole dependency tree recursively. Templates that already exist keep their
            // state, but their own dependencies are still visited and updated. A cycle in
            // Dependencies would recurse without end.
            foreach (var dependency in original.Dependencies)
            {
                if (!dependency.Exist)
                    dependency.State = value;
                SetCurrentState(dependency, value);
            }
        }

        /// <summary>
        /// Update Base Template Description
        /// </summary>
        public string Description
        {
            get { return original.Description; }
        }
        /// <summary>
        /// Update Base Template Signature
        /// </summary>
        public string Signature
        {
            get { return original.Signature; }
        }
        /// <summary>
        /// Update Base Template dependencies
        /// </summary>
        public ObservableCollection<UpdateWrapBaseTemplateViewModel> Dependencies
        {
            get{ return dependencies; }
        }

        /// <summary>
        /// Parent templates info
        /// </summary>
        public ObservableCollection<UpdateTemplatesParentInfoViewModel> ParentTemplates { get; set; }
        private readonly ObservableCollection<UpdateWrapBaseTemplateViewModel> dependencies = new ObservableCollection<UpdateWrapBaseTemplateViewModel>();

        /// <summary>
        /// Update Base Template context status
        /// </summary>
        public CatalogItemStatus Status
        {
            get { return original.Status; }
        }

        /// <summary>
        /// Update Base Template Status message
        /// </summary>
        public string StateMessage
        {
            get { return original.StateMessage; }
        }

        /// <summary>
        /// Update Base Template design
        /// </summary>
        public virtual GraphicDesign GraphicDesign
        {
            get { return original.GraphicDesign; }
            // The design always comes from the wrapped model; assigning it through the wrapper
            // always throws.
            set { throw new InvalidOperationException(); }
        }

        /// <summary>
        /// Specify if the template already exist in selected folder
        /// </summary>
        public bool Exist
        {
            get { return original.Exist; }
        }

        /// <summary>
        /// Specify if the Update Base Template is checked to update
        /// </summary>
        public bool IsChecked
        {
            // The getter reads the model, not the isChecked field, so the field only mirrors the
            // last value set here.
            get { return original.IsChecked; }
            set
            {
                isChecked = value;
                original.IsChecked = value;
                // dialogViewModel is null for wraps created for UpdateDialogViewModel, and then
                // the enable state is left as it is.
                if (dialogViewModel != null)
                {
                    var children = dialogViewModel.Items;
                    // The dialog is enabled only while at least one item is checked. With no
                    // items, IsEnabled keeps its previous value.
                    if (children != null && children.Any())
                    {
                        var any = children.Any(t => t.IsChecked);
                        if (!any)
                        {
                            dialogViewModel.IsEnabled = false;
                        }
                        else
                        {
                            dialogViewModel.IsEnabled = true;
                        }
                    }
                }
                RaiseViewModelPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>
        /// Update Base Template reference id
        /// </summary>
        public string ReferenceId
        {
            get { return original.ReferenceId; }
        }

        /// <summary>
        /// Update Base Template New TemplateState
        /// </summary>
        public StateType NewTemplateState
        {
            get { return original.NewTemplateState;}
            set
            {
                // Only direct dependencies get the new state here, not deeper levels of the tree.
                original.SetNewTemplateState(value);
                foreach (var dependency in original.Dependencies)
                {
                    dependency.SetNewTemplateState(value);
                }

                RaiseViewModelPropertyChanged(nameof(NewTemplateState));
            }
        }

        /// <summary>
        /// Update Base Template New TemplateVersionStrategy
        /// </summary>
        public UpdateVersionStrategy NewTemplateVersionStrategy
        {
            get { return original.NewTemplateVersionStrategy; }
            set
            {
                original.NewTemplateVersionStrategy = value;
                RaiseViewModelPropertyChanged(nameof(NewTemplateVersionStrategy));

            }
        }

        /// <summary>
        /// Path to the original Template reference 
        /// </summary>
        public string ReferencePath
        {
            get { return original.Path; }
        }

        /// <summary>
        /// Constructor Update Base Template
        /// </summary>
        /// <param name="original">Update Base Template original View Model</param>
        /// <param name="folderDialogViewModel">Update Folder Templates viewModel</param>
        /// <param name="dialogViewModel">Update View Model Dialog</param>
        public UpdateWrapBaseTemplateViewModel(UpdateBaseTemplateViewModel original, UpdateFolderTemplatesDialogViewModel folderDialogViewModel, UpdateDialogViewModel dialogViewModel)
            : base(original.Context.ViewFrame)
        {
            // The dialogViewModel parameter is never stored; only the folder dialog is kept.
            if (folderDialogViewModel != null)
                this.dialogViewModel = folderDialogViewModel;

            // original must be assigned before IsChecked is set, because that setter writes
            // through to it.
            this.original = original;
            // Each wrap starts checked, which also forces the model's IsChecked to true and
            // recomputes the folder dialog's enabled state.
            IsChecked = true;

            ParentTemplates = new ObservableCollection<UpdateTemplatesParentInfoViewModel>();
            GenerateTemplateInfoCommand = new RelayCommand<object>(GenerateTemplatesInfo);
        }

        /// <summary>
        /// Generate templates info command
        /// </summary>
        /// <param name="obj">Template Original</param>
        public void GenerateTemplatesInfo(object obj)
        {
            ShowInfoPopupExpandChecked = true;
            RaiseViewModelPropertyChanged(nameof(ShowInfoPopupExpandChecked));
        }

        /// <summary>
        /// Check if the parent templates info has been checked
        /// </summary>
        public bool ShowInfoPopupExpandChecked
        {
            get { return showInfoPopupExpandChecked; }

            set
            {
                showInfoPopupExpandChecked = value;
                // The tree is built once, on the first set, whether the value is true or false.
                // Later toggles reuse it.
                if (!isInfoLoaded)
                {
                    LoadRootInfo();
                }

                RaiseViewModelPropertyChanged(nameof(ShowInfoPopupExpandChecked));
            }
        }

        private void LoadRootInfo()
        {
            // The root item stays in ParentTemplates, which the view binds to.
            var item = new UpdateTemplatesParentInfoViewModel(Model, StateMessage);
            ParentTemplates.Add(item);
            LoadChildTemplatesInfo(original, item);
        }

        /// <summary>
        /// Loads all the child templates info for every child templates branch.
        /// </summary>
        /// <param name="original"> Original UpdateBaseTemplateViewModel</param>
        /// <param name="parent"> Parent UpdateBaseTemplateParentInfo</param>
        private void LoadChildTemplatesInfo(UpdateBaseTemplateViewModel original, BaseUpdateTemplateInfoViewModel parent)
        {
            foreach (var child in original.Dependencies)
            {
                // Only dependencies that have a version to write are listed. Their whole branch is
                // skipped otherwise, even when deeper children would qualify.
                if (!string.IsNullOrEmpty(child.NewVersion) && child.Dependencies != null)
                {
                    var newChild = new UpdateTemplatesChildInfoViewModel(Model, child.StateMessage);
                    parent.ChildTemplates.Add(newChild);
                    LoadChildTemplatesInfo(child, newChild);
                }
            }
            
            // Set at the end of every recursive call. Reaching this line once is enough to stop
            // any reload.
            isInfoLoaded = true;
        }

        /// <summary>
        /// Gets the template info.
        /// </summary>
        public string AllTemplatesInfo
        {
            get { return allTemplatesInfo; }
            set
            {
                allTemplatesInfo = value;
                RaiseViewModelPropertyChanged(nameof(AllTemplatesInfo));
            }
        }

        /// <summary>
        /// Gets or sets the command that generates the templates info.
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> GenerateTemplateInfoCommand
        {
            get { return generateTemplateInfoCommand; }
            set
            {
                if (!ReferenceEquals(generateTemplateInfoCommand, value))
                {
                    generateTemplateInfoCommand = value;
                    RaiseViewModelPropertyChanged(nameof(GenerateTemplateInfoCommand));
                }
            }
        }

        private RelayCommand<object> generateTemplateInfoCommand;
    }
}
