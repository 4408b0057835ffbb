using System;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents reference search result item
    /// </summary>
    public class SearchReferenceViewModel : SearchItemViewModel, IBaseTemplateProvider
    {
        private string path = string.Empty;

        /// <summary>
        /// Initializes a new instance of the SearchReferenceViewModel class.
        /// </summary>
        /// <param name="model">The model object</param>
        /// <param name="context">The context object</param>
        /// <param name="path">Path of the node</param>
        public SearchReferenceViewModel(object model, TemplatizationContext context, string path)
            : base(model, context.ViewFrame)
        {
            this.Path = path;
            // model must be a Reference with a non-null Target, because the design is looked up
            // from the target base template.
            this.GraphicDesign = context.GetGraphicDesign(this.BaseTemplate);
        }

        /// <summary>
        /// Gets the Reference object.
        /// </summary>
        public Reference Reference
        {
            get
            {
                return (Reference)this.Model;
            }
        }

        /// <summary>
        /// Gets the BaseTemplate object.
        /// </summary>
        public BaseTemplate BaseTemplate
        {
            get
            {
                return this.Reference.Target;
            }
        }

        /// <summary>
        /// Gets the LogicParent object.
        /// </summary>
        public static object LogicParent
        {
            // Static and always null.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the Identifier of the object
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.BaseTemplate.Identifier;
            }
        }

        /// <summary>
        /// Gets the Version.
        /// </summary>
        public string Version
        {
            get
            {
                // Throws if the target's Version is null.
                return this.BaseTemplate.Version.ToString();
            }
        }

        /// <summary>
        /// Gets the Description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.BaseTemplate.Description;
            }
        }

        public sealed override string Path
        {
            get
            {
                // Same format as group results, but placeholder 2 is the target template's
                // identifier and placeholder 6 is the template's description instead of a group
                // description.
                return string.Format(CultureInfo.InvariantCulture, Strings.SearchInstancePath, this.path, Environment.NewLine, this.Identifier, string.Empty, string.Empty, Environment.NewLine, this.Description);
            }

            protected set
            {
                this.path = value;
            }
        }

        /// <summary>
        /// Gets the target base template
        /// </summary>
        /// <returns>
        /// Returns the target base template.
        /// </returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return BaseTemplate;
        }
    }
}
