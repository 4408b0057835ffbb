/*
 * Shows a base template's header data in the inspector. Read-only values come from the model,
 * except Version and Signature, which are read from the editor's original template. Editable
 * values are written through the context's SetProperty instead of being assigned on the model.
 * Every getter copes with a null model by returning null, false, a default DateTime, Draft or
 * None. When the model reports an Identifier, Version or IsModified change, Version and
 * HeaderDetail are re-raised before the base handler runs.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class InspectorBaseTemplateViewModel : InspectorModelViewModel
    {
        #region Parameter

        /// <summary>
        /// Casts the base model, so a model of any other type makes this throw.
        /// </summary>
        public BaseTemplate Model { get { return (BaseTemplate) base.Model; } }

        public string Identifier
        {
            get
            {
                return Model == null ?
              null : Model.Identifier;
            }
        }

        public string Version
        {
            get
            {
                // Reads from the editor's original template rather than from Model, so it shows
                // that template's version even while Model is being edited.
                return Model == null ?
                    null : Context.Editor.Original.Version.ToString();
            }
        }

        public string Description
        {
            get
            {
                return Model == null ?
              null : Model.Description;
            }
            set
            {
                // Setters go through the context with the property name as a string, so that name
                // must match the model's property exactly.
                Context.SetProperty(Model, "Description", value);
            }
        }

        public string Author
        {
            get
            {
                return Model == null ?
                null : Model.Author;
            }
            set
            {
                Context.SetProperty(Model, "Author", value);
            }
        }

        public string ChangeDescription
        {
            get
            {
                return Model == null ?
                null : Model.ChangeDescription;
            }
        }

        public DateTime DateTime
        {
            get
            {
                // With no model this returns DateTime's default value, not the current time.
                return Model == null ?
                    new DateTime() : Model.DateTime;
            }
            set
            {
                Context.SetProperty(Model, "DateTime", value);
            }
        }

        public bool Valid
        {
            get { return Model != null && Model.Valid; }
        }

        public string Signature
        {
            get
            {
                // Like Version, this comes from the editor's original template rather than from
                // Model.
                return Model == null ?
                   null : Context.Editor.Original.Signature.ToString();
            }
        }

        public bool Standard
        {
            get { return Model != null && Model.Standard; }
            set
            {
                Context.SetProperty(Model, "Standard", value);
            }
        }

        public StateType State
        {
            // A missing model reads as Draft, not as an empty state.
            get { return Model == null ?
                    StateType.Draft : Model.State; }
        }

        public ProtectionType Protection
        {
            get
            {
                return Model == null ?
                   ProtectionType.None : Model.Protection;
            }
            set
            {
                Context.SetProperty(Model, "Protection", value);
            }
        }

        public string Participant
        {
            get
            {
                if (Model == null)
                    return null;

                // Comes from the graphic design's attribute table and not from the model; a
                // missing "Participant" key gives null, otherwise the stored value's ToString.
                return Design.GraphicDesign.Attributes.ContainsKey("Participant") ? Design.GraphicDesign.Attributes["Participant"].ToString() : null;
            }
        }

        public override string HeaderDetail
        {
            get
            {
                // Identifier and Version are the first two arguments of the VersionInformation
                // resource format, formatted with the invariant culture so the text does not vary
                // with the user's locale.
                return Model == null ? null :
                  string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Identifier, Version);
            }
        }
        #endregion

        #region Constructors

        protected InspectorBaseTemplateViewModel(BaseTemplate model, BaseTemplateEditorContext context) : base(model, context)
        {
        }

        #endregion

        #region EventService

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // With no model, no notifications are forwarded at all, not even to the base handler.
            if (Model == null) return;

            // Version does not follow the model, so the model never reports it under that name;
            // these three model changes are the triggers that refresh the version text and the
            // header built from it.
            if (e.PropertyName == "Identifier" || e.PropertyName == "Version" || e.PropertyName == "IsModified")
            {
                RaiseViewModelPropertyChanged("Version");
                RaiseViewModelPropertyChanged("HeaderDetail");
            }

            base.OnModelPropertyChanged(sender, e);
        }

        #endregion
    }
}
