/*
 * Holds one row of the conflict dialog: the conflict's identifier, its project list and both
 * version strings, with the template version marked as chosen at creation. Only the import-version
 * choice is written back to the underlying ProjectConflict, through its IsSelected flag.
 */
using System;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.ExportImport
{
    public class ConflictItemViewModel
    {
        bool isImportFileVersionSelected;
        public ConflictItemViewModel(ProjectConflict conflict)
        {
            this.Identifier = conflict.Identifier;
            this.ImportFileVersion = conflict.ImportVersion;
            this.TemplateVersion = conflict.FileVersion;
            // The import flag's backing field starts false, so a fresh row shows the template
            // version selected and leaves the conflict's IsSelected untouched.
            this.IsTemplateFileVersionSelected=true;
            this.Conflicts = conflict.Projects;
            this.ProjectConflict = conflict;
        }
        public string Identifier{get;set;}
        public ProjectConflict ProjectConflict { get; set; }
        public string Conflicts { get; set; }
        public string ImportFileVersion { get; set; }
        public string TemplateVersion { get; set; }
        public bool IsImportFileVersionSelected
        {
            get { return this.isImportFileVersionSelected; }
            set
            {
                this.isImportFileVersionSelected = value;
                this.ProjectConflict.IsSelected = value;
            }
        }
        public bool IsTemplateFileVersionSelected{get; set; }
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public bool IsParentSelected { get; set; }
    }


}
