using System;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Represents the group/instance search result item
    /// </summary>
    public class SearchGroupViewModel : SearchItemViewModel
    {
        private string path = string.Empty;

        /// <summary>
        /// Initializes a new instance of the SearchGroupViewModel class.
        /// </summary>
        /// <param name="model">The model object</param>
        /// <param name="context">The context object</param>
        /// <param name="path">Path of the node</param>
        public SearchGroupViewModel(object model, TemplatizationContext context, string path)
            : base(model, context.ViewFrame)
        {
            this.Path = path;
            // Group casts Model, so model must be a Group or the constructor throws.
            this.GraphicDesign = context.GetGraphicDesign(this.Group);
        }

        public sealed override string Path
        {
            get
            {
                // Placeholders in SearchInstancePath: 0 path, 1 and 5 new line, 2 identifier, 3
                // and 4 empty, 6 group description. Built on every read, so it follows later
                // changes to the group.
                return string.Format(CultureInfo.InvariantCulture, Strings.SearchInstancePath, this.path, Environment.NewLine, this.Identifier, string.Empty, string.Empty, Environment.NewLine, this.Group.Description);
            }

            protected set
            {
                // Only the raw path is stored; the getter adds identifier and description to it.
                this.path = value;
            }
        }

        /// <summary>
        /// Gets the Identifier of the object
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.Group.Identifier;
            }
        }

        /// <summary>
        /// Gets the Group object.
        /// </summary>
        public Group Group
        {
            get
            {
                return (Group)this.Model;
            }
        }
    }
}
