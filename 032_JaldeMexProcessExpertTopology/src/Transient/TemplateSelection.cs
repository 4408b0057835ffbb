/*
 * Lists the templates available for a part number and records which one was selected, using
 * Template from the templatization namespace.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "TemplateSelection", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class TemplateSelection
    {
        private string _partno;
        private List<Template> _templates;
        /// <summary>
        /// A separate reference that is not checked against Templates. It stays null when nothing
        /// is selected, and no code here requires it to appear in that list.
        /// </summary>
        private Template _selectedtemplate;

        [DataMember(Name = "PartNo")]
        public string PartNo
        {
            get { return this._partno; }
            set { this._partno = value; }
        }
        [DataMember(Name = "Templates")]
        public List<Template> Templates
        {
            get { return this._templates; }
            set { this._templates = value; }
        }
        [DataMember(Name = "SelectedTemplate")]
        public Template SelectedTemplate
        {
            get { return this._selectedtemplate; }
            set { this._selectedtemplate = value; }
        }

    }
}
