/*
 * View model for template parameters. It exposes the BaseParameter's properties read-only and
 * builds a display string from type, identifier and an optional description. That string is
 * refreshed whenever any of those three change on the model.
 */
using System.ComponentModel;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using CanonicalType = JaldeMex.ProcessExpert.Core.Enums.CanonicalType;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphBaseParameterViewModel : GraphLinkElementViewModel
    {
        public new BaseParameter Model
        {
            get
            {
                // Throws InvalidCastException if the base model is not a BaseParameter; the
                // constructor only accepts one.
                return (BaseParameter)base.Model;
            }
        }

        public CanonicalType Type
        {
            get
            {
                return Model.Type;
            }
        }

        public string Format
        {
            get
            {
                return Model.Format;
            }
        }

        public string Validation
        {
            get
            {
                return Model.Validation;
            }
        }

        public bool IsLocked
        {
            get
            {
                return Model.IsLocked;
            }
        }

        public string DefaultValue
        {
            get
            {
                return Model.DefaultValue;
            }
        }

        public Category Category
        {
            get
            {
                return Model.Category;
            }
        }

        public bool IsImplicit
        {
            get
            {
                return Model.IsImplicit;
            }
        }

        public bool IsDeferred
        {
            get
            {
                return Model.IsDeferred;
            }
        }

        public override string DisplayInformation
        {
            get
            {
                // A null or empty description selects the shorter resource format, which takes
                // only type and identifier.
                if (!string.IsNullOrEmpty(Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, Type, Identifier, Description);
                }

                return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, Type, Identifier);
            }
        }

        /// <summary>
        /// Protected, so only concrete parameter view models are created, each passing its model
        /// straight to the link element base.
        /// </summary>
        protected GraphBaseParameterViewModel(BaseParameter model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Description, Type and Identifier are the inputs of DisplayInformation, so a change
            // to any of them must raise it for bound views.
            if (e.PropertyName == "Description" || e.PropertyName == "Type")
                RaiseViewModelPropertyChanged("DisplayInformation");

            if (e.PropertyName == "Identifier")
                RaiseViewModelPropertyChanged("DisplayInformation");

            // Runs for every property, including those handled above.
            base.OnModelPropertyChanged(sender, e);
        }
    }
}
