/*
 * Copies display data from an Instance into plain properties at construction: its template
 * identifier and version, key, identifier and description. The frame argument is unused, and later
 * changes to the instance are not reflected.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.ViewModels
{
    public class ShowInstanceViewModel
    {
        public string TemplateIdentifier { get; set; }

        public Version TemplateVersion { get; set; }

        public long InstanceKey { get; set; }

        public string Identifier { get; set; }

        public string Description { get; set; }

        public ShowInstanceViewModel(IViewFrame frame, Instance entity)
        {
            this.TemplateIdentifier = entity.Template.Identifier;
            this.TemplateVersion = entity.Template.Version;
            this.InstanceKey = entity.Key;
            this.Identifier = entity.Identifier;
            this.Description = entity.Description;
        }
    }
}
