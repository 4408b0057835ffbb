/*
 * Inspector view model for a nested member of an interface port. Identifier and Description are
 * edited through the context's UpdateMemberProperty, together with the member's owner. Type and
 * Version come from the interface of the member's target. Direction and Mode are fixed resource
 * strings shared by every instance. When the model's Identifier changes, HeaderDetail is re-raised
 * before the base handler runs.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorNestedViewModel : InspectorPortMemberViewModel
    {
        #region Parameter

        public Nested Model { get { return (Nested)base.Model; } }
        public string Identifier
        {
            get { return Model.Identifier; }
            set
            {
                // Setting the current value again sends nothing to the context, so rebinding the
                // same text records no change.
                if (value != Model.Identifier)
                    Context.UpdateMemberProperty(Model.Owner, Model, "Identifier", value);
            }
        }

        public string Type
        {
            // Both Type and Version follow the target's interface, not the nested member itself.
            get { return Model.Target.Interface.Identifier; }
        }

        public string Version
        {
            get { return Model.Target.Interface.Version.ToString(); }
        }

        /// <summary>
        /// Static because the text never depends on the member: a nested member has no direction,
        /// and its mode is always the direct one.
        /// </summary>
        public static string Direction
        {
            get { return Strings.NotApplicable; }
        }

        public static string Mode
        {
            get { return Strings.DirectMode; }
        }

        public string Description
        {
            get { return Model.Description; }
            set
            {
                // The same unchanged-value check as Identifier; only real edits reach
                // UpdateMemberProperty.
                if (value != Model.Description)
                    Context.UpdateMemberProperty(Model.Owner, Model, "Description", value);
            }
        }

        public override string HeaderDetail
        {
            get { return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, Type); }
        }
        #endregion

        #region Constructors

        public InspectorNestedViewModel(Nested model, BaseTemplateEditorContext context) : base(model, context)
        { }

        #endregion

        #region EventService

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // HeaderDetail is built from Identifier, so only this change requires refreshing it
            // here.
            if (e.PropertyName == "Identifier")
                RaiseViewModelPropertyChanged("HeaderDetail");

            base.OnModelPropertyChanged(sender, e);
        }

        #endregion
    }
}
