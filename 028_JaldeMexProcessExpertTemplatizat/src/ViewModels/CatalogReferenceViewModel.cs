/*
 * Represents one placement of a template inside the folder tree. All descriptive properties are
 * read from BaseTemplate, and the constructor registers the reference in the template's References
 * so the two stay linked. A user check goes to the template through OnReferenceCheckChange and up
 * to the folders through UpdateOuterHierarchy, while the template drives references back through
 * CheckByLogic and UpdateOptionalWithRefresh.
 */
using System.Globalization;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CatalogReferenceViewModel : CatalogHierarchyViewModel
    {
        /// <summary>
        /// This reference's own choice; it matters only while the reference is optional.
        /// </summary>
        private bool isReferenceChecked;

        public CatalogBaseTemplateViewModel BaseTemplate { get; private set; }

        public override bool IsChecked
        {
            // An inconsistent template or an already existing reference makes it unchecked;
            // otherwise a required reference is always checked.
            get { return !BaseTemplate.IsInconsistent && !Exist && (!IsOptional || isReferenceChecked); }
            set
            {
                CheckByUser(value); 
                Export.CheckByUser();
            }
        }

        public override bool IsEnabled
        {
            get
            {
                // Can be toggled only while optional and free of conflict and existence.
                return IsOptional && !BaseTemplate.IsInconsistent && !Exist;
            }
        }

        #region Contructors
        public CatalogReferenceViewModel(CatalogBaseTemplateViewModel template, CatalogViewModel export) : base(export)
        {
            BaseTemplate = template;
            BaseTemplate.AddReference(this);
        }
        #endregion

        #region IDesignedObject members
        public override string NameToShow
        {
            get
            {
                return BaseTemplate.NameToShow;
            }
        }

        public override string Type
        {
            get
            {
                return BaseTemplate.Type;
            }
        }

        public override string Version
        {
            get
            {
                return BaseTemplate.Version;
            }
        }

        public override string TemplateState
        {
            get
            {
                return BaseTemplate.TemplateState;
            }
        }

        public override string Description
        {
            get
            {
                return BaseTemplate.Description;
            }
        }

        public override string Signature
        {
            get
            {
                return BaseTemplate.Signature;
            }
        }

        public override GraphicDesign GraphicDesign
        {
            get
            {
                return BaseTemplate.GraphicDesign;
            }
        }

        public override CatalogItemStatus Status
        {
            get
            {
                // The order sets precedence: a template conflict wins over this reference
                // existing, which wins over the template existing.
                if (BaseTemplate.IsInconsistent)
                {
                    return CatalogItemStatus.Conflict;
                }

                if (Exist)
                {
                    return CatalogItemStatus.Exist;
                }

                if (BaseTemplate.Exist)
                {
                    return CatalogItemStatus.ExistTemplate;
                }

                return CatalogItemStatus.Ok;
            }
        }

        public override string StateMessage
        {
            get
            {
                // A template conflict reuses the template's full message, including its conflicted
                // dependencies.
                if (BaseTemplate.IsInconsistent)
                {
                    return BaseTemplate.StateMessage;
                }

                if (Exist)
                {
                    return string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxReferencexAlreadyExist, NameToShow, Version);
                }

                if (BaseTemplate.Exist)
                {
                    return string.Format(CultureInfo.CurrentCulture, Strings.MsgxImportxTemplatexAlreadyExist, BaseTemplate.NameToShow, BaseTemplate.Version);
                }

                return null;
            }
        }
        #endregion

        #region CatalogItemViewModel members

        protected override void OnSelectionChange()
        {
            if (IsSelected)
            {
                // Selecting a reference selects the template it places.
                Export.Select(BaseTemplate);
            }
        }
        #endregion

        internal override void CheckByUser(bool value, params object[] args)
        {
            if (isReferenceChecked == value)
            {
                return;
            }

            isReferenceChecked = value;
            Export.RegistryObsoleteItem(this);
            // The template reacts first and may change other references' checks or locks; passing
            // this reference keeps it from checking all of them.
            BaseTemplate.OnReferenceCheckChange(this);
            UpdateOuterHierarchy();

            RaiseViewModelPropertyChanged("IsChecked");
        }

        internal override void CheckByLogic(bool value)
        {
            // Unlike CheckByUser there is no equality guard and the template is not notified, so a
            // change made by the template does not loop back to it.
            isReferenceChecked = value;
            Export.RegistryObsoleteItem(this);
            UpdateOuterHierarchy();

            RaiseViewModelPropertyChanged("IsChecked");
        }

        internal virtual void UpdateOptionalWithRefresh(bool value)
        {
            // IsOptional's setter already raises IsEnabled; RefreshCheck adds IsChecked, which
            // also depends on it, before the parent folder's optional state is recomputed.
            IsOptional = value;
            RefreshCheck();

            if (Parent != null)
            {
                Parent.UpdateOptionalState();
            }
        }

        #region CatalogElement export functions
        public override XElement ToCatalogElement()
        {
            // BaseTemplate.Signature must be non-null, since XAttribute rejects a null value;
            // Target holds the template's Id.
            XElement reference = new XElement("Reference", new XAttribute("Fragment", BaseTemplate.Signature));
            reference.Add(new XElement("Target", BaseTemplate.Id));
            return reference;
        }
        #endregion
    }
}
