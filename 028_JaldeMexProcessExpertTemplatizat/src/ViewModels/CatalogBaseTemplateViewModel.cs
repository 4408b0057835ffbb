/*
 * Models one template in a catalog tree and keeps its check state consistent with the templates it
 * depends on and the references that place it in folders. A template is required while any other
 * template has it in Hooks. Checking a template adds it as a hook on each dependency that does not
 * already exist, and unchecking removes it, so requirement cascades down the dependency graph
 * through AddHook, DeleteHook and UpdatedOptionalState. References follow the template: checking
 * it checks them, and a required template keeps at least one reference locked. Conflicts travel up
 * through Owners into ConflictedDependencies, making every template reachable that way
 * inconsistent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CatalogBaseTemplateViewModel : CatalogItemViewModel
    {
        /// <summary>
        /// Templates that currently need this one; while any is present this template is required,
        /// and AddHook adds each entry at most once.
        /// </summary>
        private readonly ObservableCollection<CatalogBaseTemplateViewModel> hooks = new ObservableCollection<CatalogBaseTemplateViewModel>();
        /// <summary>
        /// Templates this one needs, filled by AddDependency together with each dependency's Owners
        /// list, so the two form a two-way link.
        /// </summary>
        private readonly ObservableCollection<CatalogBaseTemplateViewModel> dependencies = new ObservableCollection<CatalogBaseTemplateViewModel>();
        /// <summary>
        /// Conflicting templates found below this one in the dependency graph; any entry makes this
        /// template inconsistent.
        /// </summary>
        private readonly List<CatalogBaseTemplateViewModel> conflictedDependencies = new List<CatalogBaseTemplateViewModel>();
        /// <summary>
        /// Folder placements of this template; each CatalogReferenceViewModel adds itself here in
        /// its constructor.
        /// </summary>
        private readonly ObservableCollection<CatalogReferenceViewModel> references = new ObservableCollection<CatalogReferenceViewModel>();

        #region Constructors
        public CatalogBaseTemplateViewModel(CatalogViewModel export)
            : base(export)
        {
            Owners = new List<CatalogBaseTemplateViewModel>();
        }
        #endregion

        #region Properties
        public string ClassName { get; private set; }
        public override bool IsChecked
        {
            get
            {
                // A template that conflicts or already exists is never checked; otherwise a
                // required template is always checked and an optional one follows the user's
                // stored choice.
                return !IsInconsistent && !Exist && (!IsOptional || IsInternalChecked);
            }

            set
            {
                CheckByUser(value); 
                Export.CheckByUser();
            }
        }

        public ObservableCollection<CatalogBaseTemplateViewModel> Hooks
        {
            get
            {
                return hooks;
            }
        }

        public ObservableCollection<CatalogBaseTemplateViewModel> Dependencies
        {
            get
            {
                return dependencies;
            }
        }

        public List<CatalogBaseTemplateViewModel> ConflictedDependencies
        {
            get
            {
                return conflictedDependencies;
            }
        }

        public override CatalogItemStatus Status
        {
            get
            {
                // Conflict takes precedence, so a template that both exists and conflicts reports
                // Conflict.
                if (HasConflict || ConflictedDependencies.Any())
                {
                    return CatalogItemStatus.Conflict;
                }

                if (Exist)
                {
                    return CatalogItemStatus.Exist;
                }

                return CatalogItemStatus.Ok;
            }
        }

        internal bool IsInconsistent
        {
            get
            {
                return HasConflict || ConflictedDependencies.Any();
            }
        }

        public ObservableCollection<CatalogReferenceViewModel> References
        {
            get
            {
                return references;
            }
        }

        public List<CatalogBaseTemplateViewModel> Owners { get; private set; }

        public override string StateMessage
        {
            get
            {
                // Builds one line for this template's own conflict followed by one line per
                // conflicted dependency, all using the same conflict text; only when neither
                // applies does it fall back to the already-exists text, or null when there is
                // nothing to report.
                string message = null;

                if (HasConflict)
                {
                    message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxTemplatexConflict, NameToShow, Version);
                }

                if (ConflictedDependencies.Any())
                {
                    string dependenciesMessage = string.Join(Environment.NewLine, ConflictedDependencies.Select(t => string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxTemplatexConflict, t.NameToShow, t.Version)));

                    if (message == null)
                    {
                        message = dependenciesMessage;
                    }
                    else
                    {
                        message += Environment.NewLine;
                        message += dependenciesMessage;
                    }
                }
                else if (message == null)
                {
                    if (Exist)
                    {
                        message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxTemplatexAlreadyExist, NameToShow, Version);
                    }
                    else
                    {
                        return null;
                    }
                }

                return message;
            }
        }

        /// <summary>
        /// Only an optional, consistent, not yet existing template can be toggled; a required one
        /// is checked through its hooks.
        /// </summary>
        public override bool IsEnabled { get { return IsOptional && !IsInconsistent && !Exist; } }
        #endregion

        public void SetClassName(string name)
        {
            ClassName = name;
            // GraphicDesign is looked up from the context by class name, so changing the class
            // also changes how the template is drawn.
            GraphicDesign = Context.GetGraphicDesign(ClassName);
        }

        #region CatalogItemViewModel members
        protected override void OnSelectionChange()
        {
            if (IsSelected)
            {
                Export.Select(this);
            }
        }
        #endregion

        private void UpdatedOptionalState()
        {
            // The template is optional exactly when no other template has registered itself as a
            // hook.
            bool newOptionalState = !hooks.Any();

            if (IsOptional != newOptionalState)
            {
                // IsOptional is set before the reference updates because both of them read
                // IsChecked, which depends on it.
                IsOptional = newOptionalState;
                UpdateReferencesCheckState();
                UpdateReferencesOptionalState();
                Export.RegistryObsoleteTemplate(this);

                // Becoming optional releases dependencies only if the user has not checked the
                // template; becoming required always claims them, which may cascade further down
                // through AddHook.
                if (IsOptional && !IsChecked)
                {
                    ChangeDependenciesToOptional();
                }
                else if (!IsOptional)
                {
                    ChangeDependenciesToRequired();
                }
            }

            // Raised on every call, whether or not the optional state changed.
            RefreshCheck();
        }

        protected void ChangeDependenciesToRequired()
        {
            // Registers this template as a hook on each dependency that does not already exist,
            // making those dependencies required; existing ones are skipped.
            foreach (var templateDependency in Dependencies.Where(d => !d.Exist))
            {
                templateDependency.AddHook(this);
            }
        }

        private void ChangeDependenciesToOptional()
        {
            // Reverses ChangeDependenciesToRequired for the same dependencies; a dependency
            // becomes optional again only when its last hook is removed.
            foreach (var templateDependency in Dependencies.Where(d => !d.Exist))
            {
                templateDependency.DeleteHook(this);
            }
        }

        internal virtual void AddHook(CatalogBaseTemplateViewModel hook)
        {
            // The guard keeps a hook from being counted twice and stops a repeated add from
            // re-running the cascade.
            if (Hooks.Contains(hook))
            {
                return;
            }

            Hooks.Add(hook);
            UpdatedOptionalState();
        }

        internal virtual void DeleteHook(CatalogBaseTemplateViewModel hook)
        {
            if (!Hooks.Contains(hook))
            {
                return;
            }

            Hooks.Remove(hook);
            UpdatedOptionalState();
        }

        internal void AddDependency(CatalogBaseTemplateViewModel dependency)
        {
            // A dependency with a blank display name is ignored and gets no owner link.
            if (string.IsNullOrWhiteSpace(dependency.NameToShow))
            {
                return;
            }

            Dependencies.Add(dependency);
            dependency.Owners.Add(this);
        }

        public void ClearReferences()
        {
            References.Clear();
        }

        internal void AddReference(CatalogReferenceViewModel reference)
        {
            References.Add(reference);
        }

        internal void OnReferenceCheckChange(CatalogReferenceViewModel reference)
        {
            // A required template's check state cannot change here, so only the locking of its
            // references is recomputed.
            if (!IsOptional)
            {
                UpdateReferencesOptionalState();
                return;
            }

            // An optional template is checked while at least one reference is checked; passing the
            // reference marks it as the source, so OnCheckChange does not check all the other
            // references.
            CheckByUser(References.Any(r => r.IsChecked), reference);
        }

        private void UpdateReferencesCheckState()
        {
            // When checked, references the user already checked are left as they are, and all are
            // checked only if none is. When unchecked, every reference is made optional and
            // unchecked.
            if (IsChecked)
            {
                if (References.Any(r => r.IsChecked))
                {
                    return;
                }

                foreach (var reference in References)
                {
                    reference.CheckByLogic(true);
                }
            }
            else
            {
                foreach (var reference in References)
                {
                    reference.IsOptional = true;
                    reference.CheckByLogic(false);
                }
            }
        }

        private void UpdateReferencesOptionalState()
        {
            if (IsOptional)
            {
                foreach (var ownerReference in References)
                {
                    ownerReference.UpdateOptionalWithRefresh(true);
                }
            }
            else
            {
                // A lone reference of a required template is always locked. Example: with three
                // references and two checked, all stay optional because unchecking one still
                // leaves another; once only one is checked, that one becomes required.
                if (References.Count == 1)
                {
                    References.First().UpdateOptionalWithRefresh(false);
                    return;
                }

                if (References.Count(r => r.IsChecked) > 1)
                {
                    foreach (var reference in references)
                    {
                        reference.UpdateOptionalWithRefresh(true);
                    }
                }
                else
                {
                    var referenceToExport = References.FirstOrDefault(r => r.IsChecked);
                    if (referenceToExport != null)
                    {
                        referenceToExport.UpdateOptionalWithRefresh(false);
                    }
                }
            }
        }

        internal override void CheckByUser(bool value, params object[] args)
        {
            // Compares with the user's stored choice, not with the derived IsChecked.
            if (IsInternalChecked == value)
            {
                return;
            }

            IsInternalChecked = value;
            Export.RegistryObsoleteTemplate(this);
            RaiseViewModelPropertyChanged("IsChecked");
            // The first CatalogReferenceViewModel among args is the reference that caused the
            // change; an explicit null args array is treated as no sender.
            OnCheckChange(args == null ? null : args.OfType<CatalogReferenceViewModel>().FirstOrDefault());
        }

        protected virtual void OnCheckChange(CatalogReferenceViewModel sender)
        {
            // Checking claims the dependencies. Unchecking releases them and unchecks the
            // references, but is skipped for a template that is inconsistent or already exists,
            // whose IsChecked is false whatever the user chose.
            if (IsChecked)
            {
                if (sender == null)
                {
                    foreach (var reference in References)
                    {
                        reference.CheckByLogic(true);
                    }
                }

                ChangeDependenciesToRequired();
            }
            else if(!IsInconsistent && !Exist)
            {
                foreach (var reference in References)
                {
                    reference.CheckByLogic(false);
                }

                ChangeDependenciesToOptional();
            }
        }

        /// <summary>
        /// Starts conflict propagation: each owner records this template, and
        /// RegisterConflict(conflict) repeats that for the owner's owners, so every template above
        /// in the Owners graph becomes inconsistent. This template's own ConflictedDependencies is
        /// not changed.
        /// </summary>
        public void RegisterConflict()
        {
            foreach (var owner in Owners)
            {
                owner.RegisterConflict(this);
            }
        }

        public void RegisterConflict(CatalogBaseTemplateViewModel conflict)
        {
            ConflictedDependencies.Add(conflict);

            foreach (var owner in Owners)
            {
                owner.RegisterConflict(conflict);
            }
        }

        public bool Contains(string content)
        {
            // With no private content the signature is matched against the shared contents; with
            // private content only that one is compared and shared contents are ignored.
            if (PrivateContent == null)
            {
                return SharedContents.Any(c => c.Signature == content);
            }
            
            return PrivateContent.Signature == content;
        }

        #region Export functions
        public override XElement ToCatalogElement()
        {
            // A null value, such as an unset ClassName, produces an empty element rather than
            // being left out.
            XElement baseTemplate = new XElement("Template");
            baseTemplate.Add(new XElement("Identifier", NameToShow));
            baseTemplate.Add(new XElement("Version", Version));
            baseTemplate.Add(new XElement("Description", Description));
            baseTemplate.Add(new XElement("Signature", Signature));
            baseTemplate.Add(new XElement("Class", ClassName));
            baseTemplate.Add(new XElement("Type", Type));
            baseTemplate.Add(new XElement("State", TemplateState));

            foreach (var attribute in Attributes)
            {
                // Each attribute value must be non-null, since XAttribute rejects null.
                baseTemplate.Add(new XAttribute(attribute.Key, attribute.Value));
            }

            // Dependencies and shared contents are written as comma-separated Id lists, and each
            // list element is left out when its collection is empty.
            if (Dependencies.Count > 0)
            {

                baseTemplate.Add(new XElement("Dependencies", string.Join(",",
                    Dependencies.Select(d => d.Id))));
            }

            if (PrivateContent != null)
            {
                baseTemplate.Add(new XElement("PrivateContent", PrivateContent.Id));
            }

            if (SharedContents.Count > 0)
            {
                baseTemplate.Add(new XElement("SharedContents", string.Join(",",
                    SharedContents.Select(d => d.Id))));
            }

            return baseTemplate;
        }
        #endregion
    }
}
